/*
 * Builds a fixed dialog that collects settings from a local settings file, an ini file beside the
 * program, the registry and remote objects reached over .NET Remoting. Each group of settings
 * lives in its own user control, which is swapped into a single panel. Load runs
 * LoadMasterSettings before Initialize, so values from the remote manager and the registry
 * overwrite those read from the file. The constructor chooses which toolbar buttons appear from
 * the ini flags and the PBX type, and Load adjusts that choice again. Pressing OK writes every
 * page back and may restart the Windows services, while timers poll a presence client and a
 * two-step shortcut build.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using TorvoTix.UdpEvent;
using ElriNia;
using TorvoTix.Directory;
using AcdCommon;
using PresenceCommon;
using PresenceClient;
using WinUtils;
using Constants;

namespace ServiceConfig
{
	/// <summary>
	/// Main service configuration form.
	/// </summary>
	public class frmSvcConfig2 : System.Windows.Forms.Form
	{
		#region Constant members

		/// <summary>
		/// LoadMasterSettings joins these two names under the common application data folder to
		/// find the settings file and the folder for custom state icons.
		/// </summary>
		private const string COMPANY = "LorvoNix";
		private const string PRODUCT = "Shared Services";
        private const string LOG_DIR = "ConfigLogs";
		private const string SETTINGS_FILE = "Settings.xml";
		/// <summary>
		/// The feature and connection properties below read this ini from the program folder and
		/// fall back to their built-in defaults when the file or key is missing.
		/// </summary>
		private const string INI_FILE = "SvcConfig.ini";
		/// <summary>
		/// BuildButton_Click writes the shortcut URL into the Shortcut section of this ini, in the
		/// program folder, before packaging starts.
		/// </summary>
		private const string WEB_INI  = "WebConfig.ini";
        /// <summary>
        /// tmrWait_Tick expects the packaged output under this name in the program folder, embeds
        /// the manifest in it, then copies it to the folder the user picked; BUILD_SED is the
        /// directive file passed to iexpress.
        /// </summary>
        private const string BUILD_EXE = "UC_Shortcut.exe";
        private const string BUILD_SED = "UC_Shortcut.sed";

		#endregion

		#region Private data members

		/// <summary>
		/// There is one control per page. The toolbar handlers clear pnlMain and add one of them,
		/// so each page keeps its edited values while another is shown, and btnOK_Click reads them
		/// all back.
		/// </summary>
		private UserSettings _userSettings;
		private ServerSettings _svrSettings;
		private PresenceSettings _presSettings;
		private SystemSettings _sysSettings;
		private clientInstalls _clientInstalls;
		private TelPrefs _telSettings;
		private DialPrefs _dialSettings;
		private VMailPrefs _vmSettings;
		private AlertsPrefs _alertsSettings;
		private UcDesktopShortcut _shortcut;
		/// <summary>
		/// _trunkGroups and _webSettings stay null unless the constructor creates them, and
		/// btnTrunks_Click and btnWeb_Click test for null before showing them.
		/// </summary>
		private UcTrunkGroups _trunkGroups;
		private UcWebSettings _webSettings;
		private string bindTo = "localhost";
		private string port = "8888";
		private bool useName = true;
		/// <summary>
		/// Initialize sets these remoting proxies. m_manager stays null if that fails, and
		/// RefreshButton_Click and btnOK_Click test for that; the ACD-related proxies are set only
		/// when ACD alerts are installed.
		/// </summary>
		private ICtiManager m_manager;
		private IDirectoryService m_dirService;
		private IAcdFacilitor m_acdProxy;
		private IAbandonMgr m_mgr;
		private IReportMgr m_rptMgr;
		/// <summary>
		/// tmrStatus_Tick replaces this client while it is not ready, so code must read the field
		/// each time rather than keep an earlier reference.
		/// </summary>
		private PresenceClient.PresenceClient m_presClient;
		private bool verbose;
		/// <summary>
		/// RestartService or GetStatus fills this field, and btnBackup_Click reuses whatever
		/// controller it holds.
		/// </summary>
		private ServiceController seltelioController;
		private ServiceController mobilePresenceController;
		/// <summary>
		/// The web service is looked up once, when the form is created. Null hides btnWeb and
		/// disables btnLaunchAdmin in the constructor.
		/// </summary>
		private ServiceController websvc = UcWebSettings.GetWebService();
		/// <summary>
		/// Several pages edit this settings object. It is saved to masterPath and handed to the
		/// manager when OK is pressed.
		/// </summary>
		private CygSettings m_settings;
		private string masterPath = string.Empty;
		private string m_dataPath = string.Empty;
		private AlertSettings m_alertSettings;
		/// <summary>
		/// This is the folder that holds the settings file; btnOK_Click writes custom state icons
		/// into it as State.ico.
		/// </summary>
		private string customIconPath = string.Empty;
		/// <summary>
		/// Every read of CurrentPbx overwrites this field. LoadMasterSettings tests the cached
		/// value, which the constructor has already set.
		/// </summary>
		internal PbxType curPbx = PbxType.AlcatelOmni;
		/// <summary>
		/// These fields track the shortcut build: m_buildTarget is the destination the user chose,
		/// m_procBuild is the tool that is running, and m_buildState is the step tmrWait_Tick acts
		/// on next.
		/// </summary>
		private string m_buildTarget = string.Empty;
		internal System.Diagnostics.Process m_procBuild;
		private BuildState m_buildState = BuildState.Idle;
        

		#endregion
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ToolStrip tsLeft;
        private System.Windows.Forms.ToolStripButton btnServer;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolStripButton btnPresence;
        private System.Windows.Forms.ToolStripButton btnUser;
        private System.Windows.Forms.ToolStripButton btnPhone;
        private System.Windows.Forms.Panel pnlMain;
		/// <summary>
		/// Initialize starts this timer at ten seconds. Each tick recreates the presence client
		/// until it reports ready.
		/// </summary>
		private System.Windows.Forms.Timer tmrStatus;
		private System.Windows.Forms.ToolStripButton btnInstallations;
		private System.Windows.Forms.ToolStripButton btnTelSettings;
		private System.Windows.Forms.ToolStripButton btnDialing;
		private System.Windows.Forms.ToolStripButton btnVM;
		private System.Windows.Forms.ToolStripButton btnAlerts;
		/// <summary>
		/// This one-shot timer runs five seconds after a successful refresh, to reload presence
		/// state descriptors.
		/// </summary>
		private System.Windows.Forms.Timer tmrRefresh;
        private System.Windows.Forms.ToolStripButton btnShortcut;
        /// <summary>
        /// This timer polls the shortcut build. The designer sets no interval, so it ticks at the
        /// Timer default of 100 ms.
        /// </summary>
        private System.Windows.Forms.Timer tmrWait;
        private System.Windows.Forms.ToolStripButton btnTrunks;
        private System.Windows.Forms.ToolStripButton btnWeb;
		/// <summary>
		/// Besides this form's own code, the static enableLaunch and disableLaunch find this button
		/// by its designer name.
		/// </summary>
		private System.Windows.Forms.Button btnLaunchAdmin;
        
		#region Construct/Instantiate class
        
		/// <summary>
		/// Creates every page, wires the server page buttons, then picks the visible toolbar
		/// buttons. Each feature property reopens the ini, so construction reads that file many
		/// times.
		/// </summary>
		public frmSvcConfig2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_svrSettings = new ServerSettings();
			_svrSettings.Dock = DockStyle.Fill;
			// Backups decides whether the backup button is shown at all, and AutoResets decides
			// whether the restart schedule controls are.
			_svrSettings.BackupButton.Click += new EventHandler(btnBackup_Click);
			_svrSettings.BackupButton.Visible = Backups;
			_svrSettings.ResetButton.Click += new EventHandler(ResetButton_Click);
			_svrSettings.RefreshButton.Click += new EventHandler(RefreshButton_Click);
			// The reset button is hidden by default and shown again only in the first PBX branch
			// below.
			_svrSettings.ResetButton.Visible = false;
			_svrSettings.ResetsVisible = AutoResets;
            
			_userSettings = new UserSettings();
			_userSettings.Dock = DockStyle.Fill;
            
			_presSettings = new PresenceSettings();
			_presSettings.Dock = DockStyle.Fill;
            
			_sysSettings = new SystemSettings();
			_sysSettings.Dock = DockStyle.Fill;

			_clientInstalls = new clientInstalls();
			_clientInstalls.Dock = DockStyle.Fill;

			_telSettings = new TelPrefs();
			_telSettings.Dock = DockStyle.Fill;

			_dialSettings = new DialPrefs();
			_dialSettings.Dock = DockStyle.Fill;

			_vmSettings = new VMailPrefs();
			_vmSettings.Dock = DockStyle.Fill;

			_alertsSettings = new AlertsPrefs();
			_alertsSettings.Dock = DockStyle.Fill;

            _shortcut = new UcDesktopShortcut();
            _shortcut.Dock = DockStyle.Fill;
            _shortcut.BuildButton.Click += new EventHandler(BuildButton_Click);

			// The presence page stays disabled until PresenceReadyEvent reports the client ready.
			btnPresence.Enabled = false;
			// CurrentPbx also stores the type in curPbx, which LoadMasterSettings uses later. For
			// this PBX type the server page is read-only, and only server, presence,
			// installations, shortcut, trunk and web pages can appear.
			if (CurrentPbx == PbxType.AlcatelOmni )
			{
				btnUser.Visible = false;
				btnPhone.Visible = false;
				btnTelSettings.Visible = false;
				btnDialing.Visible = false;
				btnVM.Visible = false;
				btnAlerts.Visible = false;

				_presSettings.ImageOnly = true;

				_svrSettings.ReadOnly = true;
				_svrSettings.RefreshButton.Visible = true;
				_svrSettings.ResetButton.Visible = true;

				btnShortcut.Visible = AllowShortcut;

				// The trunk page is created only when the ini allows it. Initialize may later set
				// the button's visibility from whether any groups were retrieved.
				if( AllowTrunks )
				{
					_trunkGroups = new UcTrunkGroups();
					_trunkGroups.Dock = DockStyle.Fill;
					btnTrunks.Visible = true;
				}
				else
				{
					btnTrunks.Visible = false;
				}


                if (websvc == null)
				{
					btnWeb.Visible = false;
					this.btnLaunchAdmin.Enabled = false;
				}
				else
				{
					_webSettings = new UcWebSettings();
					_webSettings.Dock = DockStyle.Fill;
					btnWeb.Visible = true;
					this.btnLaunchAdmin.Enabled = true;
				}
			}
			else
			{
				// For other PBX types the trunk page is never created, so btnTrunks_Click hides
				// the button if it is pressed.
				_trunkGroups = null;
				btnShortcut.Visible = AllowShortcut;
				btnTrunks.Visible = AllowTrunks;
				btnPhone.Visible = HasSystemSettings; 
				btnDialing.Visible = HasDialRules;
				btnTelSettings.Visible = HasTelephony;
				btnVM.Visible = HasVoiceMail;

				_webSettings = null;
				if(websvc == null)
				{
					btnWeb.Visible = false;
					this.btnLaunchAdmin.Enabled = false;
				}
				else
				{
					_webSettings = new UcWebSettings();
					_webSettings.Dock = DockStyle.Fill;
					btnWeb.Visible = true;
					// The status is compared by its name. Admin launch is enabled for any status
					// but Stopped, for example StartPending or Paused.
					if (websvc.Status.ToString() == "Stopped")
					{
						this.btnLaunchAdmin.Enabled = false;
					}
					else
					{
						this.btnLaunchAdmin.Enabled = true;

					}
				}
				// These pages are hidden here, but LoadMasterSettings may show btnAlerts again
				// from its ini flag.
				btnUser.Visible = false;
				btnPresence.Visible = false;
				btnAlerts.Visible = false;
			}
		}

		/// <summary>
		/// Does nothing unless Initialize obtained the manager. It first pushes a changed XML port
		/// so the retrieval uses it, then copies the schedule, trace, machine-name, large-system
		/// and port values back into the server page. A null result leaves the pending status text
		/// in place.
		/// </summary>
		void RefreshButton_Click(object sender, System.EventArgs e)
		{
			if( m_manager != null )
			{
				_svrSettings.StatusText = Constants.Strings.GetString("Refresh_Pending");
				// Refresh repaints the status text at once, before the blocking remote calls run.
				_svrSettings.Refresh();

				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				try
				{
					if( m_settings.XmlPort != _svrSettings.XmlPort )
					{
						m_settings.XmlPort = _svrSettings.XmlPort;
						m_manager.CygnusSettings = m_settings;
					}

					// Retrieve settings
                    UcGeneralSettings settings = m_manager.RetrieveSettings();
					if( settings != null )
					{
						_svrSettings.SetSchedule(m_manager.RestartSchedule);
						_svrSettings.EnableTrace = m_manager.TraceLogging;
						_svrSettings.UseMachineName = settings.UseServerName;
						// Large system mode is shown as the inverse of phone monitoring: when
						// monitoring is on, the box is cleared.
						_svrSettings.LargeSystemMode = !m_manager.GetPhoneMonitoring();
						_svrSettings.ServerPort = settings.ServerPort.ToString();

						// Presence descriptors are reloaded five seconds later by tmrRefresh_Tick,
						// not inside this handler.
						if( m_presClient != null && _presSettings != null )
						{
							// Check the Presence Client
							tmrRefresh.Start();
						}//m_presClient != null && _presSettings != null

						_svrSettings.StatusText = Constants.Strings.GetString("Refresh_Complete");
					}
				}
				catch(Exception x)
				{
					LogUtil.Log("Refresh Settings Error: {0}", x.Message);
					_svrSettings.StatusText = Constants.Strings.GetString("Refresh_Failed");
				}
				// The cursor is restored after the try, so it resets whether the refresh succeeded
				// or was caught.
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}//manager != null
		}
		
		/// <summary>
		/// Restarts the remote manager after pushing a changed XML port. A missing manager or any
		/// remote failure is caught here and leaves devices at 0.
		/// </summary>
		void ResetButton_Click(object sender, System.EventArgs e)
		{
			_svrSettings.StatusText = Constants.Strings.GetString("Restart_Pending");
			_svrSettings.Refresh();

			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			int devices = 0;
			try
			{
				if( m_settings.XmlPort != _svrSettings.XmlPort )
				{
					m_settings.XmlPort = _svrSettings.XmlPort;
					m_manager.CygnusSettings = m_settings;
				}

				// Reset the manager and retrieve settings
				devices = m_manager.Reset();
                LogUtil.Log("CtiManager.Reset: Opened {0} devices", devices);
			}
			catch(Exception x)
			{
				LogUtil.Log("CtiManager Reset Error: {0}", x.Message);
			}

			// Success is judged only by the device count: a Reset that returns 0 devices shows
			// failed even without an exception.
			if( devices > 0 )
			{
				_svrSettings.StatusText = Constants.Strings.GetString("Restart_Complete");
			}
			else
			{
				_svrSettings.StatusText = Constants.Strings.GetString("Restart_Failed");
			}
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Initialize uses this to pick the SOAP or binary remoting formatter. It is false when the
		/// ini or the key is missing.
		/// </summary>
		internal bool UseSoap
		{
			get
			{
				bool ret = false;

				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					ret = ini.ReadBoolean( "Connection", "UseSoap", false );
				}
				return ret;
			}
		}

		/// <summary>
		/// True only when the ini exists and DevVersion is at least 650. A missing key reads as
		/// 800, so an ini without it turns the feature on, while a DevVersion of 600 gives false.
		/// </summary>
		internal bool Backups
		{
			get
			{
				bool ret = false;
				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					int dev = ini.ReadInteger( "Features", "DevVersion", 800 );
					ret = (dev >= 650);
				}
				return ret;
			}
		}

		/// <summary>
		/// Uses the same DevVersion test as Backups. It sets ResetsVisible on the server page and
		/// decides whether Initialize and btnOK_Click exchange RestartSchedule with the manager.
		/// </summary>
		internal bool AutoResets
		{
			get
			{
				bool ret = false;
				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					int dev = ini.ReadInteger( "Features", "DevVersion", 800 );
					ret = (dev >= 650);
				}
				return ret;
			}
		}

		/// <summary>
		/// Reads the PBX type name from the ini, giving the default type when the file or key is
		/// missing. Reading it overwrites curPbx. A name that does not parse (TryParse is
		/// case-sensitive here) makes TryParse set the result to the enum's zero value, not the
		/// default type.
		/// </summary>
		internal PbxType CurrentPbx
		{
			get
			{
				PbxType curType = PbxType.ShoreTel;
				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					string sPbxType = ini.ReadString( "Connection", "PbxType", PbxType.ShoreTel.ToString() );
					if ( !string.IsNullOrEmpty( sPbxType ) )
					{
						Enum.TryParse<PbxType>(sPbxType, out curType);
					}
				}
				curPbx = curType;
				return curType;
			}
		}

		/// <summary>
		/// Defaults to port 80. The setter writes only when the ini already exists, so it never
		/// creates the file, and any write error is just logged.
		/// </summary>
		internal int XmlPort
		{
			get
			{
				int port = 80;
				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					port = ini.ReadInteger( "Connection", "XmlPort", port );
				}
				return port;
			}
			set
			{
				int port = value;
				try
				{
					string path = Path.Combine( Application.StartupPath, INI_FILE );
					if (File.Exists(path))
					{
						IniFile ini = new IniFile(path);
						ini.WriteString("Connection", "XmlPort", port.ToString());
					}
				}
				catch(Exception xx)
				{
					LogUtil.Log("XmlPort_set Error: {0}", xx.Message);
				}
			}
			
		}

		/// <summary>
		/// This and each feature flag below reopen the ini and read one key from the Features
		/// section, returning false when the file or the key is missing.
		/// </summary>
		bool AllowShortcut
		{
			get
			{
				bool ret = false;

				string path = Path.Combine(Application.StartupPath, INI_FILE);
				if (File.Exists(path))
				{
					IniFile ini = new IniFile(path);
					ret = ini.ReadBoolean("Features", "Shortcut", false);
				}
				return ret;
			}
		}

		bool AllowTrunks
		{
			get
			{
				bool ret = false;

				string path = Path.Combine(Application.StartupPath, INI_FILE);
				if (File.Exists(path))
				{
					IniFile ini = new IniFile(path);
					ret = ini.ReadBoolean("Features", "TrunkGroups", false);
				}
				return ret;
			}
		}

		bool HasDialRules
		{
			get
			{
				bool ret = false;

				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					ret = ini.ReadBoolean( "Features", "DialRules", false );
				}
				return ret;
			}
		}

		bool HasSystemSettings
		{
			get
			{
				bool ret = false;

				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					ret = ini.ReadBoolean( "Features", "PhoneSystem", false );
				}
				return ret;
			}
		}

		bool HasTelephony
		{
			get
			{
				bool ret = false;

				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					ret = ini.ReadBoolean( "Features", "Telephony", false );
				}
				return ret;
			}
		}

		bool HasVoiceMail
		{
			get
			{
				bool ret = false;

				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					ret = ini.ReadBoolean( "Features", "VoiceMail", false );
				}
				return ret;
			}
		}

		bool HasRemoteAccess
		{
			get
			{
				bool ret = false;

				string path = Path.Combine( Application.StartupPath, INI_FILE );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					ret = ini.ReadBoolean( "Features", "RemoteAccess", false );
				}
				return ret;
			}
		}

		string MyAddress
		{
			get
			{
				string sAddress = string.Empty;
				IPHostEntry entry = Dns.GetHostEntry( Dns.GetHostName() );
				foreach( IPAddress ip in entry.AddressList )
				{
					if( ip.AddressFamily == AddressFamily.InterNetwork && ! IPAddress.IsLoopback(ip) )
					{
						sAddress = ip.ToString();
						break;
					}
				}
				return sAddress;
			}
		}

		/// <summary>
		/// Reads the Port key from the Web section of the web registration file under the common
		/// application data folder. It is empty when the file or key is missing.
		/// </summary>
		string WebPort
		{
			get
			{
				string sPort = string.Empty;
				string path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"LorvoNix\Shared Services\WebReg.txt" );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					sPort = ini.ReadString( "Web", "Port", string.Empty );
				}
				return sPort;
			}
		}

		/// <summary>
		/// Reads the Downloads key from the same file. The shortcut page receives it, and it is the
		/// build dialog's starting folder.
		/// </summary>
		string Downloads
		{
			get
			{
				string sPath = string.Empty;
				string path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"LorvoNix\Shared Services\WebReg.txt" );
				if ( File.Exists( path ) )
				{
					IniFile ini = new IniFile( path );
					sPath = ini.ReadString( "Web", "Downloads", string.Empty );
				}
				return sPath;
			}
		}

		/// <summary>
		/// Connects to the remote service and fills the pages from it. Every step shares one try,
		/// so a refused connection or any later failure logs, shows a warning and closes the form;
		/// pages filled before the failure keep their values.
		/// </summary>
		private void Initialize()
		{
			try
			{
				m_dataPath = LogUtil.WorkingFolder;

				// Registry values are read as strings. A UseMachineName other than True or False,
				// in any case, is logged and makes useName false, because TryParse clears its out
				// value when it fails.
				RegistryKey key = Registry.LocalMachine.OpenSubKey( @"Software\TorvoTix\CtiService", false);
				if(key != null)
				{
					this.port = (string) key.GetValue("Port","8888");
					this.bindTo = (string) key.GetValue("BindTo","localhost");
					string sUseMachine = (string)key.GetValue("UseMachineName",bool.TrueString);
					if (!bool.TryParse(sUseMachine, out useName))
					{
						LogUtil.Log("ServiceConfig unable to parse UseMachineName {0}", sUseMachine);
					}
					key.Close();
				}

				// Registering another channel named ServiceConfig in the same process throws, and
				// that would land in the catch below.
				System.Runtime.Remoting.RemotingConfiguration.ApplicationName = "ServiceConfig";
				IClientFormatterSinkProvider formatter = null;
				if (UseSoap)
				{
					formatter = new SoapClientFormatterSinkProvider();      
				}
				else
				{
					formatter = new BinaryClientFormatterSinkProvider();
				}
				Hashtable channelProperties = new Hashtable();
				channelProperties["name"] = "ServiceConfig";
				TcpChannel channel = new TcpChannel( channelProperties, formatter, null );
				ChannelServices.RegisterChannel(channel, false);

				String url = "tcp://" + bindTo + ":" + port + "/CtiManager";
				m_manager = (ICtiManager)Activator.GetObject(typeof(ICtiManager), url);
				// GetObject only builds a proxy. Reading ServerTime is the first real remote call,
				// so an unreachable service fails at this point.
				LogUtil.Log("frmSvcConig Load got manager interface {0}", m_manager.ServerTime);

				url = "tcp://" + bindTo + ":" + port + "/RPDirectoryURI";
				m_dirService = (IDirectoryService)Activator.GetObject(typeof(IDirectoryService), url );
				// The user page gets its contacts from the directory named Internal.
				ContactDirectory dir = m_dirService.FetchDirectory("Internal");
				ContactList list = dir.GetEntries();

				// The manager's copy replaces the settings loaded from the local file. The system
				// page still shows the file values, which btnOK_Click copies into this object.
				m_settings = m_manager.CygnusSettings;
				verbose = m_manager.TraceLogging;
				_userSettings.Manager = m_manager;
				_telSettings.Setup(m_manager.CurrentSettings, m_settings);
				_userSettings.Contacts = list;
				_userSettings.EnableMobility = false;

				// These assignments overwrite the port, trace and machine-name values
				// LoadMasterSettings put on the server page, using the registry and the manager
				// instead.
				_svrSettings.ServerPort = this.port;
				_svrSettings.EnableTrace = verbose;
				_svrSettings.UseMachineName = this.useName;
				_svrSettings.LargeSystemMode = !m_manager.GetPhoneMonitoring();
				_svrSettings.XmlPort = m_settings.XmlPort;

				if( AutoResets )
				{
					_svrSettings.SetSchedule( m_manager.RestartSchedule );
				}
				
				_dialSettings.SetInitialValues(m_manager.DialPlanLength, m_manager.EmergencyNumber, m_manager.DialingRules);

				_vmSettings.VoiceMailEnabled = m_manager.VoiceMailEnabled;
				_vmSettings.VoiceMailPilot = m_manager.VoiceMailPilot;
				_vmSettings.BelnetiaAddress = m_manager.BelnetiaAddress;
				_vmSettings.BelnetiaPort = m_manager.BelnetiaPort;

				// tmrStatus starts before the client exists, but its first tick is ten seconds
				// away, and the client is assigned a few lines below.
				tmrStatus.Enabled = true;
				m_presClient = new PresenceClient.PresenceClient(this.bindTo, this.port);
				m_presClient.ReadyEvent += new PresenceClient.PresenceClient.ReadyEventEventHandler( PresenceReadyEvent);
				_presSettings.PresenceClient = m_presClient;

				// Alert and trunk data come only through the ACD facilitator. Without ACD alerts
				// or an installed ACD, m_alertSettings and m_rptMgr stay null and btnOK_Click
				// skips them.
				if( m_manager.HasAcdAlert )
				{
					m_acdProxy = m_manager.GetAcdManager();
					if( m_acdProxy.IsAcdInstalled )
					{
						_alertsSettings.Enabled = true;
						LogUtil.Log("ServiceConfig: Installed ACD MIS Server version {0}", m_acdProxy.AcdVersion );
						m_mgr = m_acdProxy.GetAbandonMgr() as IAbandonMgr;
						m_alertSettings = m_mgr.GetSettings();
						_alertsSettings.EnableAlerts = m_alertSettings.EnableAlerts;
						_alertsSettings.MinWaitTime = m_alertSettings.MinWaitTime;
						_alertsSettings.AutoClearTime = m_alertSettings.AutoClearTime;
						_alertsSettings.ClearOnDuplicateID = m_alertSettings.ClearOnDuplicateID;
						bool bTonline = false;
						if( _trunkGroups != null )
						{
							try
							{
								// The report manager is the same proxy cast to another interface.
								// A failed cast, a null list or an empty list leaves bTonline
								// false.
								m_rptMgr = m_acdProxy as IReportMgr;
								if( m_rptMgr != null )
								{
									TrunkGroup[] groups = m_rptMgr.GetTrunkGroups();
									if (groups != null && groups.Length > 0)
									{
										LogUtil.Log("Retrieved {0} groups from ReportMgr", groups.Length);
										_trunkGroups.Setup(groups);
										bTonline = true;
									}
								}
							}
							catch(Exception x)
							{
								LogUtil.Log("GetTrunkGroups Error: {0}", x);
							}
						}
						// This overrides the constructor: inside this branch the trunk button
						// shows only when groups were actually loaded.
						btnTrunks.Visible = bTonline;
					}//IsAcdInstalled
					else
					{
						LogUtil.Log("ServiceConfig: ACD MIS Server is not installed");
					}
				}//HasAcdAlert
				else
				{
					LogUtil.Log("ServiceConfig: HasAcdAlert = false");
				}

				// The shortcut page gets the web port, this machine's IPv4 address and the
				// downloads folder, and BuildButton_Click later reads all three.
				_shortcut.Port = this.WebPort;
				_shortcut.Server = this.MyAddress;
				_shortcut.Downloads = this.Downloads;
			}
			catch(Exception x)
			{
				LogUtil.Log("frmSvcConfig Load Error {0}", x.Message);
				LogUtil.Log(x.StackTrace);
				MessageBox.Show(this, Constants.Strings.GetString("Assist_MsgBox6"), Constants.Strings.GetString("Comm_Failure") ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Close();
			}//catch region
		}

		/// <summary>
		/// The presence client raises this event, possibly on another thread; Invoke marshals it
		/// onto the UI thread and waits. On the UI thread it stops the retry timer, enables the
		/// presence button and loads the current state descriptors.
		/// </summary>
		private void PresenceReadyEvent()
		{
			LogUtil.Log("frmSvcConfig.PresenceReadyEvent");
			if (this.InvokeRequired)
			{
				this.Invoke( new PresenceVoidEvent(PresenceReadyEvent));
			}
			else
			{
				if( this._presSettings != null )
				{
					tmrStatus.Stop();
					this.btnPresence.Enabled = true;
					_presSettings.Initialize(m_presClient, m_presClient.GetStateDescriptors());
				}
			}
		}

		/// <summary>
		/// Each page button clears pnlMain and adds its own control, so only one page is a child at
		/// a time, and the title takes the button's text.
		/// </summary>
		private void btnServer_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			_svrSettings.Dock = DockStyle.Fill;
			pnlMain.Controls.Add(_svrSettings);
			lblTitle.Text = btnServer.Text;
			pnlMain.Refresh();
		}

		private void btnPresence_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			_presSettings.Dock = DockStyle.Fill;
			pnlMain.Controls.Add(_presSettings);
			lblTitle.Text = btnPresence.Text;
			pnlMain.Refresh();
		}

		private void btnUser_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			_userSettings.Dock = DockStyle.Fill;
			pnlMain.Controls.Add(_userSettings);
			lblTitle.Text = btnUser.Text;
			pnlMain.Refresh();
		}

		private void btnPhone_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			_sysSettings.Dock = DockStyle.Fill;
			lblTitle.Text = btnPhone.Text;
			pnlMain.Controls.Add(_sysSettings);
			pnlMain.Refresh();
		}

		private void btnInstallations_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			_clientInstalls.Dock = DockStyle.Fill;
			pnlMain.Controls.Add(_clientInstalls);
			lblTitle.Text = btnInstallations.Text;
			pnlMain.Refresh();
		}

		/// <summary>
		/// Saves in this order: the local settings file, the manager's settings, the presence
		/// descriptors, the manager's properties, then alerts and trunks, then the registry. Any
		/// exception outside the inner tries skips the remaining steps and is logged, and the form
		/// closes in every case.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				// User changes are written first, through the manager that Initialize gave the
				// user page.
				_userSettings.UpdateSettings();

				// Update Service Config settings
				m_settings.ServerIP = _sysSettings.SystemIP;
				m_settings.OMUser = _sysSettings.OMUser;
				m_settings.OMPassword = _sysSettings.OMPassword;
				if( m_settings.XmlPort != _svrSettings.XmlPort )
				{
					m_settings.XmlPort = _svrSettings.XmlPort;
				}
				// A port field that does not parse saves 0, since TryParse always writes its out
				// value; for example a SipPort of abc saves 0.
				int.TryParse(_sysSettings.SipPort, out m_settings.SipPort);
				int.TryParse(_sysSettings.CtiPort, out m_settings.CtiPort);
				int.TryParse(_sysSettings.OMPort, out m_settings.OMPort);
				int.TryParse(_sysSettings.LicensePort, out m_settings.LicensePort);
				int.TryParse(_svrSettings.ServerPort, out m_settings.ServicePort);
				m_settings.VerboseLogging = _svrSettings.EnableTrace;
				m_settings.UncPath = _clientInstalls.UncPath;

				// System mode is stored as 0 for plug-and-play, 1 for automatic and 2 for manual.
				// LoadMasterSettings maps it back the same way and shows any other stored value as
				// manual.
				if( _sysSettings.PlugNPlay )
				{
					m_settings.SystemMode = 0;
				}
				else if( _sysSettings.Auto )
				{
					m_settings.SystemMode = 1;
				}
				else 
				{
					m_settings.SystemMode = 2;
				}
				// The file is written before any remote call, so a later remote failure still
				// leaves the local file updated.
				m_settings.Save(masterPath);

				if( m_manager != null )
				{
					m_manager.CygnusSettings = m_settings;
				}

				if( m_presClient != null && m_presClient.Ready )
				{
					PresenceStateDescriptor[] descriptors = _presSettings.GetDescriptors();
					if (descriptors != null && descriptors.Length > 0)
					{
						for(int i = 0; i < descriptors.Length; i ++)
						{
							// Icons go to customIconPath as State.ico. An .ico source is copied
							// over any existing file; any other source is loaded as a bitmap,
							// turned into an icon and saved after the old file is deleted. The
							// read-only attribute is then cleared on the result.
							if( descriptors[i].HasCustomImage )
							{
								// just copy the icon source into the right place
								Icon ico = _presSettings.GetStateIcon( descriptors[i].State );
								if( ico != null )
								{
									string source = _presSettings.GetStateIconSource( descriptors[i].State );
									if( !string.IsNullOrEmpty(source) && File.Exists(source) )
									{
										string dest = string.Empty;
                                        dest = Path.Combine(customIconPath, descriptors[i].State.ToString() + ".ico");
										try
										{
											if( source.EndsWith(".ico") )
											{
												// copy directly to destination folder
												File.Copy( source, dest, true );
											}
											else
											{
												// create an icon from the bitmap source
												Bitmap bmp = new Bitmap( source );
												ico = Icon.FromHandle( bmp.GetHicon() );

												// save to destination
												if (File.Exists(dest))
												{
													File.Delete(dest);
												}
												FileStream stream = File.Create(dest);
												ico.Save(stream);
												stream.Close();
											}
											FileAttributes attr = File.GetAttributes( dest );
											attr &= ~FileAttributes.ReadOnly;
											File.SetAttributes( dest, attr );
										}
										catch(Exception x)
										{
											LogUtil.Log("frmSvcConfig2 save of custom icon failed: " + x.Message );
										}
									}
								}//found an icon
								else
								{
									// A descriptor marked custom that has no icon is cleared
									// before the descriptors are sent back to the client.
									descriptors[i].HasCustomImage = false;
								}//no valid icon for this descriptor
							}
						}
						m_presClient.SetStateDescriptors( descriptors );
					}
				}
				bool fSockChanged = false;
                if( m_manager != null )
				{
                    // Commit runs first because the values below are read from the telephony page
                    // after it.
                    _telSettings.Commit();

					m_manager.TraceLogging = _svrSettings.EnableTrace;
					m_manager.AllFeatureCodes = _telSettings.AllFeatureCodes;
					m_manager.UseBlindTransfer = _telSettings.PbxSettings.UseBlindTransfer;
					m_manager.InternalPagingZones = _telSettings.PbxSettings.InternalPagingZones;
					m_manager.DialPlanLength = _dialSettings.DialPlanLength;
					m_manager.DialingRules = _dialSettings.ExceptionNumbers;
					m_manager.EmergencyNumber = _dialSettings.EmergencyNumber;
					m_manager.VoiceMailPilot = _vmSettings.VoiceMailPilot;
					m_manager.VoiceMailEnabled = _vmSettings.VoiceMailEnabled;

					// Among the manager properties, only a change to the voice mail address or
					// port marks a restart.
					if( m_manager.BelnetiaAddress != _vmSettings.BelnetiaAddress )
					{
						m_manager.BelnetiaAddress = _vmSettings.BelnetiaAddress;
						fSockChanged = true;
					}

					if( m_manager.BelnetiaPort != _vmSettings.BelnetiaPort )
					{
						m_manager.BelnetiaPort = _vmSettings.BelnetiaPort;
						fSockChanged = true;
					}

					// Monitoring and large mode are inverses, so equal values mean they disagree.
					// For example, monitoring on with large mode checked turns monitoring off.
					if( m_manager.GetPhoneMonitoring() == _svrSettings.LargeSystemMode )
					{
						m_manager.SetPhoneMonitoring(!_svrSettings.LargeSystemMode);
					}

					if( AutoResets )
					{
						m_manager.RestartSchedule = _svrSettings.GetSchedule();
					}

					if( m_alertSettings != null )
					{
						m_alertSettings.EnableAlerts = _alertsSettings.EnableAlerts;
						m_alertSettings.MinWaitTime = _alertsSettings.MinWaitTime;
						m_alertSettings.AutoClearTime = _alertsSettings.AutoClearTime;
						m_alertSettings.ClearOnDuplicateID = _alertsSettings.ClearOnDuplicateID;
						// m_mgr was set together with m_alertSettings in Initialize, so a non-null
						// m_alertSettings implies m_mgr is set.
						m_mgr.UpdateSettings( m_alertSettings );
					}

					if( _trunkGroups != null && m_rptMgr != null )
					{
						TrunkGroup[] groups = _trunkGroups.GetGroups();
						if( groups != null && groups.Length > 0 )
						{
							if( m_rptMgr.SetTrunkGroups(groups) )
							{
								LogUtil.Log("Updated Trunk Groups");
							}
						}
					}
				}

				// Presence polling stops before the registry writes and any restart.
				tmrStatus.Enabled = false;
				string newPort = _svrSettings.ServerPort.Trim();
				try
				{
					// The trimmed port is compared, ignoring case, with the value read at start.
					// For example, " 8888 " trims to 8888, matches the default and writes nothing.
					if( string.Compare(newPort,port,true) != 0 )
					{
						// Both registry writes share one try, so a failure on the port write also
						// skips the machine-name write.
						RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\TorvoTix\CtiService");
						if( key != null )
						{
							LogUtil.Log("Set Server Port = {0}", newPort);
							key.SetValue("Port",newPort);
							fSockChanged = true;
							key.Close();
						}
						else
						{
							LogUtil.Log("Unable to create/open CtiService registry key");
						}
					}

					// useName is updated before the write, so the field holds the new value even
					// if the write fails.
					if( _svrSettings.UseMachineName != useName )
					{
						useName = _svrSettings.UseMachineName;
						RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\TorvoTix\CtiService");
						if( key != null )
						{
							LogUtil.Log("Set UseMachineName = {0}", useName);
							key.SetValue("UseMachineName", useName.ToString() );
							fSockChanged = true;
							key.Close();
						}
						else
						{
							LogUtil.Log("Unable to create/open CtiService registry key");
						}
					}
				}
				catch(Exception x)
				{
					LogUtil.Log("Update Registry Error: {0}", x.Message);
				}

				// fSockChanged is set only by a changed BELNETIA address or port, service port, or
				// machine-name choice. Only these changes cause a service restart.
				if( fSockChanged )
				{
					// The form is hidden while RestartService blocks the UI thread through as many
					// as four waits of 30 seconds each.
					this.Hide();
					RestartService();
				}
			}
			catch(Exception x)
			{
				LogUtil.Log("Save Settings Error: {0}", x.Message);
			}
			Close();
		}

		/// <summary>
		/// Closes without saving. The designer also makes this the form's CancelButton, so Escape
		/// takes the same path.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#endregion

		/// <summary>
		/// Returns true when a controller for the named service could be constructed and stored in
		/// seltelioController. Any exception is logged and gives false.
		/// </summary>
		private bool GetStatus()
		{
			bool bRetVal = false;

			try
			{
				seltelioController = new ServiceController("SELTELIO");

				bRetVal = true;
			}
			catch(InvalidOperationException ioe)
			{
				LogUtil.Log(ioe.Message);
				LogUtil.Log(ioe.StackTrace);
				return bRetVal;
			}
			catch(Exception err)
			{
				LogUtil.Log(err.Message);
				LogUtil.Log(err.StackTrace);
				return bRetVal;
			}
			return bRetVal;
		}

		/// <summary>
		/// Finds both services by a case-insensitive scan of the installed services. Both fields
		/// are cleared first, so a service that is missing now is not driven through an old
		/// reference. Each wait is limited to 30 seconds, and every failure is logged and
		/// swallowed.
		/// </summary>
		private void RestartService()
		{
			try
			{
				this.seltelioController = null;
				this.mobilePresenceController = null;
				
				ServiceController[] services = ServiceController.GetServices();
				foreach( ServiceController ctl in services )
				{
					if(string.Compare(ctl.ServiceName, "MobilePresence", true) == 0 )
					{
						this.mobilePresenceController = ctl;
					}
					else if(string.Compare(ctl.ServiceName, "SELTELIO", true) == 0 )
					{
						seltelioController = ctl;
					}

					// The scan stops early once both controllers are found.
					if( seltelioController != null && mobilePresenceController != null )
					{
						break;
					}
				}

				// MobilePresence is stopped before SELTELIO and started again only after SELTELIO
				// reports Running.
				if( mobilePresenceController != null )
				{
					if( mobilePresenceController.Status != ServiceControllerStatus.Stopped )
					{
						try
						{
							mobilePresenceController.Stop();
							// WaitForStatus throws once 30 seconds pass. The exception is logged
							// and the sequence goes on with SELTELIO.
							mobilePresenceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan( 0, 0, 30 ));
						}
						catch(Exception x)
						{
							LogUtil.Log("frmSvcConfig2.RestartService: " + x.Message );
						}
					}
				}

				if( seltelioController != null )
				{
					if( seltelioController.Status != ServiceControllerStatus.Stopped )
					{
						try
						{
							seltelioController.Stop();
							seltelioController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan( 0, 0, 30 ));
						}
						catch(Exception x)
						{
							LogUtil.Log("frmSvcConfig2.RestartService: " + x.Message);
						}
					}

					// If SELTELIO did not reach Stopped within 30 seconds, neither service is started
					// again, and MobilePresence stays stopped.
					if( seltelioController.Status == ServiceControllerStatus.Stopped )
					{
						try
						{
							seltelioController.Start();
							seltelioController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan( 0, 0, 30 ));

							// mobilePresenceController is started only if it is stopped now and
							// the first service has already been started.
							if (mobilePresenceController != null && mobilePresenceController.Status == ServiceControllerStatus.Stopped)
							{
								mobilePresenceController.Start();
								mobilePresenceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 30));
							}
						}
						catch(Exception x)
						{
							LogUtil.Log("frmSvcConfig2.RestartService: " + x.Message);
						}
					}
				}
			}
			catch(Exception x)
			{
				LogUtil.Log("frmSvcConfig2.RestartService: " + x.Message);
			}
		}

		/// <summary>
		/// Retries the presence connection: a client still not ready is unsubscribed, shut down and
		/// replaced, and the presence page gets the new client. Removing the handler works because
		/// a new delegate for the same method and target compares equal. Once the client is ready
		/// the timer is not restarted.
		/// </summary>
		private void tmrStatus_Tick(object sender, System.EventArgs e)
		{
			try
			{
				tmrStatus.Stop();
				if( !m_presClient.Ready )
				{
					m_presClient.ReadyEvent -= new PresenceClient.PresenceClient.ReadyEventEventHandler( PresenceReadyEvent );
					m_presClient.Shutdown();

					m_presClient = new PresenceClient.PresenceClient(bindTo, port);
					m_presClient.ReadyEvent += new PresenceClient.PresenceClient.ReadyEventEventHandler( PresenceReadyEvent );
					_presSettings.PresenceClient = m_presClient;
					tmrStatus.Start();
				}
			}
			catch(Exception x)
			{
				LogUtil.Log("frmSvcConfig2.tmrStatus_Tick: " + x.Message );
			}
		}

		/// <summary>
		/// Order matters here. The pages are filled from the local file before Initialize
		/// overwrites parts from the service, and the server page is shown last so the form opens
		/// on it.
		/// </summary>
		private void frmSvcConfig2_Load(object sender, System.EventArgs e)
		{
			// Installations and phone are hidden first, and LoadMasterSettings may show the phone
			// button again.
			btnInstallations.Visible = false;
			btnPhone.Visible = false;
			LoadMasterSettings();
			Initialize();
			btnServer_Click(btnServer, new System.EventArgs());
            this.Text += " - " + Application.ProductVersion;
        }

		/// <summary>
		/// Starts from a default settings object, so any load failure still leaves values to show.
		/// Without the settings file, only ServerIP is filled, from a registry value.
		/// </summary>
		private void LoadMasterSettings()
		{
			m_settings = new CygSettings();
			try
			{
				string path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), COMPANY);
				path = Path.Combine(path, PRODUCT);
				customIconPath = path;
				path = Path.Combine(path, SETTINGS_FILE);
				masterPath = path;
				if (File.Exists(path))
				{
					m_settings = CygSettings.Load(path);
				}
				else
				{
					LogUtil.Log("LoadMasterSettings:  Check common registry CPUIP");
					RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\CALTETIX\SelnoNix", false);
					if( key != null )
					{
						m_settings.ServerIP = key.GetValue("CPUIP", string.Empty) as string;
						key.Close();
					}
				}
			}
			catch(Exception x)
			{
				LogUtil.Log("LoadMasterSettings Error: {0}", x.Message);
			}                

			// Initialize GUI
			_svrSettings.ServerPort = m_settings.ServicePort.ToString();
			_svrSettings.EnableTrace = m_settings.VerboseLogging;
			_sysSettings.SystemIP = m_settings.ServerIP; 
			_sysSettings.SipPort = m_settings.SipPort.ToString();
			_sysSettings.CtiPort = m_settings.CtiPort.ToString();
			_sysSettings.LicensePort = m_settings.LicensePort.ToString();
			_sysSettings.OMPort = m_settings.OMPort.ToString();
			_sysSettings.OMUser = m_settings.OMUser;
			_sysSettings.OMPassword = m_settings.OMPassword;
			_clientInstalls.UncPath = m_settings.UncPath;
			if(m_settings.SystemMode == 0)
			{
				_sysSettings.PlugNPlay = true;
			}
			else if(m_settings.SystemMode == 1)
			{
				_sysSettings.Auto = true;
			}
			else
			{
				_sysSettings.Manual = true;
			}

			// The installations flag depends only on the PhoneType prefix. This line sits outside
			// the try, so PhoneType must be non-null here.
			_clientInstalls.isJapan = m_settings.PhoneType.StartsWith("AJ");
			_clientInstalls.systemMode = m_settings.SystemMode;

			// Adjust display options 
			try
			{
				// Rereads the ini to recompute button visibility, overriding the constructor. Each
				// page shows only when its flag is set and the cached PBX type is not the one
				// handled first in the constructor; the Chat flag controls chat on the user page.
				string optFile = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, INI_FILE );
				if( File.Exists( optFile ) )
				{
					IniFile ini = new IniFile( optFile );
					bool bShow = ini.ReadBoolean( "Features", "Telephony", false );
					this.btnTelSettings.Visible = (bShow && (curPbx != PbxType.AlcatelOmni));
					bShow = ini.ReadBoolean( "Features", "PhoneSystem", false );
					btnPhone.Visible = (bShow && (curPbx != PbxType.AlcatelOmni));
					bShow = ini.ReadBoolean( "Features", "DialRules", false );
					btnDialing.Visible = (bShow && (curPbx != PbxType.AlcatelOmni));
					bShow = ini.ReadBoolean( "Features", "VoiceMail", false );
					btnVM.Visible = (bShow && (curPbx != PbxType.AlcatelOmni));
					bShow = ini.ReadBoolean( "Features", "Chat", false );
					_userSettings.AllowChat = bShow;
					bShow = ini.ReadBoolean( "Features", "AcdAlers", false );
					btnAlerts.Visible = (bShow && (curPbx != PbxType.AlcatelOmni));
				}
			}
			catch(Exception x)
			{
				LogUtil.Log("LoadMasterSettings ini file error: {0}", x.Message );
			}
		}

		/// <summary>
		/// Copies the credentials, port and address typed on the system page into m_settings before
		/// handing it to the telephony page, so that page uses unsaved values. A port that is not a
		/// number becomes 0.
		/// </summary>
		private void btnTelSettings_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(_telSettings);
			lblTitle.Text = btnTelSettings.Text;

			// Relay any credentials that were entered on the SystemSettings form
			m_settings.OMUser = _sysSettings.OMUser;
			m_settings.OMPassword = _sysSettings.OMPassword;
			int.TryParse(_sysSettings.OMPort, out m_settings.OMPort);
            m_settings.ServerIP = _sysSettings.SystemIP;
			_telSettings.OMSettings = m_settings;
			pnlMain.Refresh();
		}

		private void btnDialing_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(_dialSettings);
			lblTitle.Text = btnDialing.Text;
			pnlMain.Refresh();
		}

		private void btnVM_Click(object sender, System.EventArgs e)
		{
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(_vmSettings);
			lblTitle.Text = btnVM.Text;
			pnlMain.Refresh();
		}

		private void btnAlerts_Click(object sender, System.EventArgs e)
		{
			try
			{
				pnlMain.Controls.Clear();
				pnlMain.Controls.Add(_alertsSettings);
				lblTitle.Text = btnAlerts.Text;
				pnlMain.Refresh();
			}
			catch(Exception x)
			{
				LogUtil.Log("btnAlerts_Click: " + x.Message );
			}
		}

		/// <summary>
		/// Sends the custom command to the service's controller and shows the done message whenever
		/// ExecuteCommand returns without throwing.
		/// </summary>
		private void btnBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				// GetStatus fills seltelioController for SELTELIO when RestartService has not already
				// set it.
				if( seltelioController != null || GetStatus() )
				{
					seltelioController.ExecuteCommand(128);
					MessageBox.Show(Constants.Strings.GetString("BACKUP_DONE"));
				}
			}
			catch(Exception x)
			{
				LogUtil.Log("btnBackup_Click: " + x.Message );
			}
		}

		/// <summary>
		/// This is a one-shot tick: it reloads descriptors on the client and then reinitialises the
		/// presence page with them.
		/// </summary>
		private void tmrRefresh_Tick(object sender, System.EventArgs e)
		{
			tmrRefresh.Stop();
			if( m_presClient != null && _presSettings != null )
			{
				m_presClient.LoadStateDescriptors();
				_presSettings.Initialize(m_presClient, m_presClient.GetStateDescriptors());
			}
		}

        private void btnShortcut_Click(object sender, EventArgs e)
        {
            try
            {
                pnlMain.Controls.Clear();
                pnlMain.Controls.Add(_shortcut);
                lblTitle.Text = btnShortcut.Text;
                pnlMain.Refresh();
            }
            catch (Exception x)
            {
                LogUtil.Log("btnShortcut_Click: " + x.Message);
            }
        }

        /// <summary>
        /// Builds the web URL and asks for confirmation, then asks for a destination folder. It
        /// records the URL in the web ini and starts iexpress on the directive file, working in the
        /// program folder.
        /// </summary>
        private void BuildButton_Click(object sender, EventArgs e)
        {
            // Build the URL here
            string url = string.Empty;
            if (_shortcut.IsSecure)
            {
                url = "https://";
            }
            else
            {
                url = "http://";
            }

            url += _shortcut.Server;
            string port = _shortcut.Port.Trim();
            if (!port.Equals("80"))
            {
                if (!_shortcut.IsSecure || !port.Equals("443"))
                {
                    url += ":" + port;
                }
            }
            url += "/ucsuite";
            string warning = Strings.Format(Strings.GetString("WebURL"), url);
            DialogResult rslt = MessageBox.Show(this.ParentForm, warning, Strings.GetString("Confirmation"), MessageBoxButtons.OKCancel);
            if (rslt == DialogResult.OK)
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.RootFolder = Environment.SpecialFolder.MyComputer;
                dlg.SelectedPath = Downloads;
                m_buildTarget = string.Empty;
                if (dlg.ShowDialog(this.ParentForm) == DialogResult.OK)
                {
                    m_buildTarget = Path.Combine(dlg.SelectedPath, BUILD_EXE);

                    // Update the Web configuration with this URL
                    string path = Path.Combine(Application.StartupPath, WEB_INI);
                    IniFile ini = new IniFile(path);
                    ini.WriteString("Shortcut", "URL", url);

                    // Launch iexpress.exe to create a self extractor exe
                    Process proc = new Process();
                    string pfile = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    // On 64-bit Windows the 32-bit iexpress from the SystemX86 folder is used.
                    if (Environment.Is64BitOperatingSystem)
                    {
                        pfile = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
                    }
                    pfile = Path.Combine(pfile, "iexpress.exe");
                    ProcessStartInfo info = new ProcessStartInfo(pfile, "/n " + BUILD_SED);
                    info.WorkingDirectory = Application.StartupPath;
                    proc.StartInfo = info;
                    proc.Exited += new EventHandler(ProcessExited);
                    // Only a process that started moves the state to Packaging. The build button
                    // stays disabled until tmrWait_Tick reaches Complete.
                    if (proc.Start())
                    {
                        m_buildState = BuildState.Packaging;
                        m_procBuild = proc;
                        _shortcut.BuildButton.Enabled = false;
                        tmrWait.Enabled = true;
                    }
                }
            }
        }

        private void ProcessExited(object sender, EventArgs e)
        {
            LogUtil.Log("Process Exited");
        }

        /// <summary>
        /// Stops itself on every tick and restarts only while a build step is pending, so ticks
        /// never overlap. When packaging ends it starts mt.exe to embed Elevate.manifest in the
        /// output. When that ends it copies the output to the chosen target, overwriting it. Exit
        /// codes are only logged.
        /// </summary>
        private void tmrWait_Tick(object sender, EventArgs e)
        {
            tmrWait.Stop();
            try
            {
                if (m_procBuild != null
                    && m_procBuild.HasExited)
                {
                    if (m_buildState == BuildState.Packaging)
                    {
                        LogUtil.Log("iexpress.exe complete with exit code {0}", m_procBuild.ExitCode);
                        m_procBuild.Dispose();
                        m_procBuild = null;

                        // Now elevate the program with mt.exe
                        Process proc = new Process();
                        ProcessStartInfo info = new ProcessStartInfo("mt.exe", "-manifest Elevate.manifest -outputresource:" + BUILD_EXE + ";#1");
                        info.WorkingDirectory = Application.StartupPath;
                        proc.StartInfo = info;
                        proc.Exited += new EventHandler(ProcessExited);
                        if (proc.Start())
                        {
                            LogUtil.Log("Launch mt.exe with args = {0}", info.Arguments);
                            m_buildState = BuildState.Elevating;
                            m_procBuild = proc;
                        }
                        else
                        {
                            // If mt.exe cannot be started, the build ends here without a copy.
                            m_buildState = BuildState.Complete;
                            LogUtil.Log("Unable to launch mt.exe");
                        }
                    }
                    else if (m_buildState == BuildState.Elevating)
                    {
                        m_buildState = BuildState.Complete;

                        // Now copy the exe to the right place
                        string source = Path.Combine(Application.StartupPath, BUILD_EXE);
                        if (File.Exists(source) && !string.IsNullOrEmpty(m_buildTarget))
                        {
                            try
                            {
                                File.Copy(source, m_buildTarget, true);
                            }
                            catch (Exception x)
                            {
                                LogUtil.Log("Copy self extractor {0} error: {1}", m_buildTarget, x.Message);
                            }
                        }
                    }//BuildState.Elevating
                }

                // Idle or Complete re-enables the button, and any other state polls again. An
                // exception leaves the timer stopped and the button disabled.
                if (m_buildState == BuildState.Complete
                    || m_buildState == BuildState.Idle)
                {
                    _shortcut.BuildButton.Enabled = true;
                }
                else
                {
                    tmrWait.Start();
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("tmrWait.Tick Error: {0}", x.Message);
                LogUtil.Log(x.StackTrace);
            }
        }

        /// <summary>
        /// Shows the trunk page when it exists; otherwise it hides its own button.
        /// </summary>
        private void btnTrunks_Click(object sender, EventArgs e)
        {
            try
            {
                if (_trunkGroups != null)
                {
                    pnlMain.Controls.Clear();
                    pnlMain.Controls.Add(_trunkGroups);
                    lblTitle.Text = btnTrunks.Text;
                    pnlMain.Refresh();
                }
                else
                {
                    btnTrunks.Visible = false;
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("btnTrunks_Click Error: " + x.Message);
            }

        }
        

		/// <summary>
		/// Shows the web page only when the constructor created it.
		/// </summary>
		private void btnWeb_Click(object sender, System.EventArgs e)
		{
			if (_webSettings != null)
			{
				pnlMain.Controls.Clear();
				pnlMain.Controls.Add(_webSettings);
				lblTitle.Text = btnWeb.Text;

				pnlMain.Refresh();
                
                
			}
			else
			{
				btnWeb.Visible = true;
			}
		}


		/// <summary>
		/// Opens WebUrl followed by /admin with the shell's default handler, and shows a message if
		/// the start throws.
		/// </summary>
		private void btnLaunchAdmin_Click(object sender, System.EventArgs e)
		{
			string adminUrl=UcWebSettings.WebUrl + "/admin";
			string status = websvc.Status.ToString();


			try
			{
				System.Diagnostics.Process.Start(adminUrl);

			}
			catch (System.Exception)
			{
				MessageBox.Show("Could not reach webserver","UC Services Configuration", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

			}

		}

		/// <summary>
		/// Being static, this can be called without a form reference. It searches Form.ActiveForm,
		/// so it acts only when this dialog is active, and finds the panel and button by their
		/// designer names. The foreach cast requires every control in pnlBottom to be a Button.
		/// </summary>
		public static void disableLaunch()
		{
			foreach (Control c in System.Windows.Forms.Form.ActiveForm.Controls)
			{
				if (c.Name == "pnlBottom")
				{
					foreach ( Button b in c.Controls )
					{
						if (b.Name == "btnLaunchAdmin")
						{
							b.Enabled=false;
						} 
					}
				} 
			}
		}
		/// <summary>
		/// This is the same search as disableLaunch, but it enables the button.
		/// </summary>
		public static void enableLaunch()
		{
			foreach (Control c in System.Windows.Forms.Form.ActiveForm.Controls)
			{
				if (c.Name == "pnlBottom")
				{
					foreach ( Button b in c.Controls )
					{
						if (b.Name == "btnLaunchAdmin")
						{
							b.Enabled=true;
						} 
					}
				} 
			}
		}
		/// <summary>
		/// These are the build steps in the order tmrWait_Tick moves through them: Idle before any
		/// build, Packaging while iexpress runs, Elevating while mt.exe runs, and Complete after
		/// the copy or a failed launch.
		/// </summary>
		private enum BuildState
		{
			Idle = 0,
			Packaging = 1,
			Elevating = 2,
			Complete = 3,
		}


        #region Dispose method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container, which owns the three timers.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSvcConfig2));
            this.tsLeft = new System.Windows.Forms.ToolStrip();
            this.btnServer = new System.Windows.Forms.ToolStripButton();
            this.btnPresence = new System.Windows.Forms.ToolStripButton();
            this.btnUser = new System.Windows.Forms.ToolStripButton();
            this.btnPhone = new System.Windows.Forms.ToolStripButton();
            this.btnInstallations = new System.Windows.Forms.ToolStripButton();
            this.btnTelSettings = new System.Windows.Forms.ToolStripButton();
            this.btnDialing = new System.Windows.Forms.ToolStripButton();
            this.btnVM = new System.Windows.Forms.ToolStripButton();
            this.btnAlerts = new System.Windows.Forms.ToolStripButton();
            this.btnTrunks = new System.Windows.Forms.ToolStripButton();
            this.btnShortcut = new System.Windows.Forms.ToolStripButton();
            this.btnWeb = new System.Windows.Forms.ToolStripButton();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnLaunchAdmin = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tmrStatus = new System.Windows.Forms.Timer(this.components);
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.tmrWait = new System.Windows.Forms.Timer(this.components);
            this.tsLeft.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsLeft
            // 
            this.tsLeft.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tsLeft, "tsLeft");
            this.tsLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnServer,
            this.btnPresence,
            this.btnUser,
            this.btnPhone,
            this.btnInstallations,
            this.btnTelSettings,
            this.btnDialing,
            this.btnVM,
            this.btnAlerts,
            this.btnTrunks,
            this.btnShortcut,
            this.btnWeb});
            this.tsLeft.Name = "tsLeft";
            this.tsLeft.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // btnServer
            // 
            this.btnServer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnServer.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnServer, "btnServer");
            this.btnServer.Name = "btnServer";
            this.btnServer.Click += new System.EventHandler(this.btnServer_Click);
            // 
            // btnPresence
            // 
            this.btnPresence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPresence.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnPresence, "btnPresence");
            this.btnPresence.Name = "btnPresence";
            this.btnPresence.Click += new System.EventHandler(this.btnPresence_Click);
            // 
            // btnUser
            // 
            this.btnUser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnUser.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnUser, "btnUser");
            this.btnUser.Name = "btnUser";
            this.btnUser.Click += new System.EventHandler(this.btnUser_Click);
            // 
            // btnPhone
            // 
            this.btnPhone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPhone.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnPhone, "btnPhone");
            this.btnPhone.Name = "btnPhone";
            this.btnPhone.Click += new System.EventHandler(this.btnPhone_Click);
            // 
            // btnInstallations
            // 
            this.btnInstallations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnInstallations.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnInstallations, "btnInstallations");
            this.btnInstallations.Name = "btnInstallations";
            this.btnInstallations.Click += new System.EventHandler(this.btnInstallations_Click);
            // 
            // btnTelSettings
            // 
            this.btnTelSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTelSettings.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnTelSettings, "btnTelSettings");
            this.btnTelSettings.Name = "btnTelSettings";
            this.btnTelSettings.Click += new System.EventHandler(this.btnTelSettings_Click);
            // 
            // btnDialing
            // 
            this.btnDialing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDialing.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnDialing, "btnDialing");
            this.btnDialing.Name = "btnDialing";
            this.btnDialing.Click += new System.EventHandler(this.btnDialing_Click);
            // 
            // btnVM
            // 
            this.btnVM.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnVM.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnVM, "btnVM");
            this.btnVM.Name = "btnVM";
            this.btnVM.Click += new System.EventHandler(this.btnVM_Click);
            // 
            // btnAlerts
            // 
            this.btnAlerts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAlerts.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnAlerts, "btnAlerts");
            this.btnAlerts.Name = "btnAlerts";
            this.btnAlerts.Click += new System.EventHandler(this.btnAlerts_Click);
            // 
            // btnTrunks
            // 
            this.btnTrunks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnTrunks.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnTrunks, "btnTrunks");
            this.btnTrunks.Name = "btnTrunks";
            this.btnTrunks.Click += new System.EventHandler(this.btnTrunks_Click);
            // 
            // btnShortcut
            // 
            this.btnShortcut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnShortcut, "btnShortcut");
            this.btnShortcut.Name = "btnShortcut";
            this.btnShortcut.Click += new System.EventHandler(this.btnShortcut_Click);
            // 
            // btnWeb
            // 
            this.btnWeb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnWeb, "btnWeb");
            this.btnWeb.Name = "btnWeb";
            this.btnWeb.Click += new System.EventHandler(this.btnWeb_Click);
            // 
            // pnlTitle
            // 
            this.pnlTitle.Controls.Add(this.lblTitle);
            resources.ApplyResources(this.pnlTitle, "pnlTitle");
            this.pnlTitle.Name = "pnlTitle";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.Color.Black;
            this.lblTitle.Name = "lblTitle";
            // 
            // pnlBottom
            // 
            this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBottom.Controls.Add(this.btnLaunchAdmin);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnLaunchAdmin
            // 
            resources.ApplyResources(this.btnLaunchAdmin, "btnLaunchAdmin");
            this.btnLaunchAdmin.Name = "btnLaunchAdmin";
            this.btnLaunchAdmin.UseVisualStyleBackColor = true;
            this.btnLaunchAdmin.Click += new System.EventHandler(this.btnLaunchAdmin_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Name = "pnlMain";
            // 
            // tmrStatus
            // 
            this.tmrStatus.Interval = 10000;
            this.tmrStatus.Tick += new System.EventHandler(this.tmrStatus_Tick);
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 5000;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // tmrWait
            // 
            this.tmrWait.Tick += new System.EventHandler(this.tmrWait_Tick);
            // 
            // frmSvcConfig2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.tsLeft);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmSvcConfig2";
            this.Load += new System.EventHandler(this.frmSvcConfig2_Load);
            this.tsLeft.ResumeLayout(false);
            this.tsLeft.PerformLayout();
            this.pnlTitle.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
