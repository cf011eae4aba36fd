/*
 * Runs a single-instance profiles server. It loads company profiles from an XML file into a
 * Hashtable, wraps that table in a ProfilesGlue object and publishes the object over a TCP
 * remoting channel, so clients can add, update and remove profiles. Each change queues a client
 * event, which a background TaskProcessor thread later hands to every subscribed client handler.
 * Each change also raises an asynchronous SAVE_DATABASE server event, and ProfilesServer answers
 * it by writing the whole table back to the file. Any failed step of main calls Shutdown, which
 * saves pending changes, drains the event queue and unregisters the channel.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using ProfilesSrvrGlu = ProfilesCommon.ProfilesSrvrGlu;

namespace ProfilesManager
{
	/// <summary>
	/// Hosts the shared company profiles directory and publishes it over remoting.
	/// </summary>
	public partial class ProfilesServer
	{
		/// <summary>
		/// Name handed to the logger that main creates when no logger was supplied.
		/// </summary>
		private const string APPLICATION_NAME = "ProfilesServer";
		/// <summary>
		/// Appended to the common application data folder; it ends in a backslash so PROFILES_DB
		/// can be joined straight onto dbPath.
		/// </summary>
		public const string DB_SUBPATH = "\\LorvoNix\\Shared Services\\";
		public const string PROFILES_DB = "ProfilesDB.xml";

		/// <summary>
		/// Startup folder with a trailing backslash, set in main after the current directory has
		/// been moved there.
		/// </summary>
		private string AppDirectory;
		/// <summary>
		/// Left empty, this is filled in InitializeProfilesRemoting from the registry value Host,
		/// or else with localhost.
		/// </summary>
		private string remotingServer = string.Empty;
		private mainDelegate mainAsyncInvoker = null;
		private IAsyncResult mainAsyncResult = null;
		private TcpChannel ProfilesChannel = null;
		/// <summary>
		/// Left empty, this is filled from the registry value Port, or else with 8888; it must
		/// parse as an integer.
		/// </summary>
		private string remoteProfilesPort = string.Empty;
		/// <summary>
		/// Set true only at the end of a successful main and cleared by Shutdown.
		/// </summary>
		private bool _ready = false;
		private Array savecmdargs;
		/// <summary>
		/// Serializes SaveDatabase so two save requests never write the file at once.
		/// </summary>
		private object saveLock = new object();
		private shutdownDelegate shutdownAsyncInvoker;
		private IAsyncResult shutdownAsyncResult;
		/// <summary>
		/// Lets the body of BeginShutdown run at most once, however many times Shutdown is called.
		/// </summary>
		private bool shuttingDown = false;
		private AppLogger.Logger myLogger = null;
		private XmlDocument ProfilesDB = null;
		private ProfilesGlue ProfilesDir = null;
		/// <summary>
		/// Profiles keyed by UniqueID as read from disk; ProfilesGlue keeps this same Hashtable, so
		/// changes made by remote clients land here too.
		/// </summary>
		private Hashtable savedDirectory = null;
		private string dbPath = string.Empty;

		public delegate void LogEventEventHandler(string s);
		public delegate void ReadyEventEventHandler();
		public delegate void ShutdownEventEventHandler();
		private delegate void mainDelegate(string[] cmdargs);
		private delegate void shutdownDelegate();

		public event LogEventEventHandler LogEvent;
		public event ReadyEventEventHandler ReadyEvent;
		public event ShutdownEventEventHandler ShutdownEvent;

		/// <summary>
		/// Empty when no logger is set, for instance after BeginShutdown has closed and dropped it.
		/// </summary>
		public string LogPath
		{
			get
			{
				if (myLogger != null)
				{
					return myLogger.logFile;
				}
				return string.Empty;
			}
		}

		public bool Ready
		{
			get { return _ready; }
		}

		public AppLogger.Logger Logger
		{
			get { return myLogger; }
			// Replacing the logger closes the previous one first, so callers must not keep using
			// the old instance.
			set
			{
				if (myLogger != null)
				{
					myLogger.Close();
				}
				myLogger = value;
			}
		}

		/// <summary>
		/// Every constructor runs the whole startup synchronously through Begin and swallows
		/// exceptions, so callers learn the outcome from Ready, ReadyEvent or ShutdownEvent.
		/// </summary>
		public ProfilesServer()
		{
			try
			{
				Begin(new string[0]);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Non-empty values given here take precedence over the registry; empty strings fall back
		/// to it.
		/// </summary>
		public ProfilesServer(string RemotingServer, string RemotingPort)
		{
			try
			{
				remotingServer = RemotingServer;
				remoteProfilesPort = RemotingPort;
				Begin(new string[0]);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The supplied logger is used instead of one created in main; it is closed by
		/// BeginShutdown or when the Logger property is replaced.
		/// </summary>
		public ProfilesServer(string RemotingServer, string RemotingPort, AppLogger.Logger logger)
		{
			try
			{
				remotingServer = RemotingServer;
				remoteProfilesPort = RemotingPort;
				myLogger = logger;
				Begin(new string[0]);
			}
			catch (Exception)
			{
			}
		}

		public ProfilesServer(string[] cmdargs)
		{
			try
			{
				Begin(cmdargs);
			}
			catch (Exception)
			{
			}
		}

		private void Begin(string[] cmdargs)
		{
			try
			{
				mainAsyncInvoker = new mainDelegate(main);
				// Invoke calls main directly on the caller's thread, so the constructor returns
				// only after startup has finished or failed.
				mainAsyncInvoker.Invoke(cmdargs);
			}
			catch (Exception)
			{
			}
		}

		public void main(string[] cmdargs)
		{
			try
			{
				// Moving to the startup folder makes AppDirectory, which is read from the current
				// directory, point at the program folder.
				Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);
				// The program's own file name; under Mono every managed process is named after the
				// runtime, so the runtime's module name would match every other program.
				System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
				string moduleName = entry != null ? Path.GetFileName(entry.Location) : Process.GetCurrentProcess().MainModule.ModuleName;
				string processName = Path.GetFileNameWithoutExtension(moduleName);
				// If any other process has the same name, this instance returns with no logger,
				// nothing published and Ready still false. For example, a second copy started
				// while the first runs finds two processes and stops here.
				Process[] processes = Process.GetProcessesByName(processName);
				if (processes.Length > 1)
				{
					return;
				}

				// Keeps a logger passed to the constructor.
				if (myLogger == null)
				{
					myLogger = new AppLogger.Logger(APPLICATION_NAME);
				}

				savecmdargs = cmdargs;

				AppDirectory = Directory.GetCurrentDirectory() + "\\";
				Log("Starting up Profiles Server...");
				Log("Application Version: " + System.Windows.Forms.Application.ProductVersion);

				DirectoryInfo commonAppDataDir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
				dbPath = commonAppDataDir.FullName + DB_SUBPATH;

				// This must run before remoting, because the table it loads is handed to the
				// ProfilesGlue that InitializeProfilesRemoting publishes.
				if (!InitializeDatabase())
				{
					Log("Failed to initialize the Profiles directory, shutting down Profiles Server.");
					Shutdown();
					return;
				}

				if (!InitializeProfilesRemoting())
				{
					Log("Failed to initialize Profiles remoting, shutting down Profiles Server.");
					Shutdown();
					return;
				}

				// ProfilesDir exists only once remoting has succeeded, so this line cannot move
				// above that step.
				ProfilesDir.logFile = myLogger.logFile;

				if (!AddHandlers())
				{
					Log("Failed to add event handlers, shutting down Profiles Server.");
					Shutdown();
					return;
				}

				_ready = true;
				// Copying the delegate to a local keeps an unsubscribe between the null check and
				// the call from causing a null call.
				ReadyEventEventHandler handler = ReadyEvent;
				if (handler != null)
				{
					handler();
				}
			}
			catch (Exception ex)
			{
				// An unexpected exception ends startup the same way a failed step does.
				Log("main: " + ex.Message);
				Shutdown();
			}
		}

		private bool CheckProfilesDB()
		{
			bool result = false;
			try
			{
				result = true;
			}
			catch (Exception ex)
			{
				Log("CheckProfilesDB: " + ex.Message);
			}
			return result;
		}

		private bool InitializeDatabase()
		{
			bool result = false;
			try
			{
				// The table is created even when no file exists, so a first run starts with an
				// empty directory and still succeeds.
				savedDirectory = new Hashtable();

				if (!Directory.Exists(dbPath))
				{
					Directory.CreateDirectory(dbPath);
				}

				if (File.Exists(dbPath + PROFILES_DB))
				{
					if (CheckProfilesDB())
					{
						try
						{
							FileStream stream = new FileStream(dbPath + PROFILES_DB, FileMode.Open);
							XmlTextReader reader = new XmlTextReader(stream);
							// With no resolver, the reader does not fetch external resources that
							// the file refers to.
							reader.XmlResolver = null;
							XmlSerializer serializer = new XmlSerializer(typeof(ProfilesCommon.CompanyProfile[]));
							ProfilesCommon.CompanyProfile[] profiles = (ProfilesCommon.CompanyProfile[])serializer.Deserialize(reader);
							stream.Close();

							// Hashtable.Add throws on a repeated UniqueID. For example, a file
							// with two profiles sharing one ID makes this method return false, and
							// main then shuts the server down.
							foreach (ProfilesCommon.CompanyProfile profile in profiles)
							{
								savedDirectory.Add(profile.UniqueID, profile);
							}
						}
						catch (Exception ex)
						{
							Log("InitializeDatabase failure: " + ex.Message);
							// A read or parse failure returns false, so main stops instead of
							// serving an empty table.
							return result;
						}
					}
					else
					{
						// On a failed check the file is ignored and startup continues with an
						// empty table.
						Log("ProfilesDB failure");
					}
				}

				result = true;
			}
			catch (Exception ex)
			{
				Log("InitializeDatabase: " + ex.Message);
			}
			return result;
		}

		private bool InitializeProfilesRemoting()
		{
			bool result = false;
			try
			{
				// Opened read-only; its values are used only for a host or port the caller left
				// empty.
				RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\TorvoTix\\CtiService", false);
				if (key != null)
				{
					if (string.IsNullOrEmpty(remoteProfilesPort))
					{
						remoteProfilesPort = Convert.ToString(key.GetValue("Port", "8888"));
					}
					if (string.IsNullOrEmpty(remotingServer))
					{
						remotingServer = Convert.ToString(key.GetValue("Host", "localhost"));
					}
					key.Close();
				}
				else
				{
					if (string.IsNullOrEmpty(remoteProfilesPort))
					{
						remoteProfilesPort = "8888";
					}
					if (string.IsNullOrEmpty(remotingServer))
					{
						remotingServer = "localhost";
					}
				}

				IClientChannelSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
				BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
				// Full lets the binary formatter accept any serializable type in incoming calls,
				// including the delegates that clients pass when subscribing to events.
				serverProvider.TypeFilterLevel = TypeFilterLevel.Full;

				IDictionary props = new Hashtable();
				// Convert.ToInt32 throws on a non-numeric port; the exception is caught below and
				// startup fails.
				props["port"] = Convert.ToInt32(remoteProfilesPort);
				// A fresh GUID name stops ChannelServices from rejecting this channel because
				// another registered channel already uses the same name.
				props["name"] = Guid.NewGuid().ToString();

				bool alreadyRegistered = false;
				ChannelDataStore dataStore = null;

				// Looks for a TCP channel already listening on this port in the process. If one is
				// found it is reused, and ProfilesChannel stays null.
				foreach (IChannel channel in ChannelServices.RegisteredChannels)
				{
					if (channel is TcpChannel)
					{
						Log("ProfilesServer.InitializeProfilesRemoting: tcp channel already registered:");
						dataStore = (ChannelDataStore)((TcpChannel)channel).ChannelData;
						foreach (string uri in dataStore.ChannelUris)
						{
							Log(uri);
							Uri channelUri = new Uri(uri);
							if (channelUri.Port == Convert.ToInt32(remoteProfilesPort))
							{
								alreadyRegistered = true;
							}
						}
						if (alreadyRegistered)
						{
							break;
						}
					}
				}

				if (!alreadyRegistered)
				{
					// Binary formatters on both the client and the server side let the channel
					// both take calls and make calls back to client event handlers.
					ProfilesChannel = new TcpChannel(props, clientProvider, serverProvider);
					ChannelServices.RegisterChannel(ProfilesChannel, false);
					Log("ProfilesServer.InitializeProfilesRemoting: new tcp channel registered for port: " + remoteProfilesPort);
					dataStore = (ChannelDataStore)ProfilesChannel.ChannelData;
					foreach (string uri in dataStore.ChannelUris)
					{
						Log(uri);
					}
				}

				// With Off, full exception details go back to every remote caller, not only to
				// local ones.
				if (RemotingConfiguration.CustomErrorsMode != CustomErrorsModes.Off)
				{
					RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
				}

				// The instance is published by RemotingServices.Marshal below; registering the type under
				// the same URI as well makes the Marshal fail ("Uri already in use") under Mono.
				ProfilesDir = new ProfilesGlue(savedDirectory);
				RemotingServices.Marshal(ProfilesDir, "ProfilesGlue.binary");
				result = true;
			}
			catch (Exception ex)
			{
				Log("InitializeProfilesRemoting: " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Writes to the logger while one exists and always raises LogEvent, so listeners still get
		/// messages after shutdown drops the logger; every failure is swallowed.
		/// </summary>
		private void Log(string s)
		{
			try
			{
				if (myLogger != null)
				{
					myLogger.Log(s);
				}
				LogEventEventHandler handler = LogEvent;
				if (handler != null)
				{
					handler(s);
				}
			}
			catch (Exception)
			{
			}
		}

		private bool SaveDatabase()
		{
			lock (saveLock)
			{
				bool result = false;
				try
				{
					// With no profiles nothing is written and any existing file stays as it is,
					// yet the method still reports success.
					if (ProfilesDir.ProfilesList.Count > 0)
					{
						ProfilesCommon.CompanyProfile[] profiles = new ProfilesCommon.CompanyProfile[ProfilesDir.ProfilesList.Count];
						// The order in the file follows Hashtable enumeration, which has no
						// defined order.
						ProfilesDir.ProfilesList.Values.CopyTo(profiles, 0);
						// FileMode.Create truncates an existing file, so after a write it holds
						// exactly the current table.
						FileStream stream = new FileStream(dbPath + PROFILES_DB, FileMode.Create);
						XmlSerializer serializer = new XmlSerializer(typeof(ProfilesCommon.CompanyProfile[]));
						serializer.Serialize(stream, profiles);
						stream.Close();
					}
					result = true;
				}
				catch (Exception ex)
				{
					Log("SaveDatabase: " + ex.Message);
				}
				return result;
			}
		}

		/// <summary>
		/// Shutdown runs this on a thread-pool thread; a direct call runs the same sequence
		/// synchronously.
		/// </summary>
		public void BeginShutdown()
		{
			try
			{
				if (!shuttingDown)
				{
					shuttingDown = true;
					RemoveHandlers();

					if (ProfilesDir != null)
					{
						// Reading Dirty clears the flag, so a true value here is used up by this
						// save.
						if (ProfilesDir.Dirty)
						{
							SaveDatabase();
						}
						// Waits for queued client events to go out, then stops the dispatcher
						// thread.
						ProfilesDir.Shutdown();
					}

					try
					{
						// This throws when ProfilesChannel is null because an existing channel was
						// reused; the exception is swallowed.
						ChannelServices.UnregisterChannel(ProfilesChannel);
					}
					catch (Exception)
					{
					}

					if (mainAsyncResult != null)
					{
						mainAsyncInvoker.EndInvoke(mainAsyncResult);
					}

					ShutdownEventEventHandler handler = ShutdownEvent;
					if (handler != null)
					{
						handler();
					}

					// The logger is closed last so every step above can still write to it;
					// afterwards Log only raises LogEvent.
					myLogger.Close();
					myLogger = null;
				}
			}
			catch (Exception ex)
			{
				Log("BeginShutdown: " + ex.Message);
			}
		}

		/// <summary>
		/// Starts BeginShutdown without waiting for it and clears Ready at once, so the server is
		/// not yet fully stopped when this returns.
		/// </summary>
		public void Shutdown()
		{
			try
			{
				shutdownAsyncInvoker = new shutdownDelegate(BeginShutdown);
				shutdownAsyncResult = shutdownAsyncInvoker.BeginInvoke(null, null);
			}
			catch (Exception ex)
			{
				Log("Shutdown: " + ex.Message);
			}
			_ready = false;
		}

		/// <summary>
		/// Only LOG client events are acted on; all others are ignored.
		/// </summary>
		public void ProfilesClientEventHandler(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt, object arg)
		{
			try
			{
				switch (evt)
				{
					case ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS.LOG:
						Log(Convert.ToString(arg));
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				Log("ProfilesClientEventHandler: " + ex.Message);
			}
		}

		public void ProfilesServerEventHandler(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS evt, object arg)
		{
			try
			{
				switch (evt)
				{
					case ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.LOG:
						Log(Convert.ToString(arg));
						break;
					// SAVE_DATABASE follows every change, and Dirty clears on read. So of two
					// saves close together, a second one that finds the flag already consumed
					// skips writing, unless another change landed in between.
					case ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.SAVE_DATABASE:
						if (ProfilesDir != null && ProfilesDir.Dirty)
						{
							SaveDatabase();
						}
						break;
					default:
						break;
				}
			}
			catch (Exception ex)
			{
				Log("ProfilesServerEventHandler: " + ex.Message);
			}
		}

		/// <summary>
		/// Remoted object that holds the profiles and dispatches events to clients and server.
		/// </summary>
		public partial class ProfilesGlue : MarshalByRefObject, ProfilesSrvrGlu.IProfilesGlue
		{
			private bool _CheckSanity = false;
			private object ProfilesLock = new object();
			private bool _debugBoolean = false;
			private bool _dirty = false;
			private TaskProcessor eventProcessor = null;
			private string _logFile = string.Empty;
			private Hashtable _profiles = null;
			private bool _ProfilesSrvrReady = false;
			private bool _sim = false;
			/// <summary>
			/// Counts the client-handler threads started, and is written to the log at shutdown.
			/// </summary>
			private int tceCount = 0;
			private System.Timers.Timer tmrStatusChange = null;
			private string _WebPort = string.Empty;
			/// <summary>
			/// Each handler in this list is called on its own thread by RaiseProfilesClientEvent.
			/// </summary>
			private ArrayList ProfilesClient_EventHandlers = new ArrayList();
			private ProfilesSrvrGlu.ProfilesServerEventDelegate ProfilesServer_EventEvent;

			event ProfilesSrvrGlu.ProfilesClientEventDelegate ProfilesSrvrGlu.IProfilesGlue.ProfilesClientEvent
			{
				// Adding the same delegate twice stores it twice, so it is called twice per event;
				// remove takes out one copy.
				add
				{
					ProfilesClient_EventHandlers.Add(value);
				}
				remove
				{
					try
					{
						if (ProfilesClient_EventHandlers.Contains(value))
						{
							ProfilesClient_EventHandlers.Remove(value);
						}
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.Profiles_Client Remove Error: " + ex.Message);
					}
				}
			}

			event ProfilesSrvrGlu.ProfilesServerEventDelegate ProfilesSrvrGlu.IProfilesGlue.ProfilesServerEvent
			{
				// Synchronized locks on this instance, so concurrent subscriptions cannot lose a
				// handler.
				[MethodImpl(MethodImplOptions.Synchronized)]
				add
				{
					ProfilesServer_EventEvent += value;
				}
				[MethodImpl(MethodImplOptions.Synchronized)]
				remove
				{
					ProfilesServer_EventEvent -= value;
				}
			}

			public ProfilesGlue()
			{
				try
				{
					_profiles = new Hashtable();
					StartEventProcessor();
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.New: " + ex.Message);
				}
			}

			/// <summary>
			/// The given table is kept by reference, not copied, so its owner sees every change;
			/// null gets a new empty table instead.
			/// </summary>
			public ProfilesGlue(Hashtable Profiles)
			{
				try
				{
					StartEventProcessor();
					if (Profiles != null)
					{
						_profiles = Profiles;
						return;
					}
					_profiles = new Hashtable();
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.New: " + ex.Message);
				}
			}

			public bool debugBoolean
			{
				get { return _debugBoolean; }
				set { _debugBoolean = value; }
			}

			/// <summary>
			/// Reading resets the flag, so true is returned once for each run of changes since the
			/// last read.
			/// </summary>
			public bool Dirty
			{
				get
				{
					if (_dirty)
					{
						_dirty = false;
						return true;
					}
					return false;
				}
			}

			public string logFile
			{
				get { return _logFile; }
				set { _logFile = value; }
			}

			public Hashtable ProfilesList
			{
				get { return _profiles; }
			}

			public bool RemotedCheckSanity
			{
				get { return _CheckSanity; }
				set { _CheckSanity = value; }
			}

			public bool sim
			{
				get { return _sim; }
				set { _sim = value; }
			}

			public bool ProfilesSvrReady
			{
				get { return _ProfilesSrvrReady; }
				set { _ProfilesSrvrReady = value; }
			}

			public string WebPort
			{
				get { return _WebPort; }
				set { _WebPort = value; }
			}

			/// <summary>
			/// Starts one new thread per handler per event, so a slow client does not hold up the
			/// others. For example, 3 subscribers and 2 events start 6 threads and add 6 to
			/// tceCount.
			/// </summary>
			private void RaiseProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt, object arg)
			{
				if (ProfilesClient_EventHandlers.Count != 0)
				{
					foreach (ProfilesSrvrGlu.ProfilesClientEventDelegate handler in ProfilesClient_EventHandlers)
					{
						ThreadedClientEvent clientEvent = new ThreadedClientEvent(handler, evt, arg, this);
						Thread thread = new Thread(new ThreadStart(clientEvent.run));
						tceCount++;
						thread.Start();
					}
				}
			}

			/// <summary>
			/// For an existing UniqueID this does nothing and returns false. The item is stored by
			/// reference, and the client event carries only its UniqueID.
			/// </summary>
			public bool AddProfile(ProfilesCommon.CompanyProfile item)
			{
				lock (ProfilesLock)
				{
					bool result = false;
					try
					{
						if (!_profiles.Contains(item.UniqueID))
						{
							_profiles.Add(item.UniqueID, item);
							_dirty = true;
							result = true;
							SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS.ADD_PROFILE, item.UniqueID);
							SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.SAVE_DATABASE);
						}
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.AddProfile: " + ex.Message);
					}
					return result;
				}
			}

			/// <summary>
			/// Returning null gives the remoted object no lease, so it never expires while the
			/// process runs and clients can keep their reference.
			/// </summary>
			public override object InitializeLifetimeService()
			{
				return null;
			}

			/// <summary>
			/// The glue object has no logger of its own; its messages travel as asynchronous LOG
			/// server events to whoever handles them, such as ProfilesServerEventHandler.
			/// </summary>
			private void Log(string s)
			{
				try
				{
					SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.LOG, s);
				}
				catch (Exception)
				{
				}
			}

			/// <summary>
			/// Does nothing, so a remote call to it returns only when the channel and the object
			/// can be reached.
			/// </summary>
			public void no_op()
			{
			}

			/// <summary>
			/// Matches by UniqueID only; the other fields of the item are not compared.
			/// </summary>
			public bool RemoveProfile(ProfilesCommon.CompanyProfile item)
			{
				lock (ProfilesLock)
				{
					bool result = false;
					try
					{
						if (_profiles.Contains(item.UniqueID))
						{
							_profiles.Remove(item.UniqueID);
							_dirty = true;
							result = true;
							SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS.REMOVE_PROFILE, item.UniqueID);
							SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.SAVE_DATABASE);
						}
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.RemoveProfile: " + ex.Message);
					}
					return result;
				}
			}

			public bool RemoveProfile(string ID)
			{
				lock (ProfilesLock)
				{
					bool result = false;
					try
					{
						if (_profiles.Contains(ID))
						{
							_profiles.Remove(ID);
							_dirty = true;
							result = true;
							SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS.REMOVE_PROFILE, ID);
							SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.SAVE_DATABASE);
						}
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.RemoveProfile: " + ex.Message);
					}
					return result;
				}
			}

			/// <summary>
			/// Passed to ProfilesServerEvent subscribers; the handler in ProfilesServer takes no
			/// action for RUN_FROM_LOG.
			/// </summary>
			public void RunFromLog(string fileName)
			{
				try
				{
					SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.RUN_FROM_LOG, fileName);
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.RunFromLog: " + ex.Message);
				}
			}

			public void Shutdown()
			{
				try
				{
					// Waits at most five one-second sleeps for the queue to empty; any tasks left
					// after that are dropped when the processor stops.
					for (int attempt = 0; attempt < 5 && eventProcessor.GetIncompleteTaskCount() > 0; attempt++)
					{
						System.Threading.Thread.Sleep(1000);
					}

					if (eventProcessor.GetIncompleteTaskCount() > 0)
					{
						Log("ProfilesGlue.Shutdown: " + eventProcessor.GetIncompleteTaskCount().ToString() + " tasks still underway.");
					}

					eventProcessor.Stop();
					Log("ProfilesGlue.Shutdown: tceCount = " + tceCount.ToString());
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.Shutdown: " + ex.Message);
				}
			}

			private void StartEventProcessor()
			{
				try
				{
					eventProcessor = new TaskProcessor(this);
					eventProcessor.Start();
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.StartEventProcessor: " + ex.Message);
				}
			}

			public bool UpdateProfile(ProfilesCommon.CompanyProfile item)
			{
				lock (ProfilesLock)
				{
					bool result = false;
					try
					{
						if (_profiles.Contains(item.UniqueID))
						{
							// An existing entry is replaced by a clone, so later changes to the
							// caller's object do not alter the stored profile; a new entry is
							// stored by reference. UPDATE carries the stored profile, while ADD
							// carries only the ID.
							_profiles[item.UniqueID] = (ProfilesCommon.CompanyProfile)item.Clone();
							SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS.UPDATE_PROFILE, _profiles[item.UniqueID]);
						}
						else
						{
							_profiles.Add(item.UniqueID, item);
							SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS.ADD_PROFILE, item.UniqueID);
						}
						_dirty = true;
						result = true;
						SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS.SAVE_DATABASE);
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.UpdateContact: " + ex.Message);
					}
					return result;
				}
			}

			/// <summary>
			/// Called on the TaskProcessor thread for each dequeued task.
			/// </summary>
			internal void InvokeProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt, object arg)
			{
				try
				{
					RaiseProfilesClientEvent(evt, arg);
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.InvokeProfilesClientEvent: " + ex.Message);
				}
			}

			public void SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt)
			{
				try
				{
					SendProfilesClientEvent(evt, null);
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.SendProfilesClientEvent: " + ex.Message);
				}
			}

			public void SendProfilesClientEvent(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt, object arg)
			{
				try
				{
					// This only queues the event, so a mutating call returns, and releases
					// ProfilesLock, without waiting on any client.
					eventProcessor.SubmitTask(new Task(evt, arg));
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.SendProfilesClientEvent: " + ex.Message);
				}
			}

			public void SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS evt)
			{
				try
				{
					SendProfilesServerEvent(evt, null);
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.SendProfilesServerEvent: " + ex.Message);
				}
			}

			public void SendProfilesServerEvent(ProfilesSrvrGlu.PROFILES_SERVER_EVENTS evt, object arg)
			{
				try
				{
					ProfilesSrvrGlu.ProfilesServerEventDelegate invoker = new ProfilesSrvrGlu.ProfilesServerEventDelegate(InvokeProfilesServerEvent);
					// BeginInvoke runs InvokeProfilesServerEvent on a thread-pool thread, so
					// server handlers such as the save run after the mutating call has left
					// ProfilesLock.
					invoker.BeginInvoke(evt, arg, null, null);
				}
				catch (Exception ex)
				{
					Log("ProfilesGlue.SendProfilesServerEvent: " + ex.Message);
				}
			}

			/// <summary>
			/// Delivers one client event to one handler on its own thread.
			/// </summary>
			private partial class ThreadedClientEvent
			{
				private object _arg;
				private ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS _evt;
				private ProfilesGlue _owner;
				private ProfilesSrvrGlu.ProfilesClientEventDelegate _ProfilesClientEventHandler;

				/// <summary>
				/// Holds everything the handler call needs, because a ThreadStart delegate takes no
				/// arguments.
				/// </summary>
				public ThreadedClientEvent(ProfilesSrvrGlu.ProfilesClientEventDelegate ProfilesClientEventHandler, ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt, object arg, ProfilesGlue owner)
				{
					_arg = arg;
					_evt = evt;
					_owner = owner;
					_ProfilesClientEventHandler = ProfilesClientEventHandler;
				}

				private void Log(string s)
				{
					try
					{
						if (_owner != null)
						{
							_owner.Log(s);
						}
					}
					catch (Exception)
					{
					}
				}
			}

			/// <summary>
			/// Background worker that dispatches queued client events.
			/// </summary>
			private class TaskProcessor : ThreadWrapperBase
			{
				private ProfilesGlue _owner;
				private bool _StopRequested = false;
				/// <summary>
				/// Shared between submitters and the worker thread; Enqueue and Dequeue both lock
				/// on it.
				/// </summary>
				private Queue _Tasks = new Queue();

				public TaskProcessor(ProfilesGlue owner)
				{
					try
					{
						_owner = owner;
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.TaskProcessor.New: " + ex.Message);
					}
				}

				/// <summary>
				/// Handles tasks one at a time and sleeps a second whenever the queue is empty, so
				/// an event may wait about a second before it goes out. After a stop request the
				/// loop ends, and any tasks still queued are cleared without being delivered.
				/// </summary>
				protected override void DoTask()
				{
					try
					{
						do
						{
							Task task = null;
							if (_Tasks.Count > 0)
							{
								lock (_Tasks)
								{
									task = (Task)_Tasks.Dequeue();
								}
								if (task != null)
								{
									_owner.InvokeProfilesClientEvent((ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS)task.evt, task.arg);
								}
							}
							else
							{
								System.Threading.Thread.Sleep(1000);
							}
						}
						while (!_StopRequested);

						_Tasks.Clear();
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.TaskProcessor.DoTask: " + ex.Message);
					}
				}

				/// <summary>
				/// Counts tasks not yet dequeued; a task that is being dispatched is not included.
				/// </summary>
				public int GetIncompleteTaskCount()
				{
					int count = 0;
					try
					{
						count = _Tasks.Count;
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.TaskProcessor.GetIncompleteTaskCount: " + ex.Message);
					}
					return count;
				}

				private void Log(string s)
				{
					try
					{
						if (_owner != null)
						{
							_owner.Log(s);
						}
					}
					catch (Exception)
					{
					}
				}

				public void SubmitTask(Task task)
				{
					try
					{
						lock (_Tasks)
						{
							_Tasks.Enqueue(task);
						}
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.TaskProcessor.SubmitTask: " + ex.Message);
					}
				}

				/// <summary>
				/// Sets the stop flag and gives the loop up to ten seconds to finish its current
				/// sleep or task; base.Stop then aborts the thread if it is still running.
				/// </summary>
				public override void Stop()
				{
					try
					{
						_StopRequested = true;
						Thread.Join(TimeSpan.FromSeconds(10));
						base.Stop();
					}
					catch (Exception ex)
					{
						Log("ProfilesGlue.TaskProcessor.Stop: " + ex.Message);
					}
				}
			}

			/// <summary>
			/// A queued client event and its argument.
			/// </summary>
			private class Task
			{
				private object _arg;
				private ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS _evt;

				public Task(ProfilesSrvrGlu.PROFILES_CLIENT_EVENTS evt, object arg)
				{
					_arg = arg;
					_evt = evt;
				}

				public object arg
				{
					get { return _arg; }
				}

				/// <summary>
				/// Stored as a client event but returned cast to the server enum type; DoTask casts
				/// it back, so the numeric value passes through unchanged.
				/// </summary>
				public ProfilesSrvrGlu.PROFILES_SERVER_EVENTS evt
				{
					get { return (ProfilesSrvrGlu.PROFILES_SERVER_EVENTS)_evt; }
				}
			}

			/// <summary>
			/// Runs DoTask on a dedicated thread.
			/// </summary>
			private abstract class ThreadWrapperBase
			{
				/// <summary>
				/// True only after DoTask has returned normally; an exception leaves it false.
				/// </summary>
				private bool _IsCompleted;
				/// <summary>
				/// Created in the constructor and started by Start; starting it a second time
				/// throws, and that exception is swallowed.
				/// </summary>
				public readonly System.Threading.Thread Thread;

				protected abstract void DoTask();

				public bool IsCompleted
				{
					get { return _IsCompleted; }
				}

				public ThreadWrapperBase()
				{
					try
					{
						Thread = new System.Threading.Thread(new ThreadStart(StartTask));
					}
					catch (Exception)
					{
					}
				}

				public virtual void Start()
				{
					try
					{
						Thread.Start();
					}
					catch (Exception)
					{
					}
				}

				private void StartTask()
				{
					try
					{
						_IsCompleted = false;
						DoTask();
						_IsCompleted = true;
					}
					catch (Exception)
					{
					}
				}

				public virtual void Stop()
				{
					try
					{
						// Aborting a thread that has already finished has no effect.
						Thread.Abort();
					}
					catch (Exception)
					{
					}
				}
			}
		}
	}
}
