/*
 * Connects to a remote profiles server over .NET Remoting TCP, keeps a local table of company
 * profiles keyed by ID, and forwards add, remove and update requests to the server. Every
 * constructor hands the startup work to main on a thread-pool thread, so the object returns before
 * any connection exists. Callers should wait for ReadyEvent or poll Ready before using the cache.
 * Server pushes come in through ProfilesClientEventHandler, which updates the shared _profiles
 * table before raising the matching public event. Shutdown runs BeginShutdown on another pool
 * thread, and BeginShutdown waits for main to finish before closing the logger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using AppLogger;
using ProfilesCommon.ProfilesSrvrGlu;
using ProfilesCommon;
using PresenceCommon;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace ProfilesManager
{
    [Serializable]
    public partial class ProfilesClient
    {
        internal const string APPLICATION_NAME = "ProfilesClient";

        /// <summary>
        /// Set by main to the current directory plus a trailing backslash; the directory has
        /// already been switched to the application startup path at that point.
        /// </summary>
        private string AppDirectory = null;
        private GluEventWrapper eventWrapper = null;
        /// <summary>
        /// mainAsyncInvoker and mainAsyncResult belong together: BeginShutdown passes the result to
        /// EndInvoke to wait for main, so both must be set by Begin before shutdown can complete.
        /// </summary>
        private mainDelegate mainAsyncInvoker = null;
        private IAsyncResult mainAsyncResult = null;
        private Logger myLogger = null;
        private TcpChannel ProfilesChannel = null;
        /// <summary>
        /// Local profile cache keyed by profile ID with CompanyProfile values. It is filled from
        /// the server's ProfilesList in main and changed only by ProfilesClientEventHandler; it
        /// stays null until a connection succeeds.
        /// </summary>
        private Hashtable _profiles = null;
        private IProfilesGlue ProfilesDir = null;
        /// <summary>
        /// Server host and port start empty; InitializeRemoting fills in whichever is still empty
        /// from the registry or the defaults.
        /// </summary>
        private string ProfilesServer = string.Empty;
        /// <summary>
        /// Becomes true only after main has connected, loaded the cache and AddHandlers has
        /// succeeded.
        /// </summary>
        private bool _ready = false;
        private string remoteProfilesPort = string.Empty;
        private Array savecmdargs;
        private shutdownDelegate shutdownAsyncInvoker = null;
        private IAsyncResult shutdownAsyncResult = null;
        /// <summary>
        /// Guard that makes BeginShutdown run its teardown at most once per instance.
        /// </summary>
        private bool shuttingDown = false;

        private delegate void VoidDelegate();
        public delegate void LogEventEventHandler(string s);
        public delegate void ProfileAddedEventEventHandler(string ID);
        public delegate void ProfileRemovedEventEventHandler(string ID);
        public delegate void ProfileUpdatedEventEventHandler(CompanyProfile item);
        public delegate void ReadyEventEventHandler();
        public delegate void ShutdownEventEventHandler();

        public event ProfileAddedEventEventHandler ProfileAddedEvent;
        public event ProfileRemovedEventEventHandler ProfileRemovedEvent;
        public event ProfileUpdatedEventEventHandler ProfileUpdatedEvent;
        public event LogEventEventHandler LogEvent;
        public event ReadyEventEventHandler ReadyEvent;
        public event ShutdownEventEventHandler ShutdownEvent;

        private delegate void mainDelegate(string[] a);
        private delegate void shutdownDelegate();

        public string LogPath
        {
            // Reports the file path of the current logger, or an empty string once BeginShutdown
            // has closed and cleared it.
            get
            {
                if (myLogger != null)
                {
                    return myLogger.logFile;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public AppLogger.Logger Logger
        {
            get
            {
                return myLogger;
            }
            // Closes any logger already held before taking the new one, so the client owns and
            // closes whatever logger is assigned here.
            set
            {
                if (myLogger != null)
                {
                    myLogger.Close();
                }
                myLogger = value;
            }
        }

        public Hashtable Profiles
        {
            // Returns the live cache table itself, not a copy, so callers see later event-driven
            // changes, and it is null until main has connected.
            get
            {
                if (_profiles != null)
                { return _profiles; }
                else
                { return null; }
            }
        }

        public bool Ready
        {
            get { return _ready; }
        }

        /// <summary>
        /// The constructors only choose the server address, port and logger; each swallows every
        /// exception, so a failed start shows only in the log and by Ready staying false.
        /// </summary>
        public ProfilesClient()
            : base()
        {
            try
            {
                this.Begin(new string[0]);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Values passed here take priority because InitializeRemoting only replaces a host or port
        /// that is still empty.
        /// </summary>
        public ProfilesClient(string ServerAddress, string ServerPort)
            : base()
        {
            try
            {
                ProfilesServer = ServerAddress;
                remoteProfilesPort = ServerPort;
                this.Begin(new string[0]);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        public ProfilesClient(string ServerAddress, string ServerPort, Logger logger)
            : base()
        {
            try
            {
                ProfilesServer = ServerAddress;
                remoteProfilesPort = ServerPort;
                // A supplied logger keeps Begin and main from creating the default one, and
                // BeginShutdown will close it.
                myLogger = logger;
                this.Begin(new string[0]);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        public ProfilesClient(string[] cmdargs)
            : base()
        {
            try
            {
                this.Begin(cmdargs);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Creates the default logger under the user's local application data folder when none was
        /// given, then runs main asynchronously through the delegate's BeginInvoke. BeginInvoke on
        /// delegates is a .NET Framework feature.
        /// </summary>
        private void Begin(string[] cmdargs)
        {
            try
            {
                if (myLogger == null)
                {
                    myLogger = new Logger("ProfilesClient", Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\ProfilesClient");
                }
                // The invoker and its IAsyncResult are stored because BeginShutdown later calls
                // EndInvoke on them to wait for main.
                mainAsyncInvoker = new mainDelegate(main);

                mainAsyncResult = mainAsyncInvoker.BeginInvoke(cmdargs, null, null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Startup sequence, run on a pool thread: single-instance check, logger, channel
        /// registration, server proxy, reachability probe, cache load, then handler hookup. Any
        /// failed step logs and calls Shutdown, and it returns without raising ReadyEvent.
        /// </summary>
        public void main(string[] cmdargs)
        {
            string fileName;
            Process[] processesByName;
            string name;
            try
            {
                // Pins the working directory to the executable's folder so that AppDirectory below
                // reflects that folder rather than the launch directory.
                Directory.SetCurrentDirectory(Application.StartupPath);
                fileName = Process.GetCurrentProcess().MainModule.ModuleName;
                name = Path.GetFileNameWithoutExtension(fileName);
                processesByName = Process.GetProcessesByName(name);
                // GetProcessesByName includes the current process, so a count above one means
                // another process with the same module name is running. In that case main returns
                // silently, leaving Ready false and never calling Shutdown.
                if (processesByName.Length > 1)
                {
                    return;
                }
                if (myLogger == null)
                {
                    myLogger = new Logger("ProfilesClient", Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\ProfilesClient");
                }
                this.savecmdargs = cmdargs;
                this.AppDirectory = Directory.GetCurrentDirectory() + @"\";
                Log("Starting up Profiles Client...");
                Log("Application Version: " + Application.ProductVersion);
                if (!InitializeRemoting())
                {
                    Log("Failed to initialize Profiles remoting, shutting down Profiles Client.");
                    Shutdown();
                    return;
                }
                Log("Contact Profiles Server at " + ProfilesServer + ":" + remoteProfilesPort);
                this.ProfilesDir = (IProfilesGlue)Activator.GetObject(typeof(IProfilesGlue), "tcp://" + ProfilesServer + ":" + remoteProfilesPort + "/ProfilesGlue.binary");
                try
                {
                    // no_op forces a real round trip, so an unreachable server is detected here
                    // rather than on the first profile call.
                    ProfilesDir.no_op();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Log("Unable to contact the Profiles Server: " + ex.Message);
                    Log(ex.ToString());
                    ProfilesDir = null;
                    Shutdown();
                    ProjectData.ClearProjectError();
                    return;
                }
                // The initial cache is whatever table the server's ProfilesList property returns;
                // later changes arrive only through ProfilesClientEventHandler.
                _profiles = ProfilesDir.ProfilesList;
                if (AddHandlers())
                {
                    // ReadyEvent is raised before _ready is set, so a handler that reads Ready
                    // during the event still sees false.
                    if (ReadyEvent != null)
                    {
                        ReadyEvent();
                    }
                    _ready = true;
                }
                else
                {
                    Log("Failed to add event handlers, shutting down Profiles Client.");
                    Shutdown();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Log("main: " + ex.Message);
                Shutdown();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Sends the profile to the server and returns the server's answer. The local cache is not
        /// touched here; it changes when the server raises ADD_PROFILE. A null profile or missing
        /// proxy is logged and reported as false.
        /// </summary>
        public bool AddProfile(CompanyProfile p)
        {
            bool added = false;
            try
            {
                Log("ProfilesClient.AddProfile " + p.CompanyName);
                added = ProfilesDir.AddProfile(p);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("AddProfile: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return added;
        }

        /// <summary>
        /// Linear, case-insensitive scan of the cache for the first profile whose CompanyName
        /// matches. Hashtable order is unspecified, so with duplicate names any of them may be
        /// returned. A null cache or any cast failure is logged and yields null.
        /// </summary>
        public CompanyProfile FindProfileByCompanyName(string name)
        {
            IDictionaryEnumerator enumerator = default(IDictionaryEnumerator);
            CompanyProfile profile = null;
            try
            {
                enumerator = this._profiles.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DictionaryEntry d = (DictionaryEntry)enumerator.Current;
                    if (string.Compare(((CompanyProfile)d.Value).CompanyName, name, true) == 0)
                    {
                        return ((CompanyProfile)d.Value);
                    }
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("FindProfileByCompanyName: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return profile;
        }

        /// <summary>
        /// Returns the first cached profile with an inbound number whose digits equal the digits of
        /// the given number. For example, "(555) 123-4567" and "555.123.4567" both reduce to
        /// "5551234567" and match. An exception from any entry ends the search, is logged, and
        /// gives null.
        /// </summary>
        public CompanyProfile FindProfileByInboundPhoneNumber(string number)
        {
            IDictionaryEnumerator enumerator = default(IDictionaryEnumerator);
            IEnumerator enumerator2 = null;
            CompanyProfile profile = null;
            bool found = false;
            try
            {
                found = false;
                enumerator = this._profiles.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    DictionaryEntry d;
                    object current = enumerator.Current;
                    // A null entry becomes an empty DictionaryEntry, whose null Value makes the
                    // cast and member access below throw, and that ends the whole search in the
                    // outer catch.
                    if (current == null) d = new DictionaryEntry();
                    else d = (DictionaryEntry)current;
                    try
                    {
                        enumerator2 = ((CompanyProfile)d.Value).InboundPhoneNumbers.GetEnumerator();
                        while (enumerator2.MoveNext())
                        {
                            NameAndNumber t = (NameAndNumber)enumerator2.Current;
                            // Binary comparison of the two digit strings; both sides are reduced
                            // to digits on every comparison.
                            if (Operators.CompareString(this.GetDigits(number), this.GetDigits(t.Number), false) == 0)
                            {
                                profile = ((CompanyProfile)d.Value);
                                found = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // The inner enumerator is disposed when possible before moving on, since
                        // the loop may leave it early with break.
                        if (enumerator2 is IDisposable)
                        {
                            (enumerator2 as IDisposable).Dispose();
                        }
                    }
                    // The inner break only leaves the number loop, so this flag stops the outer
                    // profile loop on the first match.
                    if (found)
                    {
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("FindProfileByInboundPhoneNumber: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return profile;
        }

        /// <summary>
        /// Removes every non-digit character with the \D pattern, so "+1 (800) 555-0100" gives
        /// "18005550100". Null input makes Regex.Replace throw; the exception is logged and an
        /// empty string is returned.
        /// </summary>
        private string GetDigits(string input)
        {
            string str = string.Empty;
            try
            {
                str = Regex.Replace(input, @"\D", string.Empty);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("GetDigits: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return str;
        }

        private bool InitializeRemoting()
        {
            bool registered = false;
            try
            {
                List<TcpChannel>.Enumerator enumerator = default(List<TcpChannel>.Enumerator);
                IClientFormatterSinkProvider provider = null;
                RegistryKey key = null;
                IDictionary dictionary = null;
                int port = 0;
                // The registry key is opened read-only. Its Port and Host values, defaulting to
                // "9999" and "localhost", are used only for fields the constructor left empty.
                key = Registry.LocalMachine.OpenSubKey(@"Software\TorvoTix\CtiService", false);
                if (key != null)
                {
                    if (Operators.CompareString(this.remoteProfilesPort, string.Empty, false) == 0)
                    {
                        this.remoteProfilesPort = Conversions.ToString(key.GetValue("Port", "9999"));
                    }
                    if (Operators.CompareString(this.ProfilesServer, string.Empty, false) == 0)
                    {
                        this.ProfilesServer = Conversions.ToString(key.GetValue("Host", "localhost"));
                    }
                    key.Close();
                }
                else
                {
                    if (Operators.CompareString(this.remoteProfilesPort, string.Empty, false) == 0)
                    {
                        this.remoteProfilesPort = "9999";
                    }
                    if (Operators.CompareString(this.ProfilesServer, string.Empty, false) == 0)
                    {
                        this.ProfilesServer = "localhost";
                    }
                }
                Uri uri = null;
                IChannel channel = null;
                ChannelDataStore channelData = null;
                // Only the first registered TcpChannel can contribute a port and join the list;
                // firstTcpChannel is cleared after it, whether or not any of its URIs were local.
                bool firstTcpChannel = true;
                List<TcpChannel> list = new List<TcpChannel>();
                foreach (IChannel channel2 in ChannelServices.RegisteredChannels)
                {
                    if (channel2 is TcpChannel)
                    {
                        Log("ProfilesClient.InitializeRemoting: tcp channel already registered:");
                        if (((TcpChannel)channel2).ChannelData != null)
                        {
                            channelData = (ChannelDataStore)((TcpChannel)channel2).ChannelData;
                            foreach (string str in channelData.ChannelUris)
                            {
                                Log(str);
                                uri = new Uri(str);
                                if (Operators.CompareString(uri.Host, "127.0.0.1", false) == 0)
                                {
                                    if(firstTcpChannel) {
                                        port = uri.Port;
                                        list.Add((TcpChannel)channel2);
                                    }
                                }
                            }
                        }
                        firstTcpChannel = false;
                    }
                }
                try
                {
                    enumerator = list.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        channel = enumerator.Current;
                        // The collected channels are unregistered before the new channel is
                        // created, and they are registered again after the retry loop.
                        ChannelServices.UnregisterChannel(channel);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                int attempt = 1;
                // A do-while with ++attempt <= 25 makes at most 25 tries. A continue from the
                // inner catch still runs the finally block, so the 5-second wait happens, then
                // jumps to the condition. The worst case is about 125 seconds of waiting.
                do
                {
                    try
                    {
                        try
                        {
                            provider = new BinaryClientFormatterSinkProvider();
                            dictionary = new Hashtable();
                            dictionary["port"] = port;
                            // Each attempt uses a fresh GUID as the channel name, because
                            // ChannelServices rejects a second channel registered under a name
                            // already in use.
                            dictionary["name"] = Guid.NewGuid().ToString();
                            // A null server sink provider is passed, so only the binary client
                            // formatter is configured explicitly for this channel.
                            this.ProfilesChannel = new TcpChannel(dictionary, provider, (IServerChannelSinkProvider)null);
                        }
                        catch (Exception exception)
                        {
                            ProjectData.SetProjectError(exception);
                            Log("New TcpChannel failed: " + exception.Message);
                            ProjectData.ClearProjectError();
                            continue;
                        }
                        ChannelServices.RegisterChannel(this.ProfilesChannel, false);
                        registered = true;
                        Log("register attempts = " + attempt.ToString());
                        Log("ProfilesClient.InitializeRemoting: new tcp channel registered:");
                        if (this.ProfilesChannel.ChannelData != null)
                        {
                            foreach (string channelUri in ((ChannelDataStore)this.ProfilesChannel.ChannelData).ChannelUris)
                            {
                                Log(channelUri);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Log(ex.Message);
                        ProjectData.ClearProjectError();
                    }
                    finally
                    {
                        // The wait comes before the next attempt and only after a failure; a
                        // successful registration breaks out with no delay.
                        if (!registered)
                        {
                            Thread.Sleep(0x1388);
                        }
                    }
                    if (registered)
                    {
                        break;
                    }
                }
                while (++attempt <= 0x19);
                // Puts back the channels removed earlier. Failures here are only logged and do not
                // change the returned result.
                try
                {
                    try
                    {
                        enumerator = list.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            channel = enumerator.Current;
                            ChannelServices.RegisterChannel(channel, false);
                        }
                    }
                    finally
                    {
                        enumerator.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Log("while trying to re-register: " + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Log("InitializeRemoting: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return registered;
        }

        /// <summary>
        /// Writes to the logger when one exists and also raises LogEvent. Every exception is
        /// swallowed, so Log never throws into its callers; after BeginShutdown clears the logger,
        /// messages reach only LogEvent subscribers.
        /// </summary>
        internal void Log(string s)
        {
            try
            {
                if (this.myLogger != null)
                {
                    this.myLogger.Log(s);
                }
                if (this.LogEvent != null)
                {
                    this.LogEvent(s);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Asks the server to remove a profile by ID and returns its answer, or false if the call
        /// throws. The cache changes only when the REMOVE_PROFILE event arrives.
        /// </summary>
        public bool RemoveProfile(string ID)
        {
            bool removed = false;
            try
            {
                removed = ProfilesDir.RemoveProfile(ID);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("RemoveProfile: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return removed;
        }

        /// <summary>
        /// Same as the ID overload but passes the whole profile to the server; a null profile is
        /// logged and gives false.
        /// </summary>
        public bool RemoveProfile(CompanyProfile p)
        {
            bool removed = false;
            try
            {
                Log("ProfilesClient.RemoveProfile " + p.CompanyName);
                removed = ProfilesDir.RemoveProfile(p);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("RemoveProfile: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return removed;
        }

        /// <summary>
        /// Forwards the changed profile to the server. The cached copy is replaced only when the
        /// server raises UPDATE_PROFILE.
        /// </summary>
        public bool UpdateProfile(CompanyProfile p)
        {
            bool updated = false;
            try
            {
                Log("ProfilesClient.UpdateProfile " + p.CompanyName);
                updated = ProfilesDir.UpdateProfile(p);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("UpdateProfile: " + exception.Message);
                ProjectData.ClearProjectError();
            }
            return updated;
        }

        /// <summary>
        /// Teardown in this order: detach handlers, unregister the client channel, wait for main
        /// through EndInvoke, raise ShutdownEvent, then close and drop the logger. Any exception
        /// stops the remaining steps and is logged.
        /// </summary>
        public void BeginShutdown()
        {
            try
            {
                if (this.shuttingDown)
                {
                    return;
                }
                this.shuttingDown = true;
                this.RemoveHandlers();
                try
                {
                    // Unregistration errors are ignored so that teardown continues, for example
                    // when the channel was never registered.
                    ChannelServices.UnregisterChannel(this.ProfilesChannel);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                // Blocks until main has returned. When main itself triggers shutdown, this works
                // only because Shutdown runs this method on another thread, which lets main return
                // first.
                this.mainAsyncInvoker.EndInvoke(this.mainAsyncResult);
                if (this.ShutdownEvent != null)
                {
                    this.ShutdownEvent();
                }
                this.myLogger.Close();
                this.myLogger = null;
                return;
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("BeginShutdown: " + exception.Message);
                ProjectData.ClearProjectError();
                return;
            }
        }

        /// <summary>
        /// Runs BeginShutdown on a pool thread and returns at once. This lets main call it and then
        /// return, since BeginShutdown waits for main to end.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                this.shutdownAsyncInvoker = new shutdownDelegate(BeginShutdown);
                this.shutdownAsyncResult = this.shutdownAsyncInvoker.BeginInvoke(null, null);
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("Shutdown: " + exception.Message);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Applies a server event to the local cache first and then raises the matching public
        /// event, so subscribers see the updated cache. For ADD and REMOVE the argument is the
        /// profile ID string; for UPDATE it is the CompanyProfile itself.
        /// </summary>
        public void ProfilesClientEventHandler(PROFILES_CLIENT_EVENTS evt, object arg)
        {
            try
            {
                switch (evt)
                {
                    case PROFILES_CLIENT_EVENTS.ADD_PROFILE:
                        // An ID already in the cache is not replaced, but the added event is still
                        // raised, so a repeated ADD produces a second notification.
                        if (!this._profiles.Contains(Conversions.ToString(arg)))
                        {
                            // The new value is read from the server's ProfilesList using the ID as
                            // key; the event argument carries only that ID.
                            this._profiles.Add(Conversions.ToString(arg), RuntimeHelpers.GetObjectValue(this.ProfilesDir.ProfilesList[Conversions.ToString(arg)]));
                        }
                        Log("ProfilesClientEvent:  Raise added event");
                        if (this.ProfileAddedEvent != null)
                        {
                            this.ProfileAddedEvent(Conversions.ToString(arg));
                        }
                        break;

                    case PROFILES_CLIENT_EVENTS.LOG:
                        this.Log(Conversions.ToString(arg));
                        break;

                    case PROFILES_CLIENT_EVENTS.REMOVE_PROFILE:
                        // Removing an unknown ID skips the cache change but still raises the
                        // removed event.
                        if (this._profiles.Contains(Conversions.ToString(arg)))
                        {
                            this._profiles.Remove(Conversions.ToString(arg));
                        }
                        Log("ProfilesClientEvent:  Raise remove event");
                        if (this.ProfileRemovedEvent != null)
                        {
                            this.ProfileRemovedEvent(Conversions.ToString(arg));
                        }
                        break;

                    case PROFILES_CLIENT_EVENTS.UPDATE_PROFILE:
                        if (this._profiles.Contains(((CompanyProfile)arg).UniqueID))
                        {
                            // An existing entry is replaced with a clone of the argument, while a
                            // new entry stores the argument object itself, as on the next branch.
                            this._profiles[((CompanyProfile)arg).UniqueID] = (CompanyProfile)((CompanyProfile)arg).Clone();
                        }
                        else
                        {
                            this._profiles.Add(((CompanyProfile)arg).UniqueID, (CompanyProfile)arg);
                        }
                        Log("ProfilesClientEvent:  Raise updated event");
                        if (this.ProfileUpdatedEvent != null)
                        {
                            this.ProfileUpdatedEvent((CompanyProfile)arg);
                        }
                        break;

                    // RESTART is accepted and ignored, and any other event value does nothing.
                    case PROFILES_CLIENT_EVENTS.RESTART:
                        break;
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                this.Log("ProfilesClientEventHandler: " + exception.Message);
                ProjectData.ClearProjectError();
            }
        }
    }
}
