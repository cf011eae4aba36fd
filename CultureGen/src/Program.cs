/*
 * Generates and installs localized resources for a target application. PathFound works out a
 * source folder of per-culture subfolders, a target folder and a current culture from the command
 * line, the user's regional settings and a saved settings XML, and LoadLanguages lists the
 * cultures found. The chooser form then calls CopyFiles, which copies the chosen culture's files
 * into the target, loads its Strings.xml into currentPairs through LoadResources and builds a
 * satellite resource assembly for each selected assembly with GenSatellite. The static fields
 * carry state between these steps. After the form closes, Main writes the settings back out and
 * records the culture in the registry; most errors are caught and appended to a log file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Xml.Serialization;
using Localization;

namespace CultureGen
{
    static class Program
    {
        /// <summary>
        /// Registry key under HKEY_CURRENT_USER where SaveSettings stores the chosen culture's
        /// three-letter Windows language name as "Region-Code".
        /// </summary>
        const string REG_KEY = @"Software\CALTETIX\CALTETIX KTS Softphone";
        /// <summary>
        /// Read from TargetPath by PathFound, but written by Main to BinPath and, for web apps, to
        /// the bin folders.
        /// </summary>
        const string SETTINGS_FILE = "CultureSettings.xml";

        /// <summary>
        /// Starts as the executable's folder, can be replaced by the second command-line argument
        /// and then by DirectoryName from the saved settings. ResolveAssembly probes it, and
        /// CopyFiles and CreateAssembly write under it.
        /// </summary>
        internal static string TargetPath = string.Empty;
        /// <summary>
        /// Always the executable's folder; settings are saved here and DuplicateFolder is resolved
        /// against it.
        /// </summary>
        static string BinPath = string.Empty;

        /// <summary>
        /// Source folder holding one subfolder per culture; Main reuses it afterwards as scratch
        /// space for settings file paths.
        /// </summary>
        static string path = string.Empty;

        /// <summary>
        /// Cache of assemblies loaded by GetAssembly, matched by Location, so each file is loaded
        /// once per run.
        /// </summary>
        internal static List<Assembly> MyAssemblies = new List<Assembly>();

        /// <summary>
        /// Stays null when no settings file was loaded and no folder was picked in the dialog; Main
        /// then does not show the form.
        /// </summary>
        internal static CultureSettings MySettings;
        /// <summary>
        /// Translations from the current Strings.xml, looked up by GenSatellite under "&lt;resource
        /// base name&gt;.&lt;entry name&gt;"; LoadResources must run before GenSatellite or the
        /// lookup hits null.
        /// </summary>
        internal static Hashtable currentPairs = null;
        internal static ContactXmlReader currentResources;

        /// <summary>
        /// Cultures that have a subfolder in the source path, sorted by display name; filled by
        /// LoadLanguages and read by the form.
        /// </summary>
        internal static List<CultureInfo> Languages = new List<CultureInfo>();

        /// <summary>
        /// Overwritten by the Control Panel culture and then by the saved Locale; the form
        /// preselects the matching entry.
        /// </summary>
        internal static string CurrentCulture = @"en-US";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The whole run is wrapped so any uncaught exception, including one from the form,
            // only ends up in the log.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Log("CultureGen: " + Environment.CommandLine);

                // May show a folder dialog and a message box when no command-line arguments were
                // given.
                if (PathFound())
                {

                    // PathFound can return true with MySettings still null, for instance when the
                    // source folder came from the command line and no settings file exists at the
                    // target; the form reads MySettings, so nothing more happens then.
                    if (MySettings == null)
                    {
                        Log(@"CultureGen: No CultureSettings.xml found");
                    }
                    else
                    {
                        Log(@"CultureGen:  SourcePath = " + path);

                        // Registered before the form runs so that dependencies of target
                        // assemblies loaded during GenSatellite are probed in TargetPath.
                        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

                        frmCultureChoose frmChoose = new frmCultureChoose();
                        // Blocks until the form closes; all copying and satellite generation
                        // happen inside its Update handler.
                        Application.Run(frmChoose);

                        if (MySettings != null)
                        {
                            // Saved even when the form was cancelled, in which case the loaded or
                            // freshly created settings are written back unchanged.
                            SaveSettings(Path.Combine(BinPath, SETTINGS_FILE));

                            if (MySettings.IsWebApp)
                            {
                                // path no longer holds the source folder here; it is only reused
                                // to build settings file locations.
                                path = Path.Combine(TargetPath, "bin");
                                if (Directory.Exists(path))
                                {
                                    path = Path.Combine(path, SETTINGS_FILE);
                                    SaveSettings(path);
                                }

                                if (!string.IsNullOrEmpty(MySettings.DuplicateFolder))
                                {
                                    // DuplicateFolder is relative to BinPath, e.g. BinPath C:\app
                                    // and DuplicateFolder "mirror" give
                                    // C:\app\mirror\bin\CultureSettings.xml; a rooted
                                    // DuplicateFolder replaces BinPath because Path.Combine
                                    // returns a rooted second argument as is.
                                    path = Path.Combine(BinPath, MySettings.DuplicateFolder);
                                    path = Path.Combine(path, @"bin");
                                    if (Directory.Exists(path))
                                    {
                                        path = Path.Combine(path, SETTINGS_FILE);
                                        SaveSettings(path);
                                    }
                                }

                            }

                        }
                    }
                }
                else
                {
                    Log(@"CultureGen:  Unable to locate source path");
                }
            }
            catch (Exception xe)
            {
                Log(@"CultureGen Error: " + xe);
            }

        }

        /// <summary>
        /// Serializes MySettings over spath, then stores the culture code in the registry; any
        /// failure, including an unknown Locale name, is logged and skips the rest of the method.
        /// </summary>
        static void SaveSettings(string spath)
        {
            try
            {
                Log(@"CultureGen:  Save Culture Settings to " + spath );

                XmlSerializer xs = new XmlSerializer(typeof(CultureSettings));
                // CreateText truncates an existing file, so the previous settings are fully
                // replaced.
                StreamWriter sr = File.CreateText(spath);
                xs.Serialize(sr, MySettings);
                sr.Close();

                // Save into registry
                //
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(REG_KEY);
                if (regKey != null)
                {
                    // An empty Locale, which the form sets when its first entry is chosen, yields
                    // the invariant culture, and that culture's three-letter name is written.
                    CultureInfo c = CultureInfo.GetCultureInfo(MySettings.Locale);
                    if (c != null)
                    {
                        // The same three-letter format that PathFound matches against the Control
                        // Panel "sLanguage" value on the next run.
                        regKey.SetValue("Region-Code", c.ThreeLetterWindowsLanguageName, RegistryValueKind.String);
                    }
                    regKey.Close();
                }

            }
            catch (Exception xe)
            {
                Log(@"SaveSettings Error: " + xe.Message);
            }
        }

        /// <summary>
        /// Resolves paths, culture and settings in a fixed order, with later sources winning:
        /// command-line source, Control Panel culture, command-line target, then the saved
        /// settings, which can override source, culture and target. Returns true only when
        /// LoadLanguages finds at least one culture subfolder.
        /// </summary>
        private static bool PathFound()
        {
            bool success = false;

            // Set when any argument is given; then neither the folder dialog nor the closing
            // message box is shown.
            bool commandLine = false;

            // Process command line
            //
            string[] args = Environment.GetCommandLineArgs();

            Assembly a = Assembly.GetExecutingAssembly();
            FileInfo fi = new FileInfo(a.Location);
            TargetPath = fi.Directory.FullName;
            BinPath = TargetPath;
            // Fallback source when the given folder has no Language subfolder; it holds the
            // trimmed argument, or the executable's folder when the argument was empty.
            string testPath = TargetPath;

            if (args.Length > 1)
            {
                commandLine = true;
                path = args[1].Trim();

                // Under Windows argument parsing a quoted path ending in a backslash, such as
                // "C:\src\", arrives as C:\src" because the backslash escapes the closing quote,
                // so the stray quote is removed.
                if( !string.IsNullOrEmpty( path ) && path[path.Length-1] == '"' )
                {
                    path = path.Substring(0, path.Length - 1);
                }
                // get rid of any trailing path separator
                if( !string.IsNullOrEmpty( path ) && path[ path.Length-1] == Path.PathSeparator)
                {
                    path = path.Substring(0, path.Length - 1);
                }

                // An empty argument leaves path empty, so the folder checks below are skipped.
                if (path.Length == 0)
                {
                    Log(@"CultureGen:  Input source path is empty");
                }
                else
                {
                    Log(@"CultureGen:  Set source path to " + path);
                    testPath = path;
                }

            }

            if (!string.IsNullOrEmpty(path))
            {
                Log(@"CultureGen:  Check for source path [" + path + "]");

                // Prefers a Language subfolder: C:\src becomes C:\src\Language when that exists,
                // otherwise stays C:\src.
                if (Directory.Exists(path))
                {
                    path = Path.Combine(path, "Language");
                    if (!Directory.Exists(path))
                    {
                        Log(@"CultureGen:  No 'Language' sub folder found");
                        path = testPath;
                    }
                    else
                    {
                        Log(@"CultureGen:  Using Language sub folder");
                    }

                }
                else
                {
                    // path is left unchanged; the Directory.Exists check further down then fails
                    // and no languages are loaded from it.
                    Log("CultureGen:  Source Directory does not exist: [" + path + "]");
                }
            }

            Log(@"CultureGen:  Source path = " + path);

            // look for current culture
            //
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey( @"Control Panel\International", false);
            // The Control Panel "sLanguage" value holds a three-letter Windows language name (e.g.
            // ENU for en-US); it is matched case-insensitively against installed cultures and the
            // first match wins.
            if (regKey != null)
            {
                string lcid = (string)regKey.GetValue("sLanguage", string.Empty);
                if (lcid.Length > 0)
                {
                    CultureInfo[] ci = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
                    for (int i = 0; i < ci.Length; i++)
                    {
                        if( string.Compare( lcid, ci[i].ThreeLetterWindowsLanguageName, true ) == 0 )
                        {
                            if (CultureInfo.CurrentUICulture != ci[i])
                            {
                                CurrentCulture = ci[i].Name;
                                Log(string.Format("Using culture match from Control Panel {0}", CurrentCulture));
                            }
                            else
                            {
                                Log(string.Format("Current Culture {0} is the Control Panel culture", ci[i].Name ));
                            }
                            break;
                        }
                    }

                }
                regKey.Close();
            }

            // If we got a command line for the target path, we overwrite any existing
            // target path
            if (args.Length > 2 && !(string.IsNullOrEmpty( args[2] )))
            {
                Log("CultureGen: Update Target path from command line to " + args[2] );
                // The saved DirectoryName below can still move the target again.
                TargetPath = args[2];
            }

            Log(@"CultureGen:  Target path = " + TargetPath);

            // Now have source path.  Load any existing settings from the target path 

            string settingsPath = Path.Combine(TargetPath, SETTINGS_FILE);
            // An existing settings file at the target takes priority over command-line and Control
            // Panel values for source, culture and target.
            if (File.Exists(settingsPath))
            {
                try
                {
                    Log(@"CultureGen:  Load settings from " + settingsPath);
                    XmlSerializer x = new XmlSerializer(typeof(CultureSettings));
                    TextReader t = File.OpenText(settingsPath);
                    XmlTextReader reader = new XmlTextReader(t);
                    // No external entities or DTDs are resolved while reading the settings.
                    reader.XmlResolver = null;
                    // If the root element is not a CultureSettings document the file is ignored
                    // and MySettings stays null.
                    if (x.CanDeserialize(reader))
                    {
                        MySettings = x.Deserialize(reader) as CultureSettings;
                        // Set the source path to the loaded settings value only if it is valid
                        // Otherwise, use the current source path
                        if (!string.IsNullOrEmpty(MySettings.SourcePath))
                        {
                            if (Directory.Exists(MySettings.SourcePath))
                            {
                                path = MySettings.SourcePath;
                                Log("CultureGen:  Use source path from settings of " + path);
                            }
                            else
                            {
                                MySettings.SourcePath = path;
                            }
                        }
                        else
                        {
                            MySettings.SourcePath = path;
                        }

                        // The saved locale replaces the Control Panel culture.
                        CurrentCulture = MySettings.Locale;

                        // Update the existing target path if it had been changed by the user
                        // from a previous invocation
                        //
                        if (!string.IsNullOrEmpty(MySettings.DirectoryName))
                        {
                            // A name without a drive colon is taken relative to the target, e.g.
                            // C:\app plus "web" gives C:\app\web; "D:\site" is used as a full
                            // path.
                            if( MySettings.DirectoryName.IndexOf(':') < 0)
                            {
                                TargetPath = Path.Combine(TargetPath, MySettings.DirectoryName);
                            }
                            else
                            {
                                TargetPath = (new DirectoryInfo(MySettings.DirectoryName).FullName );
                            }
                            Log("CultureGen: Update TargetPath from settings file to " + TargetPath );
                        }

                    }

                    reader.Close();
                    t.Close();
                }
                catch (Exception xe)
                {
                    Log(@"Load Settings Error: " + xe.Message);
                }
            }
            else
            {
                Log(@"CultureGen:  No settings file found at " + settingsPath);
            }

            // So now we have any previous setting, settings from the environment
            // and settings from the command line.
            //
            if (Directory.Exists(path))
            {
                // Success depends only on finding culture-named subfolders, not on settings having
                // been loaded.
                success = LoadLanguages(path);
            }
            else
            {
                Log(@"CultureGen:  Source path not found " + path);
            }

            if (!success && !commandLine)
            {
                // Prompt for discovery path
                FolderBrowserDialog fb = new FolderBrowserDialog();
                fb.SelectedPath = Application.StartupPath;
                DialogResult dr = fb.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    path = fb.SelectedPath;
                    if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                    {
                        // Creates settings when none were loaded, seeded with the current culture,
                        // so Main can go on to show the form.
                        if (MySettings == null)
                        {
                            MySettings = new CultureSettings();
                            MySettings.Locale = CurrentCulture;
                        }
                        MySettings.SourcePath = path;
                        success = LoadLanguages(path);
                    }
                }
            }

            // Interactive runs only; PathFound then returns false and Main exits without showing
            // the form.
            if (!success && !commandLine)
            {
                MessageBox.Show("No language directory specified.  The application will exit.", "Language Folder",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return success;
        }

        /// <summary>
        /// Rebuilds Languages from subfolders of path named exactly like a culture, testing every
        /// known culture name rather than listing folders, so whether names match
        /// case-insensitively depends on the file system. Returns true if at least one matches.
        /// </summary>
        internal static bool LoadLanguages(string path)
        {
            bool result = false;

            Languages.Clear();
            Log("CultureGen:  Load language subfolders from " + path);

            DirectoryInfo baseDir = new DirectoryInfo(path);

            DirectoryInfo[] subFolders = baseDir.GetDirectories();

            CultureInfo[] allCultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

            SortedList<string, CultureInfo> sortLanguages = new SortedList<string, CultureInfo>();

            for (int i = 0; i < allCultures.Length; i++)
            {
                CultureInfo culture = allCultures[i];

                // The invariant culture has an empty name and would map to path itself.
                if (string.IsNullOrEmpty(culture.Name))
                    continue;

                string checkDir = Path.Combine(path, culture.Name);
                if (Directory.Exists(checkDir))
                {
                    // Keyed by DisplayName so Languages comes out alphabetical; SortedList.Add
                    // throws on a duplicate display name and nothing here catches it.
                    sortLanguages.Add(culture.DisplayName, culture);
                    result = true;
                    Log("CultureGen:  Found language folder for " + culture.Name);
                }
            }

            foreach (KeyValuePair<string, CultureInfo> kv in sortLanguages)
            {
                CultureInfo item = kv.Value;
                Languages.Add(item);
            }

            // Diagnostics only: when nothing matched, logs the folders that were present.
            if (!result)
            {
                DirectoryInfo rootDir = new DirectoryInfo(path);
                DirectoryInfo[] subDirs = rootDir.GetDirectories();
                if (subDirs == null || subDirs.Length == 0)
                {
                    Log(@"CultureGen:  No subfolders found for languages");
                }
                else
                {
                    for (int i = 0; i < subDirs.Length; i++)
                    {
                        Log(@"CultureGen:  Found non-locale subfolder " + subDirs[i].Name);
                    }

                }
            }

            return result;
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly result = null;

            try
            {
                string name = args.Name;
                Log("ResolveAssembly " + name);

                if (name.IndexOf(',') > 0)
                {
                    name = name.Substring(0, args.Name.IndexOf(',')).Trim();
                }

                // With an empty TargetPath the file is looked up relative to the current
                // directory.
                if( TargetPath.Length > 0 )
                {
                    name = Path.Combine(TargetPath, name);
                }

                if (File.Exists(name + ".dll"))
                {
                    name = name + ".dll";
                    Log("Load DLL " + name);
                    result = Assembly.LoadFrom(name);
                }

            }
            catch { }

            return result;
        }

        /// <summary>
        /// Recreates SourcePath's directory tree under DestinationPath and copies every file,
        /// mapping each path by replacing the SourcePath text in it. File.Copy here does not
        /// overwrite, so the first destination file that already exists throws and the catch ends
        /// the whole copy.
        /// </summary>
        public static void CopyDirectory(string SourcePath, string DestinationPath)
        {
            try
            {
                if (!Directory.Exists(DestinationPath))
                {
                    Directory.CreateDirectory(DestinationPath);
                }

                foreach (string dirPath in Directory.GetDirectories(SourcePath, "*",
                    SearchOption.AllDirectories))
                    Directory.CreateDirectory(dirPath.Replace(SourcePath , DestinationPath ));

                foreach (string newPath in Directory.GetFiles(SourcePath, "*.*",
                    SearchOption.AllDirectories))
                    File.Copy(newPath, newPath.Replace(SourcePath, DestinationPath));
            }
            catch (Exception xe)
            {
                Log(@"CultureGen.CopyDirectory Error: " + xe.Message);
            }

        }


        /// <summary>
        /// Copies the top-level files of &lt;SourcePath&gt;\&lt;culture&gt; into
        /// &lt;target&gt;\&lt;culture&gt;, where target is TargetPath or, for web apps,
        /// TargetPath\bin, and into a duplicate folder when one is set up. For web apps it also
        /// copies a Help subfolder. If a Strings.xml arrives in the target culture folder, it loads
        /// the translations and builds a satellite for each selected assembly. Per-file failures
        /// are only logged; false is returned only when an outer step throws.
        /// </summary>
        public static bool CopyFiles(CultureInfo culture)
        {
            bool bResult = false;
            string TargetFilePath;
            string sourcePath;
            string duplicateRoot = string.Empty;
            string satelliteAssembly;
            DirectoryInfo alternateBaseTarget = null;
            
            try
            {
                DirectoryInfo cDir = new DirectoryInfo(Path.Combine(MySettings.SourcePath, culture.Name));

                FileInfo[] fi = cDir.GetFiles();

                // Copy from the current culture source to the target path.
                //
                TargetFilePath = TargetPath;

                if (MySettings.IsWebApp)
                {
                    TargetFilePath = Path.Combine(TargetPath, @"bin");

                    if (!string.IsNullOrEmpty(MySettings.DuplicateFolder))
                    {
                        // Duplicate copies happen only when both DuplicateFolder and its bin
                        // exist, e.g. BinPath C:\app, "mirror" and fr-FR give
                        // C:\app\mirror\bin\fr-FR, created if missing.
                        duplicateRoot = Path.Combine(BinPath, MySettings.DuplicateFolder);
                        if (Directory.Exists(duplicateRoot))
                        {
                            duplicateRoot = Path.Combine(duplicateRoot, @"bin");
                            if (Directory.Exists(duplicateRoot))
                            {
                                alternateBaseTarget = new DirectoryInfo(Path.Combine(duplicateRoot, culture.Name));
                                if (!alternateBaseTarget.Exists)
                                {
                                    alternateBaseTarget.Create();
                                }
                            }
                        }
                    }
                }

                // Keeps the base target folder, because TargetFilePath is reused for each file
                // below; selected assemblies are looked up here.
                sourcePath = TargetFilePath;

                DirectoryInfo dirTarget = new DirectoryInfo(Path.Combine(TargetFilePath, culture.Name));
                if (!(dirTarget.Exists))
                {
                    Log("CultureGen Create target directory " + dirTarget.FullName);
                    dirTarget.Create();
                }
                else
                {
                    Log("CultureGen target directory already exists: " + dirTarget.FullName);
                }

                // Subfolders are not copied here; only the Help branch below handles one. Existing
                // files are overwritten.
                for (int i = 0; i < fi.Length; i++)
                {
                    TargetFilePath = Path.Combine(dirTarget.FullName, fi[i].Name);
                    try
                    {
                        Log("CultureGen Copy File " + fi[i].Name);
                        File.Copy(fi[i].FullName, TargetFilePath, true);
                        if ( alternateBaseTarget != null )
                        {
                            File.Copy(fi[i].FullName, Path.Combine( alternateBaseTarget.FullName, fi[i].Name), true );
                        }
                    }
                    catch (Exception xe)
                    {
                        Log(string.Format( @"Copy Error for {0} of {1}",
                            TargetFilePath, xe.Message ));
                    }
                }

                // A source subfolder named Help, in any letter case, is copied to
                // TargetPath\Help\<culture> only when TargetPath\Help already exists.
                if (MySettings.IsWebApp)
                {
                    // Look for help files and copy them in
                    string balance;
                    DirectoryInfo[] subDir = cDir.GetDirectories();
                    for (int i = 0; i < subDir.Length; i++)
                    {
                        if (string.Compare(subDir[i].Name, "Help", true) == 0)
                        {
                            balance = Path.Combine(TargetPath, "Help");
                            if (Directory.Exists(balance))
                            {
                                balance = Path.Combine(balance, culture.Name);
                                Log("CultureGen: Copy help folder to " + balance);
                                CopyDirectory(subDir[i].FullName, balance);

                                if (alternateBaseTarget == null)
                                    break;

                                // alternateBaseTarget is <duplicate>\bin\<culture>, so two parents
                                // up is the duplicate root: C:\app\mirror\bin\fr-FR leads to
                                // C:\app\mirror\Help\fr-FR.
                                balance = alternateBaseTarget.Parent.Parent.FullName;
                                balance = Path.Combine(balance, "Help");
                                if (!(Directory.Exists(balance)))
                                    break;

                                balance = Path.Combine(balance, culture.Name);
                                CopyDirectory(subDir[i].FullName, balance);
                                break;
                            }
                            else
                            {
                                Log("CultureGen:  No Help folder in target " + TargetPath);
                            }
                        }
                    }
                }

                // Sort out the localized language
                TargetFilePath = Path.Combine( dirTarget.FullName, "Strings.xml");
                // Translations are read from the copy just placed in the target, so satellites are
                // built only when the source culture folder ships a Strings.xml.
                if (File.Exists(TargetFilePath))
                {
                    LoadResources(TargetFilePath);

                    // We now have any existing resource to replace in the satellite assembly
                    //
                    for (int i = 0; i < MySettings.SelectedFiles.Count; i++)
                    {

                        // Selected file names are relative to the base target folder kept in
                        // sourcePath.
                        TargetFilePath = Path.Combine(sourcePath, MySettings.SelectedFiles[i]);
                        if (File.Exists(TargetFilePath))
                        {
                            Assembly a = GetAssembly(TargetFilePath);
                            if (a != null)
                            {
                                // The satellite is saved into the folder CreateAssembly computes,
                                // which is the same folder as dirTarget, so the copy below reads
                                // it from there.
                                satelliteAssembly = Program.GenSatellite(a, culture);
                                if (!(string.IsNullOrEmpty(satelliteAssembly)))
                                {
                                    Log("CultureGen: Generated satellite assembly for " + TargetFilePath);

                                    // Need some error handling here since generation isn't it 'safe'
                                    //
                                    if (alternateBaseTarget != null)
                                    {
                                        try
                                        {
                                            // Mirrors the saved satellite into the duplicate
                                            // culture folder, overwriting any older one.
                                            TargetFilePath = Path.Combine(alternateBaseTarget.FullName, satelliteAssembly);
                                            satelliteAssembly = Path.Combine(dirTarget.FullName, satelliteAssembly);
                                            // the copy first checks that the file exists.
                                            if (File.Exists(satelliteAssembly))
                                            {
                                                File.Copy(satelliteAssembly, TargetFilePath, true);
                                            }
                                        }
                                        catch (Exception xe)
                                        {
                                            Log(string.Format("CultureGen.CopyFiles Error Copying Assembly {0} to {1}",
                                                satelliteAssembly, TargetFilePath));
                                            Log(xe.Message);
                                        }
                                    }
                                }
                                else
                                {
                                    Log("CultureGen: Unable to generate satellite assembly for " + TargetFilePath);
                                }
                            }
                            else
                            {
                                Log("CultureGen: Unable to load assembly " + TargetFilePath);
                            }
                        }
                        else
                        {
                            Log("CultureGen: Target Assembly not found - " + TargetFilePath );
                        }
                    }
                }

                // Also true when no Strings.xml was present and no satellite was built.
                bResult = true;

                // Main saves this locale after the form closes.
                MySettings.Locale = culture.Name;

            }
            catch (Exception xe)
            {
                Log(string.Format(@"CopyFiles Error: {0}", xe.Message));
            }
            return bResult;
        }

        /// <summary>
        /// Deletes the folder &lt;TargetPath&gt;\&lt;name&gt; with all its contents; only
        /// UnauthorizedAccessException is caught, so other IO errors reach the caller.
        /// </summary>
        public static void DeleteCulture(string name)
        {
            string targetPath = Path.Combine(TargetPath, name);
            if (Directory.Exists(targetPath))
            {
                try
                {
                    Directory.Delete(targetPath, true);
                }
                catch (UnauthorizedAccessException)
                {
                    Log("CultureGen:  Unable to delete existing language directory");
                }
            }
        }

        /// <summary>
        /// Appends a timestamped line to a fixed log file under the common application data folder,
        /// creating the folder first; each call opens and closes the file, and any failure is
        /// swallowed so logging never throws.
        /// </summary>
        public static void Log(string msg)
        {
            try
            {
                string lmsg = string.Format("{0} {1}\r\n", DateTime.Now.ToLongTimeString(), msg);
                string logdir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TorvoTix");
                if (!Directory.Exists(logdir))
                {
                    Directory.CreateDirectory(logdir);
                }
                File.AppendAllText(Path.Combine(logdir, "RPInstallLog.txt"), lmsg);

            }
            catch
            { }

        }


        /// <summary>
        /// Returns the cached assembly whose Location matches case-insensitively, otherwise loads
        /// the file by exact path and caches it; returns null and logs when loading fails.
        /// </summary>
        internal static Assembly GetAssembly(string fullName)
        {
            Assembly result = null;

            try
            {
                // see if this assembly is in list already

                foreach (Assembly a in Program.MyAssemblies)
                {
                    if (string.Compare(fullName, a.Location, true) == 0)
                    {
                        result = a;
                        break;
                    }
                }

                if (result == null)
                {
                    // LoadFile does no probing, so dependencies of this file are found through
                    // ResolveAssembly.
                    result = Assembly.LoadFile(fullName);
                    MyAssemblies.Add(result);
                    Log("Loaded Assembly " + fullName);
                }

            }
            catch (Exception xe)
            {
                Log(@"GetAssembly Error: " + xe.Message);
            }


            return result;
        }

        /// <summary>
        /// Defines a save-only dynamic assembly with the given name, version and culture whose save
        /// directory is &lt;target&gt;\&lt;culture&gt;, e.g. C:\app\bin\fr-FR for a web app at
        /// C:\app.
        /// </summary>
        private static AssemblyBuilder CreateAssembly(string name, string version, CultureInfo culture)
        {
            // Create a dynamic assembly in the current application domain,
            // and allow it to be saved to disk.
            string targetPath = TargetPath;
            if (MySettings.IsWebApp)
            {
                targetPath = Path.Combine(TargetPath,"bin");
            }

            AssemblyName aName = new AssemblyName();
            aName.Name = name;
            aName.CultureInfo = culture;
            aName.Version = new Version(version);

            AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(
                aName, AssemblyBuilderAccess.Save, Path.Combine(targetPath, culture.Name));
            return ab;
        }

        /// <summary>
        /// Builds &lt;Name&gt;.resources.dll for the culture from baseAsm's embedded .resources.
        /// Only string entries that have a translation in currentPairs are written. Untranslated
        /// entries are left out, so at run time they fall back to the main assembly. Returns the
        /// file name once saved, else null.
        /// </summary>
        private static string GenSatellite(Assembly baseAsm, CultureInfo culture)
        {
            AssemblyBuilder ab;
            IResourceWriter rw;

            bool resourcesAdded = false;

            string resourceName, resourceFullName;
            string s, t;


            // Unfortunately there is no easy way to update the existing satellite assemblies so this
            // iterates through all the resources in the main assembly and copies them forward to the new
            // one with substitutes for any changed appearance resources.
            //
            // Cannot use a stream-copy approach because the Satellites would not then have the Culture
            // tags applied which are needed.
            //
            string satelliteDLL = baseAsm.GetName().Name + ".resources";

            try
            {
                // The base assembly's version is reused because the resource manager looks for a
                // satellite matching that version.
                ab = CreateAssembly(satelliteDLL, baseAsm.GetName().Version.ToString(), culture);
                ModuleBuilder mb = ab.DefineDynamicModule(satelliteDLL + ".dll", satelliteDLL + ".dll", false);

                Log("Gen Satellite " + satelliteDLL);

                string[] rNames = baseAsm.GetManifestResourceNames();

                int index = 0;

                foreach (string r in rNames)
                {
                    // Only names containing ".resources" after the first character count;
                    // "App.MainForm.resources" gives the prefix "App.MainForm".
                    index = r.IndexOf(".resources");
                    if (index > 0)
                    {
                        try
                        {
                            // Can determine access for the resource here if needed
                            ManifestResourceInfo rInfo = baseAsm.GetManifestResourceInfo(r);

                            Stream manifestResourceStream = baseAsm.GetManifestResourceStream(r);
                            // the suite's .resources are preserialized; this reader takes that format and the plain one
                            System.Resources.Extensions.DeserializingResourceReader source = new System.Resources.Extensions.DeserializingResourceReader(manifestResourceStream);

                            s = r.Substring(0, index);
                            resourceFullName = s;
                            resourceFullName +=  @"." ;
                            // Builds "App.MainForm.fr-FR.resources", the culture-tagged name
                            // expected inside a satellite; the original name is passed as the
                            // resource description.
                            resourceFullName +=  culture.Name ;
                            resourceFullName += @".resources";
                            rw = mb.DefineResource(resourceFullName, r);

                            IDictionaryEnumerator enumerator = source.GetEnumerator();
                            bool b = false;

                            // Set as soon as any resource set is opened, so the satellite is saved
                            // even if no entry in it was translated.
                            resourcesAdded = true;

                            while (enumerator.MoveNext())
                            {
                                b = false;
                                resourceName = enumerator.Key.ToString();

                                // the first "$this.*" is the control name with the ".Text"
                                // embedded so cut off the lead
                                if (!resourceName.StartsWith(@">>") && !resourceName.EndsWith(".StyleXml"))
                                {
                                    if ((enumerator.Value is string))
                                    {
                                        t = ((string)enumerator.Value);

                                        // "$this.Text" in App.MainForm is looked up as
                                        // "App.MainForm.Text" and written back under "$this.Text",
                                        // so the satellite keeps the original entry name;
                                        // "btnOk.Text" is looked up as "App.MainForm.btnOk.Text".
                                        if (resourceName.StartsWith("$this."))
                                        {
                                            resourceName = resourceName.Substring(6);
                                            b = true;
                                        }

                                        resourceFullName = s + "." + resourceName;

                                        if (Program.currentPairs.ContainsKey(resourceFullName))
                                        {
                                            t = Convert.ToString(Program.currentPairs[resourceFullName]);
                                            if (b)
                                            {
                                                rw.AddResource("$this." + resourceName, t);
                                            }
                                            else
                                            {
                                                rw.AddResource(resourceName, t);
                                            }
                                        }
                                        else if( !string.IsNullOrEmpty( t) )
                                        {
                                            // Untranslated entries are logged only when the
                                            // original text is non-empty.
                                            Log("Missing value for token " + resourceName);
                                        }

                                        index++;
                                    }
                                }
                            }


                        }
                        catch (Exception xe)
                        {
                            // A failing resource set is logged and the remaining ones are still
                            // processed.
                            Log(string.Format("Error Reading Resources {0}: {1}", r, xe.Message));
                        }
                    }
                }

                if (resourcesAdded)
                {
                    // Written to the directory given to DefineDynamicAssembly in CreateAssembly.
                    ab.Save(satelliteDLL + ".dll");
                    return (satelliteDLL + ".dll");
                }


            }
            catch (Exception xe)
            {
                Log(string.Format("Unable to create satellite assembly {0}.  Error {1}", satelliteDLL, xe.Message));
            }
            return null;
        }

        /// <summary>
        /// Resets currentPairs to an empty table first, so a missing or unreadable file leaves
        /// GenSatellite with no translations instead of the previous culture's. Reads the file
        /// twice: once to get the declared encoding, then again with that encoding to deserialize.
        /// </summary>
        internal static void LoadResources(string fileName)
        {

            currentResources = null;
            currentPairs = new Hashtable();

            try
            {
                if (File.Exists(fileName))
                {
                    Log("Load Resource " + fileName);

                    XmlSerializer x = new XmlSerializer(typeof(ContactXML));
                    TextReader t = File.OpenText(fileName);
                    // need to pickup the endcoding type from the file since it may not
                    // be ASCII.  Get it out now
                    XmlTextReader reader = new XmlTextReader(t);
                    reader.XmlResolver = null;
                    // The first node read is the XML declaration when the file has one; without a
                    // declaration no encoding is found and UTF-8 is used.
                    reader.Read();
                    string enc = reader.GetAttribute("encoding");
                    reader.Close();

                    if (string.IsNullOrEmpty(enc ))
                    {
                        enc = Encoding.UTF8.WebName;
                    }

                    // An encoding name the platform does not know makes GetEncoding throw, which
                    // is logged and leaves the table empty.
                    t = new StreamReader(fileName, Encoding.GetEncoding(enc));
                    reader = new XmlTextReader(t);
                    reader.XmlResolver = null;

                    ContactXML localResources = (ContactXML)x.Deserialize(reader);
                    currentResources = new ContactXmlReader(localResources);
                    // These pairs are what GenSatellite looks up by "<resource base name>.<entry
                    // name>".
                    currentPairs = currentResources.GetPairs();
                    t.Close();

                    Log("Load Resource Complete Token Count = " + currentPairs.Count.ToString());
                }
            }
            catch (Exception xe)
            {
                Log( string.Format("LoadResources Error for {0}: {1}", fileName, xe.Message));
            }
        }
    }
}
