/*
 * Loads contact directories through one static, lazily created XML provider and hands them out
 * through IDirectoryService. Load sets up the provider, the UDP sender and the data folder on
 * first use, then picks a file by identifier: the Internal and External directories are loaded
 * once and cached, and any other name is read from the Contacts folder on each call. AddProxy
 * builds a DirectoryProxy over an existing directory, renames it into the data folder and saves
 * it.
 */
using System;

using System.Runtime;
using System.Runtime.Remoting.Lifetime;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	// Service that loads and caches the contact directories.
	public class DirectoryService : MarshalByRefObject, IDirectoryService
	{
		static public string DataFolder 
		{
			get 
			{ 
				return dataDir;
			}
			set 
			{
				dataDir = value;
			}
		}

        static public DirProvider Provider
        {
            get 
			{ 
				return provider;
			}
        }

		/// <summary>
		/// Returns null when loading fails before a directory is assigned, because exceptions are
		/// logged here and not rethrown.
		/// </summary>
		static public ContactDirectory Load( string identifier)
		{
			ContactDirectory dir = null;
			string dirPath = null;

			// binPath is only set here, so a provider set up some other way still leaves binPath
			// unset.
			if( provider == null) 
			{
				provider = new DirProviderXml();
				Assembly a = Assembly.GetExecutingAssembly();
				FileInfo aFile = new FileInfo( a.Location);
				binPath = aFile.Directory.FullName;
			}
			if( udpSender == null) 
			{
				udpSender = new UdpEventSender(0);
				udpSender.Initialize();
			}
			// A data folder set earlier through DataFolder wins; otherwise the log working folder
			// is used, or the binary folder if that is empty.
			if( dataDir == null) 
			{
				if( String.IsNullOrEmpty( LogUtil.WorkingFolder) )
					dataDir = binPath;
				else
					dataDir = LogUtil.WorkingFolder;
			}
			try 
			{
				if( String.Compare( identifier, "Internal", true) == 0) 
				{
					if( internalDir == null) 
					{
						dirPath = dataDir + "\\Internal.xml";
						// A missing data-folder copy falls back to a copy beside the assembly,
						// when one exists.
						if( !File.Exists( dirPath)) 
						{
							string defaultname = binPath + "\\Internal.xml";
							if( File.Exists( defaultname))
								dirPath = defaultname;
						}
						internalDir = provider.load( dirPath);
						((ContactDirectoryImpl)internalDir).SynchronizeOrgs( true);
					}
					dir = internalDir;
				}
				else if( String.Compare( identifier, "External", true) == 0) 
				{
					if( externalDir == null) 
					{
						dirPath = dataDir + "\\External.xml";
						if( !File.Exists( dirPath)) 
						{
							string defaultname = binPath + "\\External.xml";
							if( File.Exists( defaultname))
								dirPath = defaultname;
						}
						externalDir = provider.load( dirPath);
						((ContactDirectoryImpl)externalDir).SynchronizeOrgs( false);
					}
					dir = externalDir;
				}
				else 
				{
					// Any other identifier names a file under dataDir\Contacts, for example "bob"
					// maps to Contacts\bob.xml.
					dirPath = dataDir + "\\Contacts";
					DirectoryInfo dirInfo = new DirectoryInfo( dirPath);
					
					if( !System.IO.Directory.Exists( dirPath))
						System.IO.Directory.CreateDirectory( dirPath);

					dirPath = dirPath + "\\" + identifier + ".xml";
					// Rejects identifiers such as "..\Internal" whose resolved path leaves the
					// Contacts folder.
					if( !IsInsideFolder( dirPath, dirInfo.FullName))
						throw new ArgumentException( "Invalid directory identifier: " + identifier);
					string photoPath = Path.Combine(dataDir, "Users");
					// With IsShared false and no Users folder, a missing file falls back to the
					// only .xml in Contacts; with zero or several files the missing path is passed
					// on unchanged.
					if (!File.Exists(dirPath) && !IsShared && !System.IO.Directory.Exists(photoPath))
					{
						FileInfo[] fList = dirInfo.GetFiles( "*.xml");
						if( fList != null && fList.Length == 1)
							dirPath = fList[0].FullName;
					}
					dir = provider.load( dirPath);
					((ContactDirectoryImpl)dir).SynchronizeOrgs( false);
				}
			} 
			catch( Exception ex) 
			{
				LogUtil.Log( "DirectoryService.Load Error: {0}", ex.Message);
			}
			return dir;
		}

		/// <summary>
		/// The trailing separator keeps "C:\d\ContactsOld\x.xml" from matching folder
		/// "C:\d\Contacts"; "C:\d\Contacts\..\x.xml" resolves to "C:\d\x.xml" and fails too.
		/// </summary>
		static private bool IsInsideFolder( string path, string folder)
		{
			string fullPath = Path.GetFullPath( path);
			string basePath = Path.GetFullPath( folder).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return fullPath.StartsWith( basePath, StringComparison.OrdinalIgnoreCase);
		}

		static public UdpEventSender EventSender
		{
			get
			{
				return udpSender;
			}
			set
			{
				udpSender = value;
			}
		}

		/// <summary>
		/// Unlike Load, this does not create the UDP sender.
		/// </summary>
		static public ContactDirectory AddProxy( ContactDirectory source, UdpEventReceiver receiver)
		{
			if( provider == null) 
				provider = new DirProviderXml();
			// Load sets binPath only when it creates the provider, so a proxy made first sets it here.
			if( binPath == null)
				binPath = new FileInfo( Assembly.GetExecutingAssembly().Location).Directory.FullName;
			if( dataDir == null)
				dataDir = String.IsNullOrEmpty( LogUtil.WorkingFolder) ? binPath : LogUtil.WorkingFolder;

			DirectoryProxy directoryProxy = new DirectoryProxy( source, provider, receiver);
			// Keeps only the file name of the proxy's identifier, so it is saved into dataDir
			// whatever folder it came from.
			FileInfo pFInfo = new FileInfo( directoryProxy.Identifier);
			string name = dataDir + "\\" + pFInfo.Name;
			directoryProxy.Identifier = name;
			directoryProxy.CommitChanges();
			return directoryProxy;
		}

		static public ContactDirectory AddProxy( ContactDirectory source, UdpEventReceiver receiver, string name)
		{
			// The inner call has already committed under the derived name; this commits again
			// under the given name.
			ContactDirectory directoryProxy = AddProxy( source, receiver);
			FileInfo pFInfo = new FileInfo( name);
			name = dataDir + "\\" + pFInfo.Name;
			directoryProxy.Identifier = name;
			directoryProxy.CommitChanges();
			return directoryProxy;
		}

		/// Override InitializeLifetimeService to keep this instance alive for a long time. 
		public override Object InitializeLifetimeService()
		{
			Object lease = base.InitializeLifetimeService();
			ILease dirLease = (ILease) lease;

			// Lease times can only be changed while the lease is still Initial; 168 hours is seven
			// days.
			if( dirLease.CurrentState == LeaseState.Initial) 
			{
				// Keep the service from expiring
				dirLease.InitialLeaseTime = System.TimeSpan.FromHours(168);
				dirLease.SponsorshipTimeout = System.TimeSpan.FromHours(168);
				dirLease.RenewOnCallTime = System.TimeSpan.FromHours(168);
			}
			return lease;
		}

		// Loads the directory with the given identifier.
		public ContactDirectory FetchDirectory(string identifier)
		{
			return DirectoryService.Load( identifier);
		}

		public IPhotoMgr GetPhotoManager()
		{
			// Needs dataDir to be set first by DataFolder, Load or AddProxy, and builds a new
			// manager each call.
			return new PhotoMgr(Path.Combine(dataDir, "Photos"));
		}

		[NonSerialized]
		static private DirProvider provider = null;

		[NonSerialized]
		static private string dataDir = null;

		[NonSerialized]
		static private ContactDirectory internalDir = null;

		[NonSerialized]
		static private ContactDirectory externalDir = null;

		[NonSerialized]
		static private UdpEventSender udpSender = null;
		[NonSerialized]
		static string binPath = null;

		/// <summary>
		/// Defaults to true, which turns off the single-file fallback in Load.
		/// </summary>
		static public bool IsShared = true;

	}
}
