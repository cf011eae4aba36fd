/*
 * Sets up the telephony client: the constructor attaches process-wide exception logging, picks a
 * working folder, creates empty call tables and helpers, and starts a trial period whose product
 * and length depend on the PBX type. The public Initialize stores the settings, decides
 * stand-alone mode and calls the private Initialize, which derives the server address and runs
 * InitProc to register the file service, create the local manager and UDP receiver, and test the
 * event sink. InitializeForms then builds the main form through SwitchView, hooks power and
 * session events, and builds the preferences dialog once, adding pages according to PBX type,
 * license and attendant mode. SwitchView replaces the main form whenever the GUI mode changes, and
 * the closing handlers confirm exit and close the child windows. m_gui and m_prevMode together
 * decide whether closing prompts the user and whether a disposed video window is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using Microsoft.Win32;

using Constants;

using ElriNia;
using AcdClient;
using TorvoTix.CtiServer;
using TorvoTix.Controls;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;

using CtiClientCommon;

using CrmIntegration;


using CtiCallLog;

using Assistant;

using CompactPhone;


namespace TorvoTix.CtiClient
{
	public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, ElriNia.IPhoneMsgClient, ElriNia.IVideoEvent, ElriNia.ICollabEvent, ElriNia.IDataConfEvent, IContactManager, IVmPlayer
	{
		internal int m_peerId = -1;

		internal List<int> m_greetPlayed = new List<int>();
		internal int m_dialPlanLength = 3;
		internal bool m_linkParked = true;

		/// <summary>
		/// Separate lock objects for events, BLF data and directory data, so work guarded by one
		/// does not wait on the others.
		/// </summary>
		internal object _EventLock = new object();
		internal object _BlfLock = new object();
		internal object _DirLock = new object();
		internal String lastStationNumber = "";
		private String m_lastNumber = String.Empty;

		private string lastDisplay = "                               ";
		internal TimeSpan lastTimeBias = new TimeSpan(0);
		internal ArrayList context = new ArrayList();
		internal int xPos = -1;
		internal int yPos = -1;
		internal int m_width = -1;
		internal int m_height = -1;
		internal int m_tab = -1;
		internal bool m_confirmExit = true;
		internal int nightModeLamp = -1;
		internal string m_edge = string.Empty;
		internal int m_msgRemoveTime = 1;
		internal int m_respRemoveTime = 1;
		internal StringCollection m_speedList = new StringCollection();
		internal DateTime m_lastEventTime = DateTime.Now;
		internal string m_server = string.Empty;
		internal string m_switch = string.Empty;
		internal string m_providerName = string.Empty;
		protected string m_contactMgr = string.Empty;
		protected bool m_contactShow = true;
		internal int m_gmRefresh = 4;
		internal bool m_EnableHighlightedDial = true;
		internal bool m_EnableAutomaticDial = true;

		/// <summary>
		/// The default hotkey for dialing highlighted text is Ctrl+F12, built by OR-ing the two key
		/// flags.
		/// </summary>
		internal AcceleratorKey m_HighlightedDialHotkey = new AcceleratorKey(Keys.F12 | Keys.Control);
		/// <summary>
		/// These start as empty arrays rather than null, so code can enumerate them before anything
		/// is loaded.
		/// </summary>
		internal AcceleratorKey[] accelKeys = new AcceleratorKey[0];
		internal FeatureCode[] PickupCodes = new FeatureCode[0];

		internal ElriNia.LicenseMode m_license = LicenseMode.Superior;
		internal ElriNia.GuiMode m_gui = GuiMode.Toolbar;
		/// <summary>
		/// m_prevMode starts equal to m_gui; MainFormClosing prompts only while the two match, and
		/// frmVideo_Disposed rebuilds the video window only when they differ.
		/// </summary>
		internal ElriNia.GuiMode m_prevMode = GuiMode.Toolbar;
		internal bool BeepRecord = true;

		internal AutoResetEvent m_openEvt = new AutoResetEvent(false);

		private object svrLock = new object();
		internal ElriNia.BlfGroupList m_groups = new ElriNia.BlfGroupList();
		internal ElriNia.BlfGroupList m_allBlfs = new ElriNia.BlfGroupList();
		internal CtiClientCommon.VideoSettings m_vidSettings = new CtiClientCommon.VideoSettings();
		private int PLAY_DELAY = 1000;

		private List<ConfParticipant> m_confMembers = new List<ConfParticipant>();
		private string m_curDCId = string.Empty;
		internal object FtpLock = new object();

		private VideoPartnerInfo pendingVidAnswer = new VideoPartnerInfo();
		private List<VideoPartnerInfo> indirectVideo = new List<VideoPartnerInfo>();
		private List<VideoPartnerInfo> ignoreVideoList = new List<VideoPartnerInfo>();

		internal AppLink[] m_links = new AppLink[0];

		/// <summary>
		/// Starts at DateTime.MinValue, so it compares as earlier than any real fetch time.
		/// </summary>
		DateTime lastOmFetch = DateTime.MinValue;

		/// <summary>
		/// Returns the m_links array itself, so changes to its elements are seen by both.
		/// </summary>
		private AppLink[] ApplicationLinks
		{
			get { return m_links; }
		}

		/// <summary>
		/// Handles exceptions raised on Windows Forms threads by logging the message and stack
		/// trace only; nothing is rethrown or shown.
		/// </summary>
		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			LogUtil.Log("Thread Exception: {0}", e.Exception.Message);
			LogUtil.Log("{0}", e.Exception.StackTrace);
		}

		/// <summary>
		/// ExceptionObject need not be an Exception; in that case only the IsTerminating flag can
		/// be logged.
		/// </summary>
		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			if (e.ExceptionObject is Exception)
			{
				Exception ex = (Exception)e.ExceptionObject;
                Log("Unhandled Exception: " + ex.Message);
				Log(ex.StackTrace);
			}
            else
            {
                Log("Unhandled Exception Terminating = " + e.IsTerminating);
            }
		}
		/// <summary>
		/// Constructor()
		/// </summary>
		public CtiClient ( Form owner )
		{
			// Both are process-wide events, so each client constructed adds another subscription.
			Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			mainForm = owner;

			m_manager = null;
			m_device = null;
			m_peerDevice = null;
			m_companyDir = null;
			m_contactDir = null;
			m_privateDir = null;
			// The folder from LogUtil.WorkingFolder wins when it is set; otherwise the
			// executable's startup folder is used, and either one also becomes the directory
			// service data folder.
			if (string.IsNullOrEmpty(LogUtil.WorkingFolder))
			{
				m_appPath = Application.StartupPath;
			}
			else
			{
				m_appPath = LogUtil.WorkingFolder;
			}
			
			DirectoryService.DataFolder = m_appPath;
			DirectoryService.IsShared = false;

			m_user = Environment.UserName;
			m_callLog = null;

			m_calls = new ElriNia.CallDescriptorList();
			m_callEntries = new CallEntryList();
			m_callXref = new Dictionary<int, CallTableEntry>();
			m_logProvider = LogFactory.DefaultProvider;
			
			
			recordingSessions = new ArrayList();
			greetingCall = null;
			// There is one name slot per address, up to MAX_ADDRS, and every slot is null until a
			// name is assigned.
			m_addrNames = new string[MAX_ADDRS];
			for (int i = 0; i < MAX_ADDRS; i++)
			{
				m_addrNames[i] = null;
			}
			m_trunkXref = new Hashtable();
			m_fileSvr = new FileService();
			m_hlGrabber = new HighlightGrabber();
			m_hlGrabber.HighlightTextReceived += new HighlightTextHandler(OnHighlightTextReceived);
			// A static reference, so FileService code can reach this client once InitProc
			// registers the service for remoting.
			FileService.MyClient = this;
			string x = PbxType;
			ElriNia.clsTrialPeriod.TrialApps app = ElriNia.clsTrialPeriod.TrialApps.Cygnus;
			int duration = 60;
			// The trial choice compares enum ordinals: any PBX type at or past SipLineProxy uses
			// Cygnus_Sip for 90 days, and every earlier type uses Cygnus for 60.
			if ((int)m_currentPbx >= (int)ElriNia.PbxType.SipLineProxy)
			{
				app = ElriNia.clsTrialPeriod.TrialApps.Cygnus_Sip;
				duration = 90;
			}
			m_trial = new ElriNia.clsTrialPeriod(app, duration, 999);
			LoadAccelerators();
			
			Log("CtiClient:  Current PBX Type = " + PbxType);
		}

		/// <summary>
		/// The finalizer runs Shutdown only if at least one remoting channel is registered at that
		/// moment.
		/// </summary>
		~CtiClient()
		{
            if (ChannelServices.RegisteredChannels.Length > 0)
            {
                Shutdown();
            }
		}

		/// <summary>
		/// Saves settings if the preferences dialog exists, builds a new main form for the current
		/// m_gui, makes sure a video window exists, and returns the new form. The notify window is
		/// closed for the Compact, Toolbar and Window modes but left open for Emulation.
		/// </summary>
		public Form SwitchView()
		{
			if (m_prefs != null)
				SaveSettings();

			Log("CtiClient.SwitchView");
			if(m_gui == GuiMode.Compact)
			{
				if (m_notify != null)
				{
					((Form)this.m_notify).Close ();
					this.m_notify = null;
				}
				frmCPhoneBot cpf = new frmCPhoneBot ();
				cpf.Client = this;
				cpf.PreviousGuiMode = this.m_prevMode;
				cpf.SetFeatures (!this.m_standAlone && IsAttendant );
				this.mainForm = cpf;
			}
			else
			{
				// In Compact mode the compact form can serve as the video window; any other mode
				// drops that reference so a frmVideo is created below.
				if (m_vidWindow != null && m_vidWindow is frmCPhoneBot)
				{
					m_vidWindow = null;
				}


				if (m_gui == GuiMode.Toolbar)
				{					
					if (m_notify != null)
					{
						((Form)this.m_notify).Close();
						this.m_notify = null;
					}
					mainForm = new frmAssist();
					((frmAssist)mainForm).Client = this;
				}
				else if(m_gui == GuiMode.Window )
				{
				
					if (m_notify != null)
					{
						((Form)this.m_notify).Close();
						this.m_notify = null;
					}
					mainForm = new CtiConsole.frmConsole(true,this);
					((CtiConsole.frmConsole)mainForm).MainFormReady += new MainFormReadyEvent(MainFormReady_Handler);
					((CtiConsole.frmConsole)mainForm).SetFeatures(!m_standAlone);
				}
				else if (m_gui == GuiMode.Emulation)
				{
					// Emulation chooses the phone face in this order: Japan first, then UX mode,
					// otherwise the USA form.
					if (this.IsJapan)
					{
						this.mainForm = new SoftPhone.frmPhone();
						((SoftPhone.frmPhone)this.mainForm).Client = this;
					}
					else
						if (this.IsUXMode)
						{
							this.mainForm = new SoftPhoneB.frmPhoneB();
							((SoftPhoneB.frmPhoneB)this.mainForm).Client = this;
						}
						else
						{
							this.mainForm = new SoftPhoneUSA.frmPhoneUSA();
							((SoftPhoneUSA.frmPhoneUSA)this.mainForm).Client = this;

						}
				}

			}
			// An existing standalone video window is told to switch view; if none exists, a new
			// one is created with the same disposal hook used elsewhere.
			if (m_vidWindow != null && !(m_vidWindow is frmCPhoneBot))
			{
				m_vidWindow.SwitchView();
			}
			if (m_vidWindow == null)
			{
				m_vidWindow = new frmVideo();
				((frmVideo)m_vidWindow).ClientApp = this;
				((Component)m_vidWindow).Disposed += new EventHandler(frmVideo_Disposed);
			}
			// Copying m_gui here makes the two modes equal again, so a later close of this form
			// prompts normally.
			m_prevMode = m_gui;
			if (fDest != null && fDest.ShowInTaskbar)
				fDest.ShowInTaskbar = false;
			if (m_prefs != null)
			{
				m_prefs.Initialize();
			}
			// Handlers are attached to each new form that SwitchView creates, not to the form it
			// replaces.
			mainForm.FormClosing += new FormClosingEventHandler(MainFormClosing);
			mainForm.FormClosed += new FormClosedEventHandler(MainFormClosed);
			return mainForm;
		}

		/// <summary>
		/// Runs after the form has closed; for frmAssist this calls Shutdown a second time, after
		/// the call made in MainFormClosing.
		/// </summary>
		private void MainFormClosed(object sender, FormClosedEventArgs e)
		{
			if (mainForm is frmAssist)
			{
				((frmAssist)mainForm).Shutdown();
			}
		}

		private void MainFormClosing(object sender, FormClosingEventArgs e)
		{
			// The exit prompt is skipped when the form is hidden or when m_gui has changed but
			// SwitchView has not yet copied it to m_prevMode.
			if (m_prevMode == m_gui && mainForm.Visible)
			{
				String title_str = String.Empty;
				String prompt_str = String.Empty;
				bool prompt = false;
				if (ConfirmExit)
				{
                    // Prompt text is chosen in order: remote clients connected, then open API
                    // monitors active, otherwise a generic exit message that includes the main
                    // form's title.
                    if(ElriNia.RmtMgr.ClientCount > 0)
                    {
                            title_str = Constants.Strings.GetString("ClientActive");
						    prompt_str = Constants.Strings.GetString("OutlookActivePrompt");
						    prompt = true;
                    }
                    else if (m_openApi != null && m_openApi.MonitorCount > 0)
					{
						title_str = Constants.Strings.GetString("ClientActive");
						prompt_str = Constants.Strings.GetString("ClientActivePrompt");
						prompt = true;
					}
					else
					{
						title_str = Constants.Strings.Format(Constants.Strings.GetString("App_Exit"), this.mainForm.Text);
						prompt_str = Constants.Strings.Format(Constants.Strings.GetString("App_Exit_Prompt"), this.mainForm.Text);
						prompt = true;
					}
				}

				if (prompt)
				{
					
					DialogResult result = MessageBox.Show(mainForm, prompt_str, title_str, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					// Any answer other than Yes cancels the close and skips all of the teardown
					// below.
					if (result != DialogResult.Yes)
					{
						e.Cancel = true;
						return;
					}
				}

			}
			if (m_chatClient != null)
			{
				m_chatClient.Shutdown();
			}
			if (this.m_dirForm != null && this.m_dirForm.Visible)
			{
				// Each docked window is undocked and detached from the main form before it is
				// closed.
				this.m_dirForm.Dock = DockStyle.None;
				this.m_dirForm.Parent = null;
				this.m_dirForm.Close ();
			}

			if(this.m_callForm != null && this.m_callForm.Visible)
			{
				this.m_callForm.Dock = DockStyle.None;
				this.m_callForm.Parent = null;
				this.m_callForm.Close ();

			}
            if (this.callWindow != null && this.callWindow.Visible)
			{
				this.callWindow.Dock = DockStyle.None;
				this.callWindow.Parent = null;
				this.callWindow.Close ();

			}
			if (this.m_acdConn != null)
				this.m_acdConn.CloseMonitors();
			// The form is hidden first, and then the shutdown matching its concrete type runs;
			// other form types get no shutdown call here.
			mainForm.Hide();
			if (mainForm is frmAssist)
			{
				((frmAssist)mainForm).Shutdown();
			}
			else if(mainForm is IConsoleForm)
			{
				((IConsoleForm)mainForm).Shutdown();
			}
            else if (mainForm is frmCPhoneBot)
            {
                ((frmCPhoneBot)mainForm).Shutdown();
            }
			// The remote manager is shut down only on a forced exit or when the connection is
			// dead.
			if (m_forceExit || m_connectionDead)
			{
                ElriNia.RmtMgr.Shutdown();
            }
		}

		/// <summary>
		/// Initializes the tool preferences once the console form reports it is ready; any failure,
		/// including toolPrefs still being null, is logged and swallowed.
		/// </summary>
		public void MainFormReady_Handler()
		{
			try
			{
				toolPrefs.Initialize();
				
			}
			catch(System.Exception Ex)
			{
                Log("CtiClient.MainFormReady_Handler: " + Ex.Message);
			}
		}

		public bool Initialize(CygSettings settings, int localPort, string telProvider)
		{
			m_cygSettings = settings;
			// The client is stand-alone when no service address is set or the service is disabled;
			// either one is enough.
			m_standAlone = string.IsNullOrEmpty(m_cygSettings.ServiceIP) || m_cygSettings.EnableSvc == false;

			m_providerName = telProvider;

			// m_cte is false only when the provider equals "Cygnus" ignoring case, so "cygnus"
			// gives false and any other name gives true.
			m_cte = !(string.Compare(telProvider, "Cygnus", true) == 0);

			m_startupMode = StartupMode.Attendant;
			return Initialize(localPort);
		}

		
		/// <summary>
		/// Method Initialize()
		/// </summary>
		private bool Initialize (int localPort)
		{
			LogUtil.Log("CtiClient.Initialize with localPort = {0}", localPort);
			// The server address is used only when the service is enabled, while the port is taken
			// from the settings in every case.
			if (m_cygSettings.EnableSvc)
				m_server = m_cygSettings.ServiceIP;
			else
				m_server = string.Empty;
			m_port = m_cygSettings.ServicePort;
			this.myPort = localPort;


			InitProc ();
			// InitProc sets m_initComplete on each of its exit paths, so the result hinges on
			// whether m_localMgr survived initialization.
			if ( m_initComplete && m_localMgr != null )
			{
				return true;
			}
			return false;
		}

		public UserSettings CurSettings
		{
			get { return currentSettings; }
		}

		public ElriNia.BelnetiaVmSettings BelnetiaSettings
		{
			get
			{
				// When no stored settings exist, a new default object is returned, and changes
				// made to it are not kept.
				if (currentSettings != null && currentSettings.BelnetiaVmSettings != null)
				{
					
					return currentSettings.BelnetiaVmSettings;
				}
				return new ElriNia.BelnetiaVmSettings();
			}
		}

		public CygSettings CygnusSettings
		{
			get
			{
				return m_cygSettings;
			}
			set
			{
				// Setting the value also copies the CTI mode, license and window mode, and resets
				// m_prevMode to match m_gui; UpdateCustomWindow is raised before the license and
				// mode are copied.
				this.m_cygSettings = value;
				m_ctiMode = m_cygSettings.CtiMode;
				if (this.UpdateCustomWindow != null)
				{
					UpdateCustomWindow();
				}
				m_license = m_cygSettings.License;
				m_gui = this.m_cygSettings.WindowMode;
				m_prevMode = m_gui;
			}
		}

		public bool IsSipOnly
		{
			// True only when SIP-only is set and CTI mode is off.
			get { return this.m_cygSettings.SipOnly && !this.m_cygSettings.CtiMode; }
		}

		public bool RecordEverything
		{
			get { return recordAll; }
		}

		public bool Ringing
		{
			get { return m_ringing; }
		}

		public bool RtpEncrypted
		{
			get
			{
				bool retval = false;
				try
				{
					// The device is asked only outside CTI mode; a failure is logged and false is
					// returned.
					if (!this.m_ctiMode && this.m_device != null)
					{
						retval = this.m_device.RtpEncrypted;
					}
				}
				catch (System.Exception e)
				{
					Log("CtiClient.get_RtpEncrypted Error: " + e.Message);
				}
				return retval;
			}
		}

		public bool CanVMTransfer
		{
			get
			{
				bool retval = false;
				// m_device is checked for null here, like RtpEncrypted.
				if (m_device != null && m_device.hasVoiceMail() && !IsJapan)
				{
					retval = true;
				}

				return retval;
			}
		}

		public bool HasHeadset
		{
			get	{ return m_headsetFound && m_ctiMode; }
		}

		public bool CanToggleHeadset
		{
			// Toggling also requires that m_curMask has neither bit of the value 10 set; for
			// example, a mask of 4 allows it and a mask of 2 blocks it.
			get { return m_headsetFound && m_ctiMode && (((int)m_curMask & 10) == 0); }
		}

		public bool UseHeadset
		{
			get
			{
				return currentSettings.UseHeadset;
			}
			set
			{
				// The value is always stored, is pushed to the device only when the settings
				// enable CTI mode, and is mirrored to the telephony preferences page if that page
				// exists.
				currentSettings.UseHeadset = value;
				if (m_device != null && m_cygSettings.CtiMode)
				{
					m_device.SetUseHeadset(currentSettings.UseHeadset);
				}	
				
				if (telePrefs != null)
					telePrefs.UseHeadset = currentSettings.UseHeadset;
			}
		}

		public QuickMessage.QDataMsg QuickMessageData
		{
			get { return m_qmData; }
		}

		public PhoneMsgTemplates PhoneMessages
		{
			get { return m_pmData; }
		}

		public bool IsOffhook
		{
			get
			{
				return m_device.IsOffhook;
			}
		}

		public bool CanControlHook
		{
			get { return m_device.CanControlHook; }
		}

		public string WorkingFolder
		{
			get { return m_appPath; }
			set { m_appPath = value;  }
		}

		/// <summary>
		/// Initialize Forms(), preferences
		/// </summary>
		public void InitializeForms()
		{
			Log("CtiClient.InitializeForms");
            Log("DevVersion = " + DevVersion.ToString());

			// On the first call m_prefs is still null, so SwitchView neither saves settings nor
			// initializes preferences.
			this.mainForm = this.SwitchView();
			m_devList = null;

			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChanged);
			SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);

			SetupPanels();

			// The preferences dialog and its pages are built only once; later calls reuse them.
			if (m_prefs == null)
			{
				Log ("CtiClient.InitializeForms:  Create Preference GUI");
				m_prefs = new frmPrefs ();
				m_prefs.CtiOwner = this;
				genPrefs = new GeneralPrefs (m_gui);
				genPrefs.Owner = this;
				m_prefs.AddPreference (genPrefs);
				blfPrefs = new BLFPrefs(m_gui);
				blfPrefs.Owner = this;
				blfPrefs.AllowCallerID = this.AllowBlfDetails;
				m_prefs.AddPreference(blfPrefs);
				recPrefs = new RecordPrefs ();
				recPrefs.Owner = this;
				greetPrefs = new GreetingPrefs ();
				greetPrefs.Owner = this;
				playPrefs = new PlaybackPrefs ();
				playPrefs.Owner = this;
				// Page objects are created either way, and only adding them to the dialog depends
				// on the PBX type coming before SipLineProxy.
				if (m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					m_prefs.AddPreference(recPrefs);
					m_prefs.AddPreference(greetPrefs);
					m_prefs.AddPreference(playPrefs);
				}
				toolPrefs = new ToolPrefs ();
				toolPrefs.Owner = this;
				m_prefs.AddPreference (toolPrefs);
				
				actCallPrefs = new ActiveCallList ();
				actCallPrefs.Owner = this;
				// The active call list page needs service mode, attendant mode and a PBX type
				// before SipLineProxy.
				if (m_standAlone == false && IsAttendant && m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					m_prefs.AddPreference(actCallPrefs);
				}

				popPrefs = new PopPrefs ();
				popPrefs.Owner = this;
				if (IsAttendant || IsAssistant)
				{
					// The pop page is added for attendants or assistants when the PBX type comes
					// before SipLineProxy or the WorldPhone license bit is set.
					if (m_currentPbx < ElriNia.PbxType.SipLineProxy || (m_license & LicenseMode.WorldPhone) != 0)
					{
						m_prefs.AddPreference(popPrefs);
					}
				}
				shortPrefs = new ShortCutPrefs();
				shortPrefs.Owner = this;

				m_prefs.AddPreference(shortPrefs);

				dialPrefs = new DialPrefs();
				dialPrefs.Owner = this;
				m_prefs.AddPreference(dialPrefs);

				telePrefs = new TelPrefs ();
				telePrefs.Owner = this;
				if (m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					m_prefs.AddPreference(telePrefs);
				}

				vmPrefs = new VMailPrefs ();
				vmPrefs.Owner = this;
				m_prefs.AddPreference (vmPrefs);
				notPrefs = new NotifyPrefs ();
				notPrefs.Owner = this;
				m_prefs.AddPreference (notPrefs);
				imPrefs = new IMPrefs();
				imPrefs.CtiClient = this;

				if (m_standAlone == false && m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					m_prefs.AddPreference (imPrefs);
				}
				
				// Unlike the other pages, qmsgPrefs and pmsgPrefs are created only inside this
				// condition, so they stay null otherwise; fwPrefs below works the same way.
				if (m_standAlone == false && IsAttendant && m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					
					qmsgPrefs = new QMPrefs ();
					qmsgPrefs.Owner = this;
					m_prefs.AddPreference (qmsgPrefs);
					pmsgPrefs = new PhMsgPrefs ();
					pmsgPrefs.Owner = this;
					m_prefs.AddPreference (pmsgPrefs);
				}
				trunkPrefs = new TrunkPrefs ();
				trunkPrefs.Owner = this;
				vidPrefs = new VideoPrefs ();
				vidPrefs.Owner = this;
				phPrefs = new PhonePrefs ();
				phPrefs.CtiOwner = this;
				if (m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					m_prefs.AddPreference(trunkPrefs);
					m_prefs.AddPreference(vidPrefs);
					m_prefs.AddPreference(phPrefs);
				}
				if (this.AllowCustomWindow && m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					fwPrefs = new FunctionWindowPrefs ();
					fwPrefs.Owner = this;
					m_prefs.AddPreference (fwPrefs);
				}
				Log("InitializeForms SetupAlerts()");
				Log("AllowAbandonedCallAlerts = " + this.AllowAbandonedCallAlerts.ToString());
				// Alerts are set up before AcdPrefs is built from the abandoned-call alert flag.
				SetupAlerts();
				acdPrefs = new AcdPrefs(this.AllowAbandonedCallAlerts);
				acdPrefs.CtiClient = this;
				if (m_currentPbx < ElriNia.PbxType.SipLineProxy)
				{
					m_prefs.AddPreference(acdPrefs);
				}

			}
			
			// The video window and chat form are created here only if they do not exist yet.
			if(m_vidWindow == null)
			{
				m_vidWindow = new frmVideo();
				((frmVideo) m_vidWindow).ClientApp = this;
				((Component) m_vidWindow).Disposed += new EventHandler(frmVideo_Disposed);
			}
			if (m_chat == null)
			{
				m_chat = new frmChat();
				m_chat.Client = this;
			}
		}

		/// <summary>
		/// A disposed video window is replaced only while m_gui differs from m_prevMode; the
		/// replacement gets this same handler, so it is replaced in turn.
		/// </summary>
		void frmVideo_Disposed(object sender, EventArgs e)
		{
			if (m_gui != m_prevMode)
			{
				m_vidWindow = new frmVideo();
				((frmVideo) m_vidWindow).ClientApp = this;
				((Component) m_vidWindow).Disposed += new EventHandler(frmVideo_Disposed);
			}
		}

		/// <summary>
		/// InitProc () - Try to initialize a connection.
		/// </summary>
		private void InitProc ()
		{
			try
			{
				// Registers FileService as a remoting singleton at FILE_SERVER_URI before the
				// local manager and receiver are created.
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(FileService), FILE_SERVER_URI,WellKnownObjectMode.Singleton);

				m_manager = null;

				// An existing local manager is reused, but a new directory service is created on
				// each call.
				if (m_localMgr == null)
				{
                    m_localMgr = new TorvoTix.CtiServer.CtiManager();
				}
				
				m_localDir = new DirectoryService();
				int port = myPort + 1;
				// The receiver listens one port above myPort and targets the service port; for
				// example, a local port of 5000 gives 5001.
				m_localReceiver = new UdpEventReceiver("localhost", m_port, port); 
				m_localReceiver.Initialize();
				port++;
				DateTime start = DateTime.Now;
				// The time taken by the event sink check is logged in milliseconds; on failure a
				// warning is shown and the local manager is cleared, which makes Initialize return
				// false.
				if (!CheckEventSink(m_localMgr, m_localReceiver))
				{
					MessageBox.Show(this.mainForm, GetString("CtiClient_MsgBox1"), GetString("Server_Failure"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					m_localMgr = null;
					m_initComplete = true;
					return;
				}
				TimeSpan span = DateTime.Now.Subtract(start);
                Log("EventSink delay = " + span.TotalMilliseconds.ToString());
			}
			catch (System.Exception e)
			{
				// Any exception clears both managers and still marks initialization complete, so
				// Initialize returns false.
				Log("Initialize Exception: " + e.Message);
				m_manager = null;
				m_localMgr = null;
				m_initComplete = true;

				return;
			}
			m_initComplete = true;
		}

		/// <summary>
		/// The parameterless form passes true to the overload.
		/// </summary>
		public int CompleteStartup()
		{
			return CompleteStartup(true);
		}

	}
}
