/*
 * Hosts the presence service. A constructor queues main on a background delegate. main refuses to
 * run beside another copy of the program, sets up a TCP remoting client for the directory service,
 * loads the saved presence contacts from XML, merges them with the directory's non-hidden entries,
 * publishes a PresenceGlue object on a second TCP channel and loads the state descriptors. The
 * shared Publics fields carry the directory proxy, the contact list, the saved table and the
 * published glue between these steps, so the order in main matters. Glue and directory callbacks
 * become this class's events, and changes are written back to XML files under Publics.dbPath.
 * Shutdown runs BeginShutdown asynchronously; it notifies clients, saves, unregisters the channels
 * and waits for main to finish.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using ElriNia;
using PresenceCommon;

// The following is the namespace for PresenceServer
namespace PresenceServer
{
    public partial class PresenceServer
    {
        /// <summary>
        /// Current directory with a trailing backslash. main sets it after moving the current
        /// directory to the startup path.
        /// </summary>
        private string AppDirectory;
        private DirectoryListener ContactDirListener;
        private UdpEventReceiver ContactDirEventReceiver;
        /// <summary>
        /// Host name of the directory service. When the constructor leaves it empty,
        /// InitializeDirectoryServiceRemoting reads it from the registry, defaulting to localhost.
        /// </summary>
        private string DirectoryServer;

        /// <summary>
        /// Channel registered by InitializeDirectoryServiceRemoting. It stays null when a matching
        /// TCP channel was already registered, which is why BeginShutdown wraps its unregistration
        /// in its own try.
        /// </summary>
        private TcpChannel DirectoryServiceChannel;

        private const string APPLICATION_NAME = "PresenceServer";

        /// <summary>
        /// Delegate and handle for the background run of main. BeginShutdown calls EndInvoke on
        /// this pair, so Begin must set them before any shutdown.
        /// </summary>
        private mainDelegate mainAsyncInvoker;
        private IAsyncResult mainAsyncResult;

        /// <summary>
        /// Cached mobility settings. It is null until the first MobilityInfo read loads them from
        /// MobileData.xml.
        /// </summary>
        private MobileAccountData mobileAccessData;

        /// <summary>
        /// Listening channel on remotePresencePort that carries the published PresenceGlue. It is
        /// null when a channel on that port already existed.
        /// </summary>
        private TcpChannel PresenceChannel;

        /// <summary>
        /// Kept as text and used twice: as the port in the directory service URL built by Connect,
        /// and, parsed to an integer, as the listening port of the presence channel.
        /// </summary>
        private string remotePresencePort;
        /// <summary>
        /// Arguments passed to main, kept for the life of the object.
        /// </summary>
        private Array savecmdargs;
        /// <summary>
        /// Serializes SaveDatabase, so a save requested by a glue event and a save made during
        /// shutdown cannot write PresenceDB.xml at the same time.
        /// </summary>
        private object saveLock;

        /// <summary>
        /// Handle for the background BeginShutdown run started by Shutdown; nothing in this class
        /// waits on it.
        /// </summary>
        private shutdownDelegate shutdownAsyncInvoker;
        private IAsyncResult shutdownAsyncResult;

        /// <summary>
        /// Set by the first BeginShutdown run, so any later call to it does nothing.
        /// </summary>
        private bool shuttingDown;
        /// <summary>
        /// When true, the directory service is created inside this process and also registered as a
        /// well-known type, instead of being reached through a remote proxy.
        /// </summary>
        private bool StandAlone;

        /// <summary>
        /// Always replaced as a whole, never edited in place: LoadDescriptors builds a fresh array
        /// and the PresenceStateDescriptors setter swaps in the caller's array.
        /// </summary>
        private PresenceStateDescriptor[] stateDescriptors;
        /// <summary>
        /// Raised by Log with every message, after it has been written to LogUtil.
        /// </summary>
        public event LogEventEventHandler LogEvent;
        /// <summary>
        /// Raised when the glue reports UPDATE_CONTACT, carrying the contact's extension and
        /// forwarding settings.
        /// </summary>
        public event ForwardEventEventHandler ForwardEvent;
        /// <summary>
        /// Raised once by main after every startup step has succeeded. It is not raised on any
        /// failure path or when another instance is already running.
        /// </summary>
        public event ReadyEventEventHandler ReadyEvent;
        /// <summary>
        /// Raised last by BeginShutdown, after the channels are unregistered and main has returned.
        /// </summary>
        public event ShutdownEventEventHandler ShutdownEvent;
        /// <summary>
        /// Raised for UPDATE_GREETING with the contact's extension, greeting number and ID.
        /// </summary>
        public event GreetingEventEventHandler GreetingEvent;
        /// <summary>
        /// Raised for VM_CONNECTED with the event argument converted to a string.
        /// </summary>
        public event VmConnectedEventEventHandler VmConnectedEvent;
        public event VmConnectionEndedEventEventHandler VmConnectionEndedEvent;
        /// <summary>
        /// Raised for PRESENCE_KEEP_ALIVE with the event argument converted to a string.
        /// </summary>
        public event PresenceKeepAliveEventEventHandler PresenceKeepAliveEvent;

        #region Event Handling

        public delegate void LogEventEventHandler(string s);

        public delegate void ReadyEventEventHandler();

        public delegate void ShutdownEventEventHandler();

        public delegate void ForwardEventEventHandler(ForwardEventArgs e);

        public delegate void GreetingEventEventHandler(VmGreetingArgs e);

        public delegate void VmConnectedEventEventHandler(string ID);

        public delegate void VmConnectionEndedEventEventHandler(string ID);

        /// <summary>
        /// Data for ForwardEvent, built from a PresenceContactItem in PresenceServerEventHandler.
        /// Extension is the contact's Number, Mode and Destination are its current forwarding, and
        /// PreviousMode comes from GetPreviousForwardMode.
        /// </summary>
        public class ForwardEventArgs
        {
            public string Extension;
            public PresenceForwardMode Mode;
            public PresenceForwardMode PreviousMode;
            public string Destination;
            /// <summary>
            /// The parameter order differs from the field order: the mode comes second, the
            /// destination third and the previous mode last.
            /// </summary>
            public ForwardEventArgs(string ext, PresenceForwardMode fmode, string dest, PresenceForwardMode prevMode)
            {
                Extension = ext;
                Destination = dest;
                Mode = fmode;
                PreviousMode = prevMode;
            }
        }

        public delegate void PresenceKeepAliveEventEventHandler(string ID);

        /// <summary>
        /// Signature used to run main on a thread-pool thread through BeginInvoke.
        /// </summary>
        private delegate void mainDelegate(string[] cmdargs);

        /// <summary>
        /// Signature used to run BeginShutdown asynchronously from Shutdown.
        /// </summary>
        private delegate void shutdownDelegate();

        #endregion Event Handling

        /// <summary>
        /// Starts the server with no arguments, so host and port come from the registry in
        /// InitializeDirectoryServiceRemoting. Like the other constructors, it returns as soon as
        /// main has been queued. Startup then completes later on another thread and is reported
        /// through ReadyEvent.
        /// </summary>
        public PresenceServer()
        {
            this.ContactDirListener = null;
            this.ContactDirEventReceiver = null;
            this.DirectoryServer = string.Empty;
            this.DirectoryServiceChannel = null;
            this.mainAsyncInvoker = null;
            this.mainAsyncResult = null;
            this.mobileAccessData = null;
            this.PresenceChannel = null;
            this.remotePresencePort = string.Empty;
            // Created in every constructor before Begin, because main can reach SaveDatabase on
            // its own thread right away.
            this.saveLock = new object();
            this.shuttingDown = false;
            this.StandAlone = false;
            this.stateDescriptors = new PresenceStateDescriptor[0];
            try
            {
                string[] a = new string[0];
                Begin(a);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts the server against the given directory host and port. noSvc set to true selects
        /// stand-alone mode, in which Connect creates the directory service locally. Non-empty
        /// values given here take precedence over the registry.
        /// </summary>
        public PresenceServer(string RemotingServer, string RemotingPort, bool noSvc)
        {
            this.ContactDirListener = null;
            this.ContactDirEventReceiver = null;
            this.DirectoryServer = string.Empty;
            this.DirectoryServiceChannel = null;
            this.mainAsyncInvoker = null;
            this.mainAsyncResult = null;
            this.mobileAccessData = null;
            this.PresenceChannel = null;
            this.remotePresencePort = string.Empty;
            this.saveLock = new object();
            this.shuttingDown = false;
            this.StandAlone = false;
            this.stateDescriptors = new PresenceStateDescriptor[0];
            try
            {
                this.DirectoryServer = RemotingServer;
                this.remotePresencePort = RemotingPort;
                this.StandAlone = noSvc;
                string[] a = new string[0];
                Begin(a);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same as the three-argument form, with stand-alone mode off.
        /// </summary>
        public PresenceServer(string RemotingServer, string RemotingPort)
        {
            this.ContactDirListener = null;
            this.ContactDirEventReceiver = null;
            this.DirectoryServer = string.Empty;
            this.DirectoryServiceChannel = null;
            this.mainAsyncInvoker = null;
            this.mainAsyncResult = null;
            this.mobileAccessData = null;
            this.PresenceChannel = null;
            this.remotePresencePort = string.Empty;
            this.saveLock = new object();
            this.shuttingDown = false;
            this.StandAlone = false;
            this.stateDescriptors = new PresenceStateDescriptor[0];
            try
            {
                this.DirectoryServer = RemotingServer;
                this.remotePresencePort = RemotingPort;
                string[] a = new string[0];
                Begin(a);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts the server with explicit arguments, which main only stores. Host and port still
        /// come from the registry.
        /// </summary>
        public PresenceServer(string[] cmdargs)
        {
            this.ContactDirListener = null;
            this.ContactDirEventReceiver = null;
            this.DirectoryServer = string.Empty;
            this.DirectoryServiceChannel = null;
            this.mainAsyncInvoker = null;
            this.mainAsyncResult = null;
            this.mobileAccessData = null;
            this.PresenceChannel = null;
            this.remotePresencePort = string.Empty;
            this.saveLock = new object();
            this.shuttingDown = false;
            this.StandAlone = false;
            this.stateDescriptors = new PresenceStateDescriptor[0];
            try
            {
                Begin(cmdargs);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Queues main through the delegate's BeginInvoke and keeps the result for the EndInvoke in
        /// BeginShutdown. No callback is given, so nothing else observes completion.
        /// </summary>
        private void Begin(string[] cmdargs)
        {
            try
            {
                this.mainAsyncInvoker = new mainDelegate(this.main);
                this.mainAsyncResult = this.mainAsyncInvoker.BeginInvoke(cmdargs, null, null);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Runs the startup sequence in a fixed order; any failing step logs, calls Shutdown and
        /// returns. Directory remoting comes first because it fills DirectoryServer and
        /// remotePresencePort, which Connect needs inside InitializeDatabase. The database must
        /// load before presence remoting, since PresenceGlue is built from Publics.savedDirectory,
        /// and SaveDatabase reads the glue, so it follows. Shutdown only queues BeginShutdown,
        /// which waits for this method through EndInvoke, so returning right after calling it lets
        /// that wait end.
        /// </summary>
        public void main(string[] cmdargs)
        {
            DirectoryInfo appDataDir;
            string sProcessName;
            Process[] Procs;
            string sModuleName;
            try
            {
                // Makes the startup folder the current directory, which AppDirectory below is
                // taken from.
                Directory.SetCurrentDirectory(System.Windows.Forms.Application.StartupPath);
                // The program's own file name; under Mono every managed process is named after
                // the runtime, so the runtime's module name would match every other program.
                System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
                sProcessName = entry != null ? Path.GetFileName(entry.Location) : Process.GetCurrentProcess().MainModule.ModuleName;
                sModuleName = Path.GetFileNameWithoutExtension(sProcessName);
                // The lookup uses the name without its extension, so PresenceServer.exe is
                // searched as PresenceServer. The result includes this process, so more than one
                // match means another copy is running.
                Procs = Process.GetProcessesByName(sModuleName);
                if (Procs.Length > 1)
                {
                    // Leaves without calling Shutdown or raising ReadyEvent, so the running copy's
                    // channels and files are not touched.
                    return;
                }
                this.savecmdargs = cmdargs;
                this.AppDirectory = Directory.GetCurrentDirectory() + @"\";

                // String resources must be initialized before any Constants.Strings lookup,
                // including the failure message below and the default state texts.
                Constants.Strings.Initialize("Strings", AppDomain.CurrentDomain.BaseDirectory);

                Log("Starting up Presence Server...");
                Log("Application Version: " + System.Windows.Forms.Application.ProductVersion);

                appDataDir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                // Root for all data files in this class: PresenceDB.xml, PresenceStates.xml,
                // MobileData.xml and the state icons. It ends with a backslash so file names can
                // be appended directly.
                Publics.dbPath = appDataDir.FullName + @"\LorvoNix\Shared Services\";

                //' ***** initialize remoting for the Directory Service
                if (InitializeDirectoryServiceRemoting() == false)
                {
                    Log(Constants.Strings.GetString("PresenceDirectoryNotFound"));
                    this.Shutdown();
                    return;
                }

                //' ******  initialize the presence database
                if (InitializeDatabase() == false)
                {
                    Log("Failed to initialize the Presence directory, shutting down Presence Server.");
                    this.Shutdown();
                    return;
                }

                //' ****** initialize remoting for the Presence Server
                if (InitializePresenceRemoting() == false)
                {
                    Log("Failed to initialize Presence remoting, shutting down Presence Server.");
                    this.Shutdown();
                    return;
                }

                // Writes the merged contact table back right away, so PresenceDB.xml reflects the
                // contacts that MergeDB removed or added.
                if (SaveDatabase() == false)
                {
                    Log("Failed to save database, shutting down Presence Server.");
                    this.Shutdown();
                    return;
                }

                //' ****** initialize state descriptors
                LoadDescriptors();

                // LoadDescriptors above is called only for its effect on stateDescriptors; its
                // return value is ignored. Handlers are attached only once the glue exists and the
                // descriptors are loaded.
                if (AddHandlers() == false)
                {
                    Log("Failed to add event handlers, shutting down Presence Server.");
                    this.Shutdown();
                    return;
                }

                // Reached only when every step above has succeeded.
                if (ReadyEvent != null)
                {
                    ReadyEvent();
                }
            }
            catch (Exception ex)
            {
                // Any unexpected exception is treated like a failed step: it is logged with a
                // prefix and followed by an asynchronous shutdown.
                this.Log("main: " + ex.Message);
                this.Shutdown();
            }
        }

        /// <summary>
        /// Loaded lazily: the first read calls LoadMobileData, which always leaves a non-null
        /// object, even when the file is missing or unreadable. Setting the property writes
        /// MobileData.xml immediately, and a null value is replaced by a new MobileAccountData
        /// before saving.
        /// </summary>
        public MobileAccountData MobilityInfo
        {
            get
            {
                if (this.mobileAccessData == null)
                {
                    this.LoadMobileData();
                }
                return this.mobileAccessData;
            }
            set
            {
                mobileAccessData = value;
                this.SaveMobileData();
            }
        }

        /// <summary>
        /// Returns the glue shared through Publics; it is null until InitializePresenceRemoting has
        /// run.
        /// </summary>
        public PresenceCommon.PresenceSrvrGlu.IPresenceGlue PresenceDirectory
        {
            get
            {
                return Publics.PresenceDir;
            }
        }

        /// <summary>
        /// The setter ignores null and empty arrays and keeps the current descriptors. Any other
        /// array replaces them and is written to PresenceStates.xml.
        /// </summary>
        public PresenceStateDescriptor[] PresenceStateDescriptors
        {
            get
            {
                return this.stateDescriptors;
            }
            set
            {
                if (value != null && value.Length > 0)
                {
                    this.stateDescriptors = value;
                    this.SaveDescriptors();
                }
            }
        }

        /// <summary>
        /// Reads UseSoap from the Connection section of SvcConfig.ini in the startup folder on
        /// every access. A missing file, a missing key or any read error gives false. The value is
        /// boxed, so callers convert it back with Convert.ToBoolean.
        /// </summary>
        public object UseSoap
        {
            get
            {
                bool useSoap = false;
                try
                {
                    string path = Path.Combine(System.Windows.Forms.Application.StartupPath, "SvcConfig.ini");
                    if (File.Exists(path))
                    {
                        WinUtils.IniFile iniFile = new WinUtils.IniFile(path);
                        useSoap = iniFile.ReadBoolean("Connection", "UseSoap", false);
                    }
                }
                catch (Exception ex)
                {
                }
                return useSoap;
            }
        }

        #region Presence Database

        /// <summary>
        /// Gate for reading PresenceDB.xml in InitializeDatabase. When it returns false, the file
        /// is skipped and PresenceDB failure is logged.
        /// </summary>
        private bool CheckPresenceDB()
        {
            bool success = false;

            try
            {
                success = true;
            }
            catch (Exception ex)
            {
                Log("CheckPresenceDB: " + ex.Message);
            }

            return success;
        }

        private bool Connect()
        {
            bool success = false;
            try
            {
                if (Publics.DirService == null)
                {
                    if (StandAlone)
                    {
                        Publics.DirService = new DirectoryService();
                    }
                    else
                    {
                        Publics.DirService = (DirectoryService)Activator.GetObject(typeof(DirectoryService), "tcp://" + DirectoryServer + ":" + remotePresencePort + "/RPDirectoryURI");
                    }
                    if (Publics.DirService == null)
                    {
                        Log("Connect: Failed to get Directory Service");
                    }
                    else
                    {
                        success = true;
                    }
                }
                else
                {
                    // Already connected, so the existing instance or proxy is kept.
                    success = true;
                }
            }
            catch (Exception ex)
            {
                Log("Connect: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Looks for a per-state icon named after the enum value, such as InMeeting.ico in
        /// Publics.dbPath, the same path SetCustomIcon writes. Returns null when the file is absent
        /// or cannot be loaded.
        /// </summary>
        internal System.Drawing.Icon GetCustomIcon(PresenceStates state)
        {
            string iconPath = Publics.dbPath + state.ToString() + ".ico";
            System.Drawing.Icon icon = null;

            try
            {
                if (File.Exists(iconPath))
                {
                    icon = new System.Drawing.Icon(iconPath);
                }
            }
            catch (Exception ex)
            {
                Log("SetCustomIcon Error: " + ex.Message);
            }

            return icon;
        }

        /// <summary>
        /// Rebuilds Publics.savedDirectory from PresenceDB.xml, keyed by UniqueID, then merges it
        /// with the live directory. A missing or unreadable file does not stop startup: the table
        /// just starts empty or partly filled. The result depends only on MergeDB, so an
        /// unreachable directory service fails startup.
        /// </summary>
        private bool InitializeDatabase()
        {
            bool success = false;
            PresenceContactItem[] contactArray;
            FileStream contactFile;
            XmlTextReader xmlFile;
            int J;
            try
            {
                // Replaced rather than cleared, so any table held from an earlier call is left as
                // it was.
                Publics.savedDirectory = new Hashtable();

                if (Directory.Exists(Publics.dbPath) == false)
                {
                    // Created here so that a first run with no data folder still works;
                    // SaveDatabase later writes into it.
                    Directory.CreateDirectory(Publics.dbPath);
                }

                if (File.Exists((Publics.dbPath + "PresenceDB.xml")))
                {
                    if (CheckPresenceDB())
                    {
                        contactFile = null;
                        try
                        {
                            contactFile = new FileStream((Publics.dbPath + "PresenceDB.xml"), System.IO.FileMode.Open);
                            xmlFile = new XmlTextReader(contactFile);
                            // With no resolver, the reader does not fetch external resources
                            // referenced by the file.
                            xmlFile.XmlResolver = null;
                            XmlSerializer ser = new XmlSerializer(typeof(PresenceContactItem[]));
                            contactArray = (PresenceContactItem[])ser.Deserialize(xmlFile);
                            contactFile.Close();
                            // A one-based counter over a zero-based array: J runs from 1 to Length
                            // and indexes J - 1. A duplicate UniqueID makes Hashtable.Add throw;
                            // the catch below logs it and keeps the entries added before it.
                            for (J = 1; J <= contactArray.Length; J++)
                            {
                                Publics.savedDirectory.Add(contactArray[J - 1].UniqueID, contactArray[J - 1]);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("InitializeDatabase failure: " + ex.Message);
                            if (contactFile != null)
                            {
                                // Closes the stream when deserialization failed before the normal
                                // Close above.
                                contactFile.Close();
                            }
                        }
                    }
                    else
                    {
                        Log("PresenceDB failure");
                    }
                }

                // Runs whether or not the file was read, so the directory alone can fill the
                // table.
                if (MergeDB())
                {
                    success = true;
                }
            }
            catch (Exception ex)
            {
                Log("InitializeDatabase: " + ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Prepares the client side of remoting to the directory service. Host and port given to
        /// the constructor win; otherwise the registry's Host and Port values are used, defaulting
        /// to localhost and 8888. A new TCP channel is registered only if no registered TCP channel
        /// reports port 0 in its URIs. In stand-alone mode, DirectoryService is also published as a
        /// singleton under RPDirectoryURI, with its data folder set to Publics.dbPath.
        /// </summary>
        private bool InitializeDirectoryServiceRemoting()
        {
            bool success = false;
            IClientFormatterSinkProvider clientSinkProvider;
            ChannelDataStore cds;
            RegistryKey key;
            IDictionary props;
            bool DirectoryServerSideUp;
            IChannel[] registered;
            try
            {
                clientSinkProvider = null;
                key = null;

                // CreateSubKey opens the key, or creates it when it is missing.
                key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\TorvoTix\CtiService");

                if (key != null)
                {
                    if (string.IsNullOrEmpty(remotePresencePort))
                    {
                        remotePresencePort = System.Convert.ToString(key.GetValue("Port", "8888"));
                    }
                    if (string.IsNullOrEmpty(DirectoryServer))
                    {
                        DirectoryServer = System.Convert.ToString(key.GetValue("Host", "localhost"));
                    }
                    key.Close();
                }

                // The formatter has to match the one used at the other end, and the same
                // SvcConfig.ini switch drives both channels in this class.
                if (System.Convert.ToBoolean(this.UseSoap))
                {
                    clientSinkProvider = new SoapClientFormatterSinkProvider();
                }
                else
                {
                    clientSinkProvider = new BinaryClientFormatterSinkProvider();
                }

                props = new Hashtable();
                // Port 0 with a fresh GUID name. The unique name keeps ChannelServices from
                // rejecting the registration as a duplicate of another channel's name.
                props["port"] = 0;
                props["name"] = System.Guid.NewGuid().ToString();

                //' ***** register directory service channel if not already registered
                DirectoryServerSideUp = false;
                cds = null;

                registered = ChannelServices.RegisteredChannels;
                foreach (IChannel chan in registered)
                {
                    if (chan is TcpChannel)
                    {
                        Log("PresenceServer.InitializeDirectoryServiceRemoting: tcp channel already registered:");
                        cds = (ChannelDataStore)(((TcpChannel)chan).ChannelData);
                        foreach (string uri in cds.ChannelUris)
                        {
                            Log(uri);
                            Uri URI = new Uri(uri);
                            // A port of 0 is taken as the sign that such a channel is already in
                            // place, so the loop stops and no new channel is registered.
                            if (URI.Port == 0)
                            {
                                DirectoryServerSideUp = true;
                            }
                        }
                        if (DirectoryServerSideUp)
                        {
                            break;
                        }
                    }
                }

                if (DirectoryServerSideUp == false)
                {
                    DirectoryServiceChannel = new TcpChannel(props, clientSinkProvider, null);
                    ChannelServices.RegisterChannel(DirectoryServiceChannel, false);
                    Log("PresenceServer.InitializeDirectoryServiceRemoting: new tcp channel registered:");
                    if (StandAlone)
                    {
                        // Set before the registration, so the singleton, which remoting creates on
                        // first use, reads its data from the presence data folder.
                        DirectoryService.DataFolder = Publics.dbPath;
                        RemotingConfiguration.RegisterWellKnownServiceType(typeof(DirectoryService), "RPDirectoryURI", WellKnownObjectMode.Singleton);
                    }

                    cds = (ChannelDataStore)DirectoryServiceChannel.ChannelData;
                    foreach (string channelUri in cds.ChannelUris)
                    {
                        Log(channelUri);
                    }
                }

                Log("DirectoryServer: " + DirectoryServer);
                success = true;
            }

            catch (Exception ex)
            {
                this.Log("InitializeDirectoryServiceRemoting: " + ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Publishes the presence glue on a listening TCP channel at remotePresencePort, reusing
        /// any registered TCP channel already on that port. A non-numeric port makes
        /// Convert.ToInt32 throw, which is logged, and the method returns false. Must run after
        /// InitializeDatabase, because the glue is created from Publics.savedDirectory.
        /// </summary>
        private bool InitializePresenceRemoting()
        {
            bool success = false;
            IClientFormatterSinkProvider clientSinkProvider;
            ChannelDataStore cds;
            IDictionary props;
            bool ChannelRegistered;
            IServerFormatterSinkProvider serverSinkProvider;
            IChannel[] registered;
            try
            {
                clientSinkProvider = null;
                props = null;
                serverSinkProvider = null;

                //' ***** create channel sink providers
                if (System.Convert.ToBoolean(this.UseSoap))
                {
                    // TypeFilterLevel.Full on the server side lets the formatter accept the full
                    // set of types, such as object references and delegates that clients pass in
                    // for callbacks; the Low default rejects them.
                    clientSinkProvider = new SoapClientFormatterSinkProvider();
                    serverSinkProvider = new SoapServerFormatterSinkProvider();
                    ((SoapServerFormatterSinkProvider)serverSinkProvider).TypeFilterLevel = TypeFilterLevel.Full;
                }
                else
                {
                    clientSinkProvider = new BinaryClientFormatterSinkProvider();
                    serverSinkProvider = new BinaryServerFormatterSinkProvider();
                    ((BinaryServerFormatterSinkProvider)serverSinkProvider).TypeFilterLevel = TypeFilterLevel.Full;
                }

                props = new Hashtable();
                // Unlike the directory channel, this channel listens on the configured port, for
                // example 8888.
                props["port"] = System.Convert.ToInt32(this.remotePresencePort);
                props["name"] = System.Guid.NewGuid().ToString();

                //' ***** register presence channel if not already registered
                ChannelRegistered = false;
                cds = null;

                registered = ChannelServices.RegisteredChannels;
                foreach (IChannel chan in registered)
                {
                    if (chan is TcpChannel)
                    {
                        Log("PresenceServer.InitializePresenceRemoting: tcp channel already registered:");
                        cds = (ChannelDataStore)(((TcpChannel)chan).ChannelData);
                        foreach (string uri in cds.ChannelUris)
                        {
                            Log(uri);
                            Uri URI = new Uri(uri);
                            // A TCP channel already on the same port is reused instead of opening
                            // a second listener on that port.
                            if (URI.Port == System.Convert.ToInt32(this.remotePresencePort))
                            {
                                ChannelRegistered = true;
                            }
                        }
                        if (ChannelRegistered)
                        {
                            break;
                        }
                    }
                }

                if (ChannelRegistered == false)
                {
                    PresenceChannel = new TcpChannel(props, clientSinkProvider, serverSinkProvider);
                    ChannelServices.RegisterChannel(PresenceChannel, false);
                    Log("PresenceServer.InitializePresenceRemoting: new tcp channel registered:");

                    cds = (ChannelDataStore)(PresenceChannel.ChannelData);
                    foreach (string channelUri in cds.ChannelUris)
                    {
                        Log(channelUri);
                    }
                }

                if (RemotingConfiguration.CustomErrorsMode != CustomErrorsModes.Off)
                {
                    // With custom errors off, remote callers receive full exception details
                    // instead of a generic error.
                    RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
                }

                // The instance is published by RemotingServices.Marshal below; registering the type under
                // the same URI as well makes the Marshal fail ("Uri already in use") under Mono.

                Publics.PresenceDir = new PresenceGlue(Publics.savedDirectory, this);

                RemotingServices.Marshal(Publics.PresenceDir, "PresenceGlue.binary");
                success = true;
            }

            catch (Exception ex)
            {
                this.Log("InitializePresenceRemoting: " + ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Builds default descriptors for state values 0 through 13, fourteen entries, with
        /// UserDefined1 to UserDefined4 disabled and every text taken from the localized strings.
        /// If PresenceStates.xml exists, its array replaces the defaults entirely rather than being
        /// merged, so a file with fewer entries yields fewer descriptors. A read error is logged
        /// and the defaults stay.
        /// </summary>
        private bool LoadDescriptors()
        {
            int J;
            int I = 13;

            this.stateDescriptors = new PresenceStateDescriptor[I + 1];
            Log(string.Format("PresenceServer.LoadStateDescriptors with current UI culture = {0}", Constants.Strings.DefaultCulture));
            for (J = 0; J <= I; J++)
            {
                PresenceStateDescriptor descriptor = new PresenceStateDescriptor();
                PresenceStates state;
                // Each index is cast straight to PresenceStates, so entry J describes state value
                // J.
                state = (PresenceStates)J;
                descriptor.State = state;

                switch (state)
                {
                    case PresenceStates.UserDefined1:
                    case PresenceStates.UserDefined2:
                    case PresenceStates.UserDefined3:
                    case PresenceStates.UserDefined4:
                        descriptor.IsEnabled = false;
                        break;
                    default:
                        descriptor.IsEnabled = true;
                        break;
                }
                descriptor.Text = GetDefaultStateText(state);
                this.stateDescriptors[J] = descriptor;
            }

            if (Directory.Exists(Publics.dbPath) == false)
            {
                Directory.CreateDirectory(Publics.dbPath);
            }

            if (File.Exists((Publics.dbPath + "PresenceStates.xml")))
            {
                try
                {
                    //' load from a file
                    FileStream stateFile = new FileStream((Publics.dbPath + "PresenceStates.xml"), System.IO.FileMode.Open);
                    XmlTextReader xmlFile = new XmlTextReader(stateFile);
                    xmlFile.XmlResolver = null;
                    XmlSerializer ser = new XmlSerializer(typeof(PresenceStateDescriptor[]));
                    this.stateDescriptors = (PresenceStateDescriptor[])ser.Deserialize(xmlFile);
                    stateFile.Close();
                }
                catch (Exception ex)
                {
                    Log("LoadDescriptors failure: " + ex.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a state to its localized default text by resource key. States not listed, and any
        /// value outside the enum, fall back to PresenceUnknown. A lookup failure is logged and
        /// yields an empty string.
        /// </summary>
        private string GetDefaultStateText(PresenceStates state)
        {
            string stateText = string.Empty;

            try
            {

                switch (state)
                {
                    case PresenceStates.BusinessTravel:
                        stateText = Constants.Strings.GetString("PresenceBusinessTravel");
                        break;
                    case PresenceStates.GoneForTheDay:
                        stateText = Constants.Strings.GetString("PresenceGoneForTheDay");
                        break;
                    case PresenceStates.InMeeting:
                        stateText = Constants.Strings.GetString("PresenceInMeeting");
                        break;
                    case PresenceStates.InTheOffice:
                        stateText = Constants.Strings.GetString("PresenceInTheOffice");
                        break;
                    case PresenceStates.OnVacation:
                        stateText = Constants.Strings.GetString("PresenceOnVacation");
                        break;
                    case PresenceStates.OutOfOffice:
                        stateText = Constants.Strings.GetString("PresenceOutOfOffice");
                        break;
                    case PresenceStates.OutToLunch:
                        stateText = Constants.Strings.GetString("PresenceOutToLunch");
                        break;
                    case PresenceStates.Sick:
                        stateText = Constants.Strings.GetString("PresenceSick");
                        break;
                    case PresenceStates.UserDefined1:
                        stateText = Constants.Strings.GetString("PresenceUserDefined1");
                        break;
                    case PresenceStates.UserDefined2:
                        stateText = Constants.Strings.GetString("PresenceUserDefined2");
                        break;
                    case PresenceStates.UserDefined3:
                        stateText = Constants.Strings.GetString("PresenceUserDefined3");
                        break;
                    case PresenceStates.UserDefined4:
                        stateText = Constants.Strings.GetString("PresenceUserDefined4");
                        break;
                    case PresenceStates.Unavailable:
                        stateText = Constants.Strings.GetString("PresenceUnavailable");
                        break;
                    default:
                        stateText = Constants.Strings.GetString("PresenceUnknown");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log("GetDefaultStateText: " + ex.Message);
            }

            return stateText;
        }

        /// <summary>
        /// Fills mobileAccessData from MobileData.xml when the file exists. A missing file counts
        /// as success. In every case, including failure, the field ends non-null, so MobilityInfo
        /// never returns null.
        /// </summary>
        private bool LoadMobileData()
        {
            bool success = false;
            try
            {
                string path = Publics.dbPath + "MobileData.xml";

                if (File.Exists(path))
                {
                    FileStream dataFile = new FileStream((Publics.dbPath + "MobileData.xml"), System.IO.FileMode.Open);
                    XmlSerializer ser = new XmlSerializer(typeof(MobileAccountData));
                    this.mobileAccessData = (MobileAccountData)ser.Deserialize(dataFile);
                    dataFile.Close();
                }
                success = true;
            }
            catch (Exception ex)
            {
                Log("LoadMobileData Error: " + ex.Message);
            }

            if (this.mobileAccessData == null)
            {
                this.mobileAccessData = new MobileAccountData();
            }

            return success;
        }

        /// <summary>
        /// Writes to LogUtil and raises LogEvent. Every exception is swallowed, so logging from a
        /// catch block or a handler cannot throw back into the caller.
        /// </summary>
        private void Log(string s)
        {
            try
            {
                LogUtil.Log(s);
                if (LogEvent != null)
                {
                    LogEvent(s);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reconciles Publics.savedDirectory with the live Internal directory fetched through
        /// Connect. Saved entries whose UniqueID is missing from the directory, or marked hidden
        /// there, are dropped. Non-hidden directory entries are then updated in place through
        /// UpdateLegacy or added as new PresenceContactItem objects. Example: saved {A, B} and
        /// directory {A visible, B hidden, C visible} give {A updated, C new}. Returns false when
        /// Connect fails or any call throws.
        /// </summary>
        private bool MergeDB()
        {
            bool success = false;
            ArrayList deletionList = new ArrayList();
            int ii;
            PresenceContactItem newEntry;

            try
            {
                if (Connect())
                {
                    // Kept in Publics because UpdateLegacy and the entry event handlers later use
                    // the directory and its entry list.
                    Publics.ContactDir = Publics.DirService.FetchDirectory("Internal");
                    Publics.ContactLst = Publics.ContactDir.GetEntries();
                    //***Removes any users in the saved Presence database if they don't exist in the current
                    //***domain or if they are hidden.
                    ii = -1;
                    foreach (DictionaryEntry entry in Publics.savedDirectory)
                    {
                        // IndexOf is given the saved item's UniqueID; a negative result means the
                        // directory has no such entry.
                        ii = Publics.ContactLst.IndexOf(((PresenceContactItem)entry.Value).UniqueID);
                        if (ii < 0)
                        {
                            deletionList.Add(entry);
                        }
                        else if (Publics.ContactLst[ii].IsHidden)
                        {
                            deletionList.Add(entry);
                        }
                    }

                    // Removal happens in a second pass because a Hashtable cannot be changed while
                    // it is being enumerated.
                    foreach (DictionaryEntry pEntry in deletionList)
                    {
                        Publics.savedDirectory.Remove(((PresenceContactItem)pEntry.Value).UniqueID);
                    }
                    deletionList.Clear();

                    //***Adds all non-hidden users in the current domain that are not included the 
                    //***saved Presence database list.
                    newEntry = null;
                    foreach (ContactItem contact in Publics.ContactLst)
                    {
                        if (!contact.IsHidden)
                        {
                            // Existing entries keep their presence data; UpdateLegacy is called on
                            // them with the directory contact.
                            if (Publics.savedDirectory.Contains(contact.UniqueID))
                            {
                                ((PresenceContactItem)Publics.savedDirectory[contact.UniqueID]).UpdateLegacy(contact);
                            }
                            else
                            {
                                newEntry = new PresenceContactItem(contact);
                                Publics.savedDirectory.Add(newEntry.UniqueID, newEntry);
                            }
                        }
                    }
                    success = true;
                }
            }
            catch (Exception ex)
            {
                this.Log("MergeDB: " + ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Writes the glue's contact table to PresenceDB.xml, replacing the file. An empty table
        /// writes nothing and still returns true, so the previous file stays. It reads
        /// Publics.PresenceDir, so it is meant to run after InitializePresenceRemoting; if the glue
        /// is null, the exception is caught, logged, and false is returned.
        /// </summary>
        public bool SaveDatabase()
        {
            bool success = false;
            PresenceContactItem[] contactArray;
            FileStream contactFile;
            System.Xml.Serialization.XmlSerializer ser;
            lock (saveLock)
            {
                success = false;
                try
                {
                    if (Publics.PresenceDir.PresenceContactList.Count > 0)
                    {
                        // Sized to Count; the - 1 + 1 cancels out.
                        contactArray = new PresenceContactItem[Publics.PresenceDir.PresenceContactList.Count - 1 + 1];
                        Publics.PresenceDir.PresenceContactList.Values.CopyTo(contactArray, 0);

                        // FileMode.Create overwrites any existing file from the start.
                        contactFile = new FileStream((Publics.dbPath + "PresenceDB.xml"), System.IO.FileMode.Create);
                        ser = new XmlSerializer(typeof(PresenceContactItem[]));
                        ser.Serialize(contactFile, contactArray);
                        contactFile.Close();
                    }
                    success = true;
                }
                catch (Exception ex)
                {
                    Log("SaveDatabase: " + ex.Message);
                }
            }

            return success;
        }

        /// <summary>
        /// Writes the current descriptor array to PresenceStates.xml, overwriting it;
        /// LoadDescriptors reads this file back on the next start.
        /// </summary>
        private bool SaveDescriptors()
        {
            bool success = false;
            try
            {
                FileStream stateFile = new FileStream((Publics.dbPath + "PresenceStates.xml"), System.IO.FileMode.Create);
                XmlSerializer ser = new XmlSerializer(typeof(PresenceStateDescriptor[]));
                ser.Serialize(stateFile, this.stateDescriptors);
                stateFile.Close();
                success = true;
            }

            catch (Exception ex)
            {
                Log("SaveDescriptors: " + ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Writes mobileAccessData to MobileData.xml, first creating an empty object if needed so
        /// the file always holds a document. Logs the Activated flag after a successful write.
        /// </summary>
        private bool SaveMobileData()
        {
            bool success = false;
            try
            {
                if (this.mobileAccessData == null)
                {
                    this.mobileAccessData = new MobileAccountData();
                }

                FileStream dataFile = new FileStream((Publics.dbPath + "MobileData.xml"), System.IO.FileMode.Create);
                XmlSerializer ser = new XmlSerializer(typeof(MobileAccountData));
                ser.Serialize(dataFile, this.mobileAccessData);
                dataFile.Close();
                success = true;
                Log("SaveMobileData mobileAccessData.Activated = " + System.Convert.ToString(this.mobileAccessData.Activated));
            }
            catch (Exception ex)
            {
                Log("SaveMobileData Error: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Stores a custom icon for a state as &lt;State&gt;.ico in Publics.dbPath, the file
        /// GetCustomIcon reads, deleting any existing file first. A failure inside ico.Save is
        /// logged on its own, so the stream is still closed, and the method reports true once the
        /// file has been created and closed.
        /// </summary>
        internal bool SetCustomIcon(PresenceStates state, System.Drawing.Icon ico)
        {
            string iconPath;
            bool success = false;

            iconPath = Publics.dbPath + state.ToString() + ".ico";
            try
            {
                Log("PresenceServer.SetCustomIcon for " + state.ToString());
                if (File.Exists(iconPath))
                {
                    File.Delete(iconPath);
                }
                FileStream icoFile = File.Create(iconPath);
                try
                {
                    ico.Save(icoFile);
                }
                catch (Exception ex)
                {
                    Log("SetCustomIcon Error: " + ex.Message);
                }
                icoFile.Close();
                success = true;
            }
            catch (Exception ex)
            {
                Log("SetCustomIcon Error: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Pushes the item's alternate numbers back to the directory when they differ from the
        /// directory entry with the same UniqueID. The lists differ when their counts differ, or
        /// when an item number has no entry in the directory list with equal Number and Type.
        /// Example: item {101 Mobile, 102 Home} against directory {101 Mobile, 102 Work} counts as
        /// changed, so the directory list is replaced by the item's and sent through
        /// ContactDir.UpdateEntry. Returns false when ContactLst is not loaded or no entry matches.
        /// </summary>
        internal bool UpdateLegacy(PresenceContactItem item)
        {
            bool changed = false;
            int ii;
            bool found;

            if (Publics.ContactLst != null)
            {
                ContactItem legacy = Publics.ContactLst.FindById(item.UniqueID);
                if (legacy != null)
                {
                    if (item.AlternateNumbers.Count != legacy.AlternateNumbers.Count)
                    {
                        changed = true;
                    }
                    else
                    {
                        for (ii = 0; ii <= item.AlternateNumbers.Count - 1; ii++)
                        {
                            found = false;
                            for (int jj = 0; jj <= legacy.AlternateNumbers.Count - 1; jj++)
                            {
                                if (legacy.AlternateNumbers[jj].Number.Equals(item.AlternateNumbers[ii].Number) && legacy.AlternateNumbers[jj].Type.Equals(item.AlternateNumbers[ii].Type))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (found == false)
                            {
                                changed = true;
                                break;
                            }
                        }
                    }
                }
                // changed can only be true when legacy was found, so legacy is non-null here.
                if (changed)
                {
                    legacy.AlternateNumbers.Clear();
                    for (ii = 0; ii <= item.AlternateNumbers.Count - 1; ii++)
                    {
                        legacy.AlternateNumbers.Add(item.AlternateNumbers[ii]);
                    }
                    Publics.ContactDir.UpdateEntry(legacy);
                }
            }

            return changed;
        }

        /// <summary>
        /// Returns true when the item and the directory contact agree on the name, number,
        /// assistant and supervisor fields and hold the same alternate numbers by Number and Type.
        /// string.Compare treats two null strings as equal, so values missing on both sides match.
        /// The flag starts as differs = true and is cleared only when the plain fields all match,
        /// so any mismatch among them returns false without checking the numbers.
        /// </summary>
        internal bool LegacyEquals(PresenceContactItem item, ContactItem contact)
        {
            bool differs = true;
            int ii;
            bool found;

            if ((item.Name.Equals(contact.Name.ToString())) && string.Compare(item.AssistantName, contact.AssistantName) == 0 && string.Compare(item.AssistantNumber, contact.AssistantNumber) == 0 && string.Compare(item.SupervisorName, contact.SupervisorName) == 0 && string.Compare(item.SupervisorNumber, contact.SupervisorNumber) == 0 && string.Compare(item.Number, contact.Number) == 0 && (item.AlternateNumbers.Count == contact.AlternateNumbers.Count))
            {
                differs = false;
                for (ii = 0; ii <= item.AlternateNumbers.Count - 1; ii++)
                {
                    found = false;
                    for (long jj = 0; jj <= contact.AlternateNumbers.Count - 1; jj++)
                    {
                        if (contact.AlternateNumbers[(int)jj].Number.Equals(item.AlternateNumbers[ii].Number) && contact.AlternateNumbers[(int)jj].Type.Equals(item.AlternateNumbers[ii].Type))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                    {
                        differs = true;
                        break;
                    }
                }
            }

            return !differs;
        }

        #endregion Presence Database

        /// <summary>
        /// Performs the shutdown once, guarded by shuttingDown. Clients are told to close while the
        /// glue is still alive. RemoveHandlers runs next, then unsaved contacts are written, the
        /// glue is shut down and both channels are unregistered. Finally the method waits for main
        /// with EndInvoke and raises ShutdownEvent. Because it waits on main, it has to run on
        /// another thread when main triggers it, which Shutdown arranges.
        /// </summary>
        public void BeginShutdown()
        {
            try
            {
                if (this.shuttingDown == false)
                {
                    this.shuttingDown = true;
                    this.ShutdownUIwithMessage("Presence Server is shutting down");
                    RemoveHandlers();
                    if (Publics.PresenceDir != null)
                    {
                        if (Publics.PresenceDir.Dirty)
                        {
                            // Saved before the glue's Shutdown, while its contact table is still
                            // available.
                            SaveDatabase();
                        }
                        Publics.PresenceDir.Shutdown();
                    }

                    try
                    {
                        // Each channel is unregistered in its own try, so a null or already
                        // removed channel does not stop the other one or the rest of the shutdown.
                        ChannelServices.UnregisterChannel(this.PresenceChannel);
                    }
                    catch {}

                    try
                    {
                        ChannelServices.UnregisterChannel(this.DirectoryServiceChannel);
                    }
                    catch {}

                    // Blocks until main has returned. When main itself asked for shutdown, it
                    // returns right after queueing it, so this wait ends.
                    this.mainAsyncInvoker.EndInvoke(this.mainAsyncResult);                    
                    if (this.ShutdownEvent != null)
                    {
                        this.ShutdownEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("BeginShutdown: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues BeginShutdown on a thread-pool thread and returns at once, so the shutdown work
        /// is not done yet when this returns.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                shutdownAsyncInvoker = new shutdownDelegate(this.BeginShutdown);
                shutdownAsyncResult = shutdownAsyncInvoker.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                this.Log("Shutdown: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows a message box with an empty caption on the connected presence clients.
        /// </summary>
        public void RemoteMsgBox(string text)
        {
            try
            {
                this.RemoteMsgBox(text, string.Empty);
            }
            catch (Exception ex)
            {
                this.Log("RemoteMsgBox: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends a MESSAGE_BOX client event through the glue, with the text first and the caption
        /// second. Exceptions are logged, including the one raised when the glue is not published
        /// yet.
        /// </summary>
        public void RemoteMsgBox(string text, string caption)
        {
            try
            {
                StringCollection arg = new StringCollection();
                arg.Add(text);
                arg.Add(caption);
                Publics.PresenceDir.SendPresenceClientEvent(PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.MESSAGE_BOX, arg);
            }
            catch (Exception ex)
            {
                this.Log("RemoteMsgBox: " + ex.Message);
            }
        }

        /// <summary>
        /// Shorthand with an empty caption, used by BeginShutdown.
        /// </summary>
        private void ShutdownUIwithMessage(string text)
        {
            try
            {
                this.ShutdownUIwithMessage(text, string.Empty);
            }
            catch (Exception ex)
            {
                this.Log("ShutdownUIwithMessage: " + ex.Message);
            }
        }

        private void ShutdownUIwithMessage(string text, string caption)
        {
            try
            {
                // The glue is null when startup failed before InitializePresenceRemoting, and then
                // there are no clients to notify.
                if (Publics.PresenceDir != null)
                {
                    StringCollection arg = new StringCollection();
                    arg.Add(text);
                    arg.Add(caption);
                    Publics.PresenceDir.SendPresenceClientEvent(PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.SHUTDOWN_WITH_MESSAGE, arg);
                }
            }
            catch (Exception ex)
            {
                this.Log("ShutdownUIwithMessage: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps Publics.ContactLst in step with an added directory entry: it replaces the matching
        /// entry if one exists and appends otherwise. The contact then goes to the glue unless it
        /// is hidden.
        /// </summary>
        private void EntryAddedEventHandler(ContactItem entry)
        {
            try
            {
                if (Publics.ContactLst != null)
                {
                    object index = Publics.ContactLst.IndexOf(entry);
                    // The IndexOf result is held as an object and compared through the Visual
                    // Basic runtime helpers; an index of 0 or more means the entry is already in
                    // the list.
                    if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectGreaterEqual(index, 0, false))
                    {
                        Publics.ContactLst[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(index)] = entry;
                    }
                    else
                    {
                        Publics.ContactLst.Add(entry);
                    }
                }

                if (entry.IsHidden == false)
                {
                    Publics.PresenceDir.AddContact(entry);
                }
            }
            catch (Exception ex)
            {
                this.Log("EntryAddedEventHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Updates or appends the entry in Publics.ContactLst, as the added handler does. A contact
        /// that has become hidden is removed from the glue; a visible one is updated there.
        /// </summary>
        private void EntryChangedEventHandler(ContactItem entry)
        {
            try
            {
                if (Publics.ContactLst != null)
                {
                    object index = Publics.ContactLst.IndexOf(entry);
                    if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectGreaterEqual(index, 0, false))
                    {
                        Publics.ContactLst[Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(index)] = entry;
                    }
                    else
                    {
                        Publics.ContactLst.Add(entry);
                    }
                }

                if (entry.IsHidden)
                {
                    Publics.PresenceDir.RemoveContact(entry.UniqueID);
                }
                else
                {
                    Publics.PresenceDir.UpdateContact(entry);
                }
            }
            catch (Exception ex)
            {
                this.Log("EntryChangedEventHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Drops the entry from Publics.ContactLst when that list exists, and always removes the
        /// contact from the glue by UniqueID.
        /// </summary>
        private void EntryRemovedEventHandler(ContactItem entry)
        {
            try
            {
                if (Publics.ContactLst != null)
                {
                    Publics.ContactLst.Remove(entry);
                }

                Publics.PresenceDir.RemoveContact(entry.UniqueID);
            }
            catch (Exception ex)
            {
                this.Log("EntryRemovedEventHandler: " + ex.Message);
            }
        }

        /// <summary>
        /// Only LOG client events are acted on, by logging arg as text; all other client events are
        /// ignored here.
        /// </summary>
        public void PresenceClientEventHandler(PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS evt, object arg)
        {
            try
            {
                switch (evt)
                {
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_CLIENT_EVENTS.LOG:
                        Log(Convert.ToString(arg));
                        break;
                }
            }
            catch (Exception ex)
            {
                Log("PresenceClientEventHandler: " + ex.Message);
            }

        }

        /// <summary>
        /// Turns glue notifications into this class's events. For UPDATE_CONTACT and
        /// UPDATE_GREETING, arg must be a PresenceContactItem; any other type makes the cast throw,
        /// and the exception is logged. The other events carry an ID or text, converted with
        /// Convert.ToString.
        /// </summary>
        public void PresenceServerEventHandler(PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS evt, object arg)
        {
            ForwardEventArgs e;
            PresenceContactItem myItem;
            VmGreetingArgs ga;
            PresenceContactItem item;
            try
            {
                switch (evt)
                {
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.LOG:
                        Log(Convert.ToString(arg));
                        break;
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.PRESENCE_KEEP_ALIVE:
                        if (PresenceKeepAliveEvent != null)
                        {
                            PresenceKeepAliveEvent(Convert.ToString(arg));
                        }
                        break;
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.SAVE_DATABASE:
                        // Saves only when the glue reports unsaved changes, so repeated save
                        // requests with nothing changed do not rewrite the file.
                        if (Publics.PresenceDir != null && Publics.PresenceDir.Dirty)
                        {
                            this.SaveDatabase();
                        }
                        break;
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.UPDATE_CONTACT:
                        myItem = (PresenceContactItem)arg;
                        // Extension is the contact's Number, and the previous mode comes from
                        // GetPreviousForwardMode.
                        e = new ForwardEventArgs(myItem.Number, myItem.CurrentForwardMode, myItem.CurrentForwardDestination, myItem.GetPreviousForwardMode());
                        if (ForwardEvent != null)
                        {
                            ForwardEvent(e);
                        }
                        break;
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.UPDATE_GREETING:
                        item = (PresenceContactItem)arg;
                        ga = new VmGreetingArgs();
                        // GreetingNumber is the contact's CurrentVmGreeting and ID is its
                        // UniqueID.
                        ga.Extension = item.Number;
                        ga.GreetingNumber = item.CurrentVmGreeting;
                        ga.ID = item.UniqueID;
                        if (GreetingEvent != null)
                        {
                            GreetingEvent(ga);
                        }
                        break;
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.VM_CONNECTED:
                        if (VmConnectedEvent != null)
                        {
                            VmConnectedEvent(Convert.ToString(arg));
                        }
                        break;
                    case PresenceCommon.PresenceSrvrGlu.PRESENCE_SERVER_EVENTS.VM_CONNECTION_ENDED:
                        if (VmConnectionEndedEvent != null)
                        {
                            VmConnectionEndedEvent(Convert.ToString(arg));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log("PresenceServerEventHandler: " + ex.Message);
            }
        }
    }
}
