/*
 * Looks for a newer build of one executable on a server share by reading an XML manifest of
 * Product entries, and copies the matching installer to a local folder. A caller sets ServerName,
 * CurrentVersion and Executable (ManifestName is optional), then calls Run, which validates them,
 * loads the manifest, takes the first entry for the executable and compares versions through
 * CanUpdate. Run leaves the share path and installer name in fields that InstallerName and
 * SaveInstaller read afterwards, so SaveInstaller only has something to copy after a Run that
 * found an update. Failures go to ErrorEvent and LogEvent instead of being thrown.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UpdaterCommon;

namespace ClientUpdater
{
    public class Updater
    {
        /// <summary>
        /// Event for information if needed.
        /// </summary>
        public event StringDelegate ErrorEvent;
        /// <summary>
        /// Event for generic logging.
        /// </summary>
        public event StringDelegate LogEvent;
        /// <summary>
        /// Event for when no update is available.
        /// </summary>
        public event VoidDelegate NoUpdateAvailableEvent;
        /// <summary>
        /// Event for when update is available.
        /// </summary>
        public event StringDelegate UpdateAvailableEvent;
        /// <summary>
        /// Event for when the installer has been saved.
        /// </summary>
        public event VoidDelegate UpdaterSavedEvent;
        /// <summary>
        /// The name of the app we are checking.
        /// </summary>
        public string AppName
        {
            get { return _appName; }
            set { _appName = value; }
        }

        private string _appName = string.Empty;
        /// <summary>
        /// The version of the app we're checking.
        /// </summary>
        public Version CurrentVersion
        {
            get { return _currentVersion; }
            set { _currentVersion = value; }
        }

        /// <summary>
        /// Run reports an error while this is null; a Version built from fewer than four parts
        /// returns -1 for the missing Build or Revision, and Run passes that on as the string "-1".
        /// </summary>
        private Version _currentVersion = null;
        /// <summary>
        /// The executable to check for in the manifest.
        /// </summary>
        public string Executable
        {
            get { return _executable; }
            set { _executable = value; }
        }

        private string _executable = string.Empty;
        /// <summary>
        /// The name of the installer if a newer update is available.
        /// </summary>
        public string InstallerName
        {
            get { return _installerName; }
        }

        /// <summary>
        /// Only Run writes this, and only when it finds an update whose installer file exists;
        /// SaveInstaller reads it as the file to copy.
        /// </summary>
        private string _installerName = string.Empty;
        /// <summary>
        /// The name of the manifest.
        /// </summary>
        public string ManifestName
        {
            get { return _manifestName; }
            set { _manifestName = value; }
        }

        /// <summary>
        /// When left empty, Run writes its default manifest name back here, so the property returns
        /// that name after a Run.
        /// </summary>
        private string _manifestName = string.Empty;
        /// <summary>
        /// The path to the manifest.
        /// </summary>
        private string _manifestPath = string.Empty;

        /// <summary>
        /// Holds the manifest entries from the latest Run; each successful load replaces the
        /// previous array.
        /// </summary>
        private Product[] _products = null;
        /// <summary>
        /// The name of the server hosting the share.
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        private string _serverName = string.Empty;
        /// <summary>
        /// The UNC path to the share folder.
        /// </summary>
        private string _sharePath = string.Empty;

        /// <summary>
        /// Is the product (from the manifest) newer than our installer?
        /// </summary>
        /// <param name="p"></param>
        /// <param name="installer"></param>
        /// <returns></returns>
        public bool CanUpdate(Product p, Product installer)
        {
            bool result = false;
            try
            {
                int pMajor = 0;
                int installerMajor = 0;
                int pMinor = 0;
                int installerMinor = 0;
                int pBuild = 0;
                int installerBuild = 0;
                int pRevision = 0;
                int installerRevision = 0;

                // A component that is null or not an integer makes TryParse fail and leaves 0, so
                // "abc" compares as 0; a null Product throws here instead, and the catch logs it
                // and returns false.
                int.TryParse(p.Major, out pMajor);
                int.TryParse(installer.Major, out installerMajor);
                int.TryParse(p.Minor, out pMinor);
                int.TryParse(installer.Minor, out installerMinor);
                int.TryParse(p.Build, out pBuild);
                int.TryParse(installer.Build, out installerBuild);
                int.TryParse(p.Revision, out pRevision);
                int.TryParse(installer.Revision, out installerRevision);

                if (pMajor > installerMajor)
                {
                    result = true;
                }
                else if (pMajor == installerMajor)
                {
                    if (pMinor > installerMinor)
                    {
                        result = true;
                    }
                    else if (pMinor == installerMinor)
                    {
                        if (pBuild > installerBuild)
                        {
                            result = true;
                        }
                        else if (pBuild == installerBuild)
                        {
                            if (pRevision > installerRevision)
                            {
                                result = true;
                            }
                        }
                    }
                }

            }
            catch (Exception x)
            {
                // Goes to LogEvent rather than ErrorEvent, so to the caller a failed comparison
                // looks the same as no update.
                Log("Updater.CanUpdate: " + x.Message);
            }
            return result;
        }
        /// <summary>
        /// Use the name of the installer to get the information about it.
        /// </summary>
        /// <param name="installerName"></param>
        /// <returns></returns>
        public Product GetProductInfoFromInstallerName(string installerName)
        {
            // Reads a name of the form Name-Major_Minor_Build_Revision; for example "App-1_2_3"
            // gives Name "App", Major "1", Minor "2", Build "3" and Revision "0", because missing
            // trailing parts default to "0".
            Product result = null;
            try
            {
                string[] s = installerName.Split('-');
                int d = 0;
                // A name with no dash or with more than one dash returns null rather than a
                // partial Product.
                if ((s != null) && (s.Length == 2))
                {
                    result = new Product();
                    result.Name = s[0];
                    // Only the text after the dash is split on underscores; parts beyond the
                    // fourth are ignored.
                    s = s[1].Split('_');
                    if ((s != null) && (s.Length > 0))
                    {
                        result.Major = s[0];
                    }
                    else
                    {
                        result.Major = d.ToString();
                    }
                    if ((s != null) && (s.Length > 1))
                    {
                        result.Minor = s[1];
                    }
                    else
                    {
                        result.Minor = d.ToString();
                    }
                    if ((s != null) && (s.Length > 2))
                    {
                        result.Build = s[2];
                    }
                    else
                    {
                        result.Build = d.ToString();
                    }
                    if ((s != null) && (s.Length > 3))
                    {
                        result.Revision = s[3];
                    }
                    else
                    {
                        result.Revision = d.ToString();
                    }
                }
            }
            catch (Exception x)
            {
                // A null installerName throws on Split and ends here, so the method returns null.
                RaiseError("Updater.GetProductInfoFromInstallerName: " + x.Message);
            }
            return result;
        }

        /// <summary>
        /// Log a message.
        /// </summary>
        /// <param name="s"></param>
        public void Log(string s)
        {
            // The inner catch swallows exceptions thrown by subscribers, so every catch block in
            // this class can call Log without starting a new exception.
            try
            {
                if (LogEvent != null)
                {
                    try
                    {
                        LogEvent(s);
                    }
                    catch (Exception)
                    {
                        // Do nothing.
                    }
                }
            }
            catch (Exception)
            {
                // Do nothing.
            }
        }

        /// <summary>
        /// Raise an error.
        /// </summary>
        /// <param name="s"></param>
        public void RaiseError(string s)
        {
            try
            {
                // With no ErrorEvent subscriber the message is dropped; it is not copied to
                // LogEvent.
                if (ErrorEvent != null)
                {
                    try
                    {
                        ErrorEvent(s);
                    }
                    catch (Exception)
                    {
                        // Do nothing.
                    }
                }
            }
            catch (Exception x)
            {
                Log("Updater.RaiseError: " + x.Message);
            }
        }

        /// <summary>
        /// Run this to get the update.
        /// </summary>
        public void Run()
        {
            try
            {
                // status gates the checks so only the first missing setting is reported; with
                // neither a server nor a version, only "No server name provided" is raised.
                bool status = true;
                if (string.IsNullOrEmpty(_serverName))
                {
                    status = false;
                    RaiseError("No server name provided");
                }
                if ((status) && (_currentVersion == null))
                {
                    status = false;
                    RaiseError("No version information provided");
                }
                if ((status) && (string.IsNullOrEmpty(_executable)))
                {
                    status = false;
                    RaiseError("No executable provided");
                }
                if (status)
                {
                    if (string.IsNullOrEmpty(_manifestName))
                    {
                        _manifestName = "RP_Manifest.xml";
                    }
                    // For ServerName "srv" this gives \\srv\RP_Updates. The path stays in a field
                    // because SaveInstaller copies from this folder later.
                    _sharePath = @"\\" + _serverName + @"\RP_Updates";
                    if (Directory.Exists(_sharePath) == false)
                    {
                        RaiseError("releases path not found.");
                    }
                    else
                    {
                        Log("releases path found.");
                        _manifestPath = _sharePath + @"\" + _manifestName;
                        if (File.Exists(_manifestPath) == false)
                        {
                            RaiseError("manifest not found.");
                        }
                        else
                        {
                            Log("manifest found.");
                            FileStream u = File.OpenRead(_manifestPath);
                            XmlTextReader r = new XmlTextReader(u);
                            // A null resolver stops the reader from fetching external entities or
                            // DTDs that the manifest refers to.
                            r.XmlResolver = null;
                            XmlSerializer s = new XmlSerializer(typeof(Product[]));
                            // The manifest root must deserialize as an array of Product; any
                            // mismatch throws and is reported by the outer catch.
                            _products = (Product[])s.Deserialize(r);
                            u.Close();
                            Log("manifest loaded.");

                            // CurrentVersion is copied into string components so CanUpdate can
                            // compare both sides the same way; a "-1" Build or Revision ranks
                            // below any manifest value of 0 or more.
                            Product current = new Product();
                            current.Major = _currentVersion.Major.ToString();
                            current.Minor = _currentVersion.Minor.ToString();
                            current.Build = _currentVersion.Build.ToString();
                            current.Revision = _currentVersion.Revision.ToString();

                            Product compare = null;
                            // Executable names are compared case-sensitively and only the first
                            // matching entry is examined, because every branch below ends at the
                            // break; if no entry matches, neither update event is raised.
                            foreach (Product p in _products)
                            {
                                if (p.Executable.Equals(_executable))
                                {
                                    compare = GetProductInfoFromInstallerName(p.Installer);
                                    if (CanUpdate(p, current))
                                    {
                                        // The installer must also exist in the share; a newer
                                        // entry whose file is missing is reported as no update.
                                        if (File.Exists(Path.Combine(_sharePath, p.Installer)))
                                        {
                                            string s1 = String.Format("update avaliable from {0} to {1}.",
                                                current.VersionString,
                                                p.VersionString);
                                            Log(s1);
                                            // On every other outcome the field keeps whatever an
                                            // earlier Run stored.
                                            _installerName = p.Installer;

                                            if (UpdateAvailableEvent != null)
                                            {
                                                try
                                                {
                                                    UpdateAvailableEvent(s1);
                                                }
                                                catch (Exception)
                                                {
                                                    // Do nothing.
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log(p.Installer + " in manifest but not found on server.");
                                            if (NoUpdateAvailableEvent != null)
                                            {
                                                try
                                                {
                                                    NoUpdateAvailableEvent();
                                                }
                                                catch (Exception)
                                                {
                                                    // Do nothing.
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Log(String.Format("no update from {0} available.", current.VersionString));
                                        if (NoUpdateAvailableEvent != null)
                                        {
                                            try
                                            {
                                                NoUpdateAvailableEvent();
                                            }
                                            catch (Exception)
                                            {
                                                // Do nothing.
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // An unreadable share, a malformed manifest or a null Executable in an entry ends
                // the run here and is reported only through ErrorEvent.
                RaiseError("Updater.Run: " + x.Message);
            }
        }

        /// <summary>
        /// Copies the installer chosen by the last Run from the share into _path under the same
        /// name, overwriting an existing file, then raises UpdaterSavedEvent. Both paths go through
        /// CombineWithinFolder, so a name that climbs out of either folder throws. If Run never set
        /// a name, the empty name resolves to the folder itself, and the copy fails and is reported
        /// through ErrorEvent.
        /// </summary>
        public void SaveInstaller(string _path)
        {
            try
            {
                File.Copy(CombineWithinFolder(_sharePath, _installerName), CombineWithinFolder(_path, _installerName), true);
                if (UpdaterSavedEvent != null)
                {
                    try
                    {
                        UpdaterSavedEvent();
                    }
                    catch (Exception)
                    {
                        // Do nothing.
                    }
                }
            }
            catch (Exception x)
            {
                RaiseError("Updater.SaveInstaller: " + x.Message);
            }
        }

        /// <summary>
        /// Combine a folder and a file name, making sure the result stays inside the folder.
        /// </summary>
        private static string CombineWithinFolder(string folder, string name)
        {
            // An empty or null folder stands for the current directory. GetFullPath resolves ".."
            // so the check below sees the real target: folder C:\Temp with name ..\x.msi becomes
            // C:\x.msi, which fails the prefix test and throws.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string full = Path.GetFullPath(Path.Combine(baseFull, name));
            // The trailing separator stops a sibling such as C:\Temp2\x.msi from passing as inside
            // C:\Temp. A rooted name replaces the folder in Path.Combine and fails the same test.
            string prefix = baseFull.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseFull
                : baseFull + Path.DirectorySeparatorChar;
            // The comparison ignores case, so C:\temp\ and C:\Temp\ count as the same folder.
            if (!full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Installer path is outside of the folder " + folder);
            }
            return full;
        }
    }
}
