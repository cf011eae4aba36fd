using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;

using TorvoTix.UdpEvent;
#if COMPACTFRAMEWORK
using Constants;
#endif

namespace TorvoTix.Directory {
    /// <summary>
    /// Interface Contract for Directory.
    /// Can be only one per identifier.  Call Load(string) to get
    /// appropriate instance.  Implement AddProxy() to add to cache.
    /// Set DataFolder, Provider, EventSender at appDomain init.
    /// </summary>
    public interface IDirectoryService
    {
        ContactDirectory FetchDirectory(string identifier);
        IPhotoMgr GetPhotoManager();
    } // end interface

    /// <summary>
    /// A Singleton Class created to load the Directory for use.
    /// Loads either the Descriptive Internal.xml, External.xml
    /// and sets up the Paths as "Internal" and "External", or
    /// loads a any unique xml file with a file name in itw own path.
    /// This class also keeps a cache of loaded Directories.
    /// </summary>
    public class DirectoryService : MarshalByRefObject, IDirectoryService
    {
        #region Protected Data
        static DirProvider provider = null;
        static string dataDir = null;
        static ContactDirectory internalDir = null;
        static ContactDirectory externalDir = null;
        static UdpEventSender udpSender = null;
        static string binPath = null;
        #endregion

        #region Public API

        /// <summary>
        /// Get or Set Data Storage Folder for Connections.
        /// Must be called before Load() to take effect.
        /// </summary>
        public static string DataFolder {
            get {
                return dataDir;
            }//get
            set {
                dataDir = value;
            }//set
        }//property

        /// <summary>
        /// Get the Provider which is at least DirProviderXml by default.
        /// Set the Provider in App Domain to Override with your
        /// own Provider Type.
        /// </summary>
        public static DirProvider Provider {
            get {
                return provider;
            }//get
        }//property

        /// <summary>
        /// Load the Directory based on the provided identifier.
        /// Returns the "Internal" for the identifier string Internal,
        /// Returns the "External" for the identifier string External,
        /// or Loads the xml file off the specified path identifier, and stores
        /// it in the DataFolder at the filename path.
        /// </summary>
        /// <param name="identifier">Path Based Identifier for file to load.</param>
        /// <returns>The loaded Directory.</returns>
        public static ContactDirectory Load(string identifier) {
            ContactDirectory result = null;
            string ufilename = null;
            if(provider==null) {
                provider = new DirProviderXml();
                Assembly me = Assembly.GetExecutingAssembly();
                FileInfo fInfo = new FileInfo(me.Location);
                binPath = fInfo.Directory.FullName;
            }//if
            if(udpSender==null) {
                udpSender = new UdpEventSender(0);
                udpSender.Initialize();
            }
            if(dataDir==null) {
                if(String.IsNullOrEmpty(LogUtil.WorkingFolder)) {
                    dataDir = binPath;
                }else{
                    dataDir = LogUtil.WorkingFolder;
                }// if
            }//if
            try {
                if(String.Compare(identifier,"Internal",true)==0) {
                    if(internalDir==null) {
                        ufilename = dataDir+"\\Internal.xml";
                        if(!File.Exists(ufilename)) {
                            string alt = binPath + "\\Internal.xml";
                            if(File.Exists(alt)) {
                                ufilename = alt;
                            }// if
                        }//if
                        internalDir = provider.load(ufilename);
                        ((ContactDirectoryImpl)internalDir).SynchronizeOrgs(true);
                    }//if
                    result = internalDir;
                }else if(String.Compare(identifier,"External",true)==0) {
                    if(externalDir==null) {
                        ufilename = dataDir+"\\External.xml";
                        if(!File.Exists(ufilename)) {
                            string alt = binPath + "\\External.xml";
                            if(File.Exists(alt)) {
                                ufilename = alt;
                            }// if
                        }//if
                        externalDir = provider.load(ufilename);
                        ((ContactDirectoryImpl)externalDir).SynchronizeOrgs(false);
                    }//if
                    result = externalDir;
                }else{
                    ufilename = dataDir+"\\Contacts";
                    DirectoryInfo dirInfo = new DirectoryInfo(ufilename);
                    if(!System.IO.Directory.Exists(ufilename)) {
                        System.IO.Directory.CreateDirectory(ufilename);
                    }// if
                    ufilename = Path.GetFullPath(ufilename+"\\"+identifier+".xml");
                    if(!ufilename.StartsWith(dirInfo.FullName.TrimEnd('\\')+"\\",StringComparison.OrdinalIgnoreCase)) {
                        throw new ArgumentException("Invalid directory identifier.");
                    }// if
					string vistaDir = Path.Combine(dataDir,"Users");
                    if(!File.Exists(ufilename) && !IsShared && !System.IO.Directory.Exists(vistaDir)) {
                        // Inconsistent filename with localized usernames (using domain or not)
                        FileInfo[] files = dirInfo.GetFiles("*.xml");
                        if(files!= null && files.Length == 1) {
                            ufilename = files[0].FullName;
                        }// if
                    }// if
                    result = provider.load(ufilename);
                    ((ContactDirectoryImpl)result).SynchronizeOrgs(false);
                }//if
            }catch(Exception e) {
                LogUtil.Log("DirectoryService.Load Error: {0}",e.Message);
            }//try
            return result;
        }//method

        public static bool IsShared = true;

        /// <summary>
        /// Implement to override Event Sender.
        /// By Default, creates one to a udp socket.
        /// </summary>
        public static UdpEventSender EventSender
        {
            get
            {
                return udpSender;
            }//get
            set
            {
                udpSender = value;
            }//set
        }//property

        /// <summary>
        /// Create a Proxy Directory.
        /// Normally Used for Auto Add Simple.
        /// </summary>
        /// <param name="source">The Proxy Source.</param>
        /// <param name="receiver">The Proxy Receiver.</param>
        /// <returns>The Proxy Directory.</returns>
        public static ContactDirectory AddProxy(ContactDirectory source,UdpEventReceiver receiver) {
            if(provider==null) {
                provider = new DirProviderXml();
            }
            if(binPath==null) {
                binPath = new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName;
            }//if
            if(dataDir==null) {
                dataDir = String.IsNullOrEmpty(LogUtil.WorkingFolder) ? binPath : LogUtil.WorkingFolder;
            }//if
            DirectoryProxy proxy = new DirectoryProxy(source,provider,receiver);
            FileInfo fInfo = new FileInfo(proxy.Identifier);
            string filePath = dataDir + "\\" + fInfo.Name;
            proxy.Identifier = filePath;
            proxy.CommitChanges();
            return proxy;
        }//method

        /// <summary>
        /// Create a Named Proxy Directory.
        /// Normally useful for creating an alias path from an otherwise unknown
        /// directory path.  Passed identifier is used as identifier instead of
        /// that of the provided source directory.
        /// </summary>
        /// <param name="source">The Proxy Source.</param>
        /// <param name="receiver">The Proxy Receiver.</param>
        /// <param name="name">Name for directory to be hosted at.</param>
        /// <returns>The Named Proxy Directory.</returns>
        public static ContactDirectory AddProxy(ContactDirectory source,UdpEventReceiver receiver,string name) {
            ContactDirectory proxy = AddProxy(source,receiver);
            FileInfo fInfo = new FileInfo(name);
            string filePath = dataDir + "\\" + fInfo.Name;
            proxy.Identifier = filePath;
            proxy.CommitChanges();
            return proxy;
        }//method

        #endregion

        #region MarshalByRefObject override

        /// <summary>
        /// Tell this MBR Object how to initialize for remoting.  Since this object
        /// is designed to be a singleton, remoted to any client who loads it, this
        /// extends the life thru the lifetime of the appdomain.
        /// </summary>
        /// <returns>ILease for sponsing.</returns>
        public override object InitializeLifetimeService() {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if(lease.CurrentState == LeaseState.Initial) {
                lease.InitialLeaseTime = TimeSpan.FromHours(7*24);
                lease.SponsorshipTimeout = TimeSpan.FromHours(7*24);
                lease.RenewOnCallTime = TimeSpan.FromHours(7*24);
            }// if
            return lease;
        }// method
        #endregion

        #region IDirectoryService Methods

        public ContactDirectory FetchDirectory(string identifier) {
            return Load(identifier);
        }// method

        public IPhotoMgr GetPhotoManager() {
            return new PhotoMgr(Path.Combine(dataDir,"Photos"));
        }// method

        #endregion
    } // end class

    /// <summary>
    /// Internal Service Event Arguments.
    /// </summary>
    [Serializable]
    public class DirEventArgs {
        public object Sender;
        public DirEventType EventType;
        public object Data;
        /// <summary>
        /// Serialized Event Args For Directory Functions
        /// </summary>
        /// <param name="sender">Sender Hint.</param>
        /// <param name="eType">Event Type that occurred.</param>
        /// <param name="args">Event Arguments for event type.</param>
        public DirEventArgs(object sender,DirEventType eType, object args) {
            this.Sender = sender;
            this.EventType = eType;
            this.Data = args;
        }// method
    } // class
} // namesapce
