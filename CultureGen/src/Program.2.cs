/*
 * Builds localized satellite resource assemblies for chosen assemblies in a target folder, using
 * per-culture language folders as the source. Main calls PathFound, which finds the source folder
 * from the command line, a saved CultureSettings.xml or a folder dialog, picks a default culture
 * from the Control Panel setting, and fills Languages through LoadLanguages; then a form runs. For
 * one culture, CopyFiles copies that culture's folder into the target, loads Strings.xml into the
 * shared currentPairs table through LoadResources, and calls GenSatellite for each selected
 * assembly. After the form closes, the settings are written back and a region code is stored in
 * the registry. All state is held in static fields shared by these steps, and most failures are
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using Localization;
using Microsoft.Win32;
using System.Collections;

namespace CultureGen
{
    static class Program
    {
        /// <summary>
        /// Folder that receives the settings file, copied culture folders and generated satellites;
        /// PathFound sets it to the executing assembly's folder, or to the second command-line
        /// argument when one is given.
        /// </summary>
        internal static string TargetPath = string.Empty;

        /// <summary>
        /// Source folder that holds one subfolder per culture; it stays empty unless the command
        /// line, the settings file or the folder dialog supplies it.
        /// </summary>
        private static string path = string.Empty;
        /// <summary>
        /// Cache of assemblies loaded by GetAssembly, matched by file location so each file is
        /// loaded only once.
        /// </summary>
        internal static List<Assembly> MyAssemblies = new List<Assembly>();
        /// <summary>
        /// Maps "AssetName.Property" keys to translated text; LoadResources fills it and
        /// GenSatellite reads it, so it must be loaded before any satellite is generated.
        /// </summary>
        internal static Hashtable currentPairs = null;
        /// <summary>
        /// Stays null until a settings file is deserialized or a folder is picked in the dialog;
        /// Main saves settings only when it is non-null.
        /// </summary>
        internal static CultureSettings MySettings;
        internal static ContactXmlReader currentResources;

        /// <summary>
        /// Cultures that have a matching subfolder in the source path, ordered by display name.
        /// </summary>
        internal static List<CultureInfo> Languages = new List<CultureInfo>();

        /// <summary>
        /// Default culture name, replaced by a Control Panel match or by the Locale stored in the
        /// settings file.
        /// </summary>
        internal static string CurrentCulture = "en-US";
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER where SaveSettings writes the Region-Code value.
        /// </summary>
        private const string REG_KEY = "Software\\CALTETIX\\CALTETIX KTS Softphone";


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Log("CultureGen: " + Environment.CommandLine);
                if (PathFound())
                {
                    Log("CultureGen:  SourcePath = " + path);
                    // The handler is registered before the form runs, so assemblies loaded from
                    // TargetPath can have their dependencies resolved from that same folder.
                    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

                    frmCultureChoose f = new frmCultureChoose();
                    Application.Run(f);
                    if (MySettings != null)
                    {
                        // Same file name and folder that PathFound reads, so the next run picks up
                        // the saved source path and locale.
                        SaveSettings(TargetPath + "\\CultureSettings.xml");
                    }
                }
                else
                {
                    Log("CultureGen:  Unable to locate source path");
                }
            }
            catch (Exception ex)
            {
                Log("CultureGen Error: " + ex.ToString());
            }

        }

        /// <summary>
        /// Serializes MySettings to the given file, then records the locale's three-letter Windows
        /// language name in the registry; for example, Locale "en-US" is stored as "ENU". Any
        /// failure is logged and the method returns normally.
        /// </summary>
        private static void SaveSettings(string spath)
        {
            try
            {
                Log("CultureGen:  Save Culture Settings to " + spath);
                XmlSerializer serializer = new XmlSerializer(typeof(CultureSettings));
                StreamWriter outReader = File.CreateText(spath);
                serializer.Serialize(outReader, MySettings);
                outReader.Close();
                // CreateSubKey opens the key if it already exists, or creates it if it does not.
                RegistryKey rKey = Registry.CurrentUser.CreateSubKey(Program.REG_KEY);
                if (rKey != null)
                {
                    CultureInfo culture = CultureInfo.GetCultureInfo(MySettings.Locale);
                    if (culture != null)
                    {
                        rKey.SetValue("Region-Code", culture.ThreeLetterWindowsLanguageName, RegistryValueKind.String);
                    }
                    rKey.Close();
                }


            }
            catch (Exception ex)
            {
                Log("SaveSettings Error: " + ex.Message);
            }

        }

        /// <summary>
        /// Decides where the language folders live and returns true only when LoadLanguages finds
        /// at least one culture subfolder. Sources are applied in order: command-line argument,
        /// then a SourcePath from the settings file that exists on disk, then a folder dialog. Any
        /// command-line argument sets noPrompt, which suppresses both the dialog and the error
        /// message box.
        /// </summary>
        private static bool PathFound()
        {
            bool found = false;
            bool noPrompt = false;

            string[] args = Environment.GetCommandLineArgs();
            string fallbackPath = Application.StartupPath;
            if (args.Length > 1)
            {
                // args[0] is the executable, so args[1] is the source path and args[2], when
                // present, overrides TargetPath.
                noPrompt = true;
                path = args[1].Trim();

                //normalize the path
                if (!string.IsNullOrEmpty(path) && (path[path.Length - 1] == '\u0022'))
                {
                    // A quoted argument that ends in a backslash, such as "C:\Src\", reaches the
                    // program as C:\Src" because the backslash escapes the closing quote, so the
                    // stray quote is removed here.
                    path = path.Substring(0, path.Length - 1);
                }

                if (!string.IsNullOrEmpty(path) && (path[path.Length - 1] == Path.PathSeparator))
                {
                    path = path.Substring(0, path.Length - 1);
                }

                if (path.Length <= 0)
                {
                    Log("CultureGen:  Input source path is empty");
                }
                else
                {
                    Log("CultureGen:  Set source path to " + path);
                    // fallbackPath takes the user's path so that a missing Language subfolder
                    // falls back to the given folder itself, not to the startup folder.
                    fallbackPath = path;
                }
            }

            if (!string.IsNullOrEmpty(path))
            {
                Log("CultureGen:  Check for source path [" + path + "]");

                if (Directory.Exists(path))
                {
                    // A "Language" subfolder is preferred; for example, C:\Src becomes
                    // C:\Src\Language when that folder exists.
                    path = Path.Combine(path, "Language");
                    if (!Directory.Exists(path))
                    {
                        Log("CultureGen:  No 'Language' sub folder found");
                        path = fallbackPath;
                    }
                    else
                    {
                        Log("CultureGen:  Using Language sub folder");
                    }
                }
                else
                {
                    Log("CultureGen:  Source Directory does not exist: [" + path + "]");
                }
            }
            Log("CultureGen:  Source path = " + path);

            //Check the Control Panel language setting
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\International", false);
            if (key != null)
            {
                string iLang = (string)key.GetValue("sLanguage", string.Empty);
                if (iLang.Length > 0)
                {
                    // The Control Panel sLanguage value is a three-letter Windows language name,
                    // so it is compared case-insensitively against every installed culture's name
                    // of that form.
                    CultureInfo[] ar = (CultureInfo[])CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);

                    for (int i = 0; i < ar.Length; i++)
                    {
                        if (string.Compare(iLang, ar[i].ThreeLetterWindowsLanguageName, true) == 0)
                        {
                            // Only a culture that differs from the current UI culture changes
                            // CurrentCulture; the loop stops at the first match either way.
                            if (CultureInfo.CurrentUICulture != ar[i])
                            {
                                CurrentCulture = ar[i].Name;
                                Log(string.Format("Using culture match from Control Panel {0}", CurrentCulture));
                                break;
                            }
                            else
                            {
                                Log(string.Format("Current Culture {0} is the Control Panel culture", ar[i].Name));
                                break;
                            }

                        }
                    }


                }
                key.Close();
            }

            //Find the target path, normally the main executable folder
            Assembly asm = Assembly.GetExecutingAssembly();
            // TargetPath defaults to the folder of this executable, because satellite assemblies
            // are generated next to the assemblies they localize.
            FileInfo tpInfo = new FileInfo(asm.Location);
            TargetPath = tpInfo.Directory.FullName;
            if (args.Length > 2)
            {   //there is an override for the target path
                TargetPath = args[2];
            }
            Log("CultureGen:  Target path = " + TargetPath);

            //Check for a configuration settings file in the target path
            string settingsFile = Path.Combine(TargetPath, "CultureSettings.xml");
            if (File.Exists(settingsFile))
            {
                try
                {
                    Log("CultureGen:  Load settings from " + settingsFile);
                    XmlSerializer serializer = new XmlSerializer(typeof(CultureSettings));
                    StreamReader reader = File.OpenText(settingsFile);
                    XmlTextReader xReader = new XmlTextReader(reader);
                    // Setting the resolver to null stops the reader from fetching any external DTD
                    // or entity referenced by the settings file.
                    xReader.XmlResolver = null;
                    // If the root element does not match CultureSettings, the file is ignored and
                    // MySettings stays null.
                    if (serializer.CanDeserialize(xReader))
                    {
                        MySettings = serializer.Deserialize(xReader) as CultureSettings;
                        if (!string.IsNullOrEmpty(MySettings.SourcePath))
                        {
                            if (Directory.Exists(MySettings.SourcePath))
                            {
                                // A SourcePath saved in the settings file replaces the
                                // command-line or default path, but only when that folder still
                                // exists.
                                path = MySettings.SourcePath;
                                Log("CultureGen:  Use source path from settings of " + path);
                            }
                            else
                            {   //Can't locate the source path from the settings, use the current source path
                                MySettings.SourcePath = path;
                            }
                        }
                        else
                        {   //Set the source path to the current source path
                            MySettings.SourcePath = path;
                        }
                        // The saved locale replaces any culture found in the Control Panel.
                        CurrentCulture = MySettings.Locale;
                    }


                    xReader.Close();
                    reader.Close();
                }
                catch (Exception ex)
                {
                    Log("Load Settings Error: " + ex.Message);
                }
            }
            else
            {
                Log("CultureGen:  No settings file found at " + settingsFile);            
            }

            if (Directory.Exists(path))
            {
                found = LoadLanguages(path);
            }
            else
            {
                Log("CultureGen:  Source path not found " + path);
            }
            // The dialog is shown only for an interactive launch (no arguments); when no settings
            // were loaded, a new CultureSettings object is created to hold the chosen path.
            if (!found && !noPrompt)
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.SelectedPath = Application.StartupPath;

                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK)
                {
                    path = dlg.SelectedPath;
                    if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                    {
                        if (MySettings == null)
                        {
                            MySettings = new CultureSettings();
                            MySettings.Locale = CurrentCulture;
                        }
                        MySettings.SourcePath = path;
                        found = LoadLanguages(path);
                    }
                }

            }

            if (!found && !noPrompt)
            {
                MessageBox.Show("No language directory specified.  The application will exit.", "Language Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return found;
        }

        /// <summary>
        /// Clears Languages, then checks every known culture with a non-empty name for a subfolder
        /// of the same name (for example "de-DE") under the given path. Matches are gathered in a
        /// SortedList keyed by display name, so Languages ends up in alphabetical display order.
        /// Returns true if at least one matching folder exists.
        /// </summary>
        internal static bool LoadLanguages(string path)
        {
            bool retval = false;
            Languages.Clear();
            Log("CultureGen:  Load language subfolders from " + path);

            DirectoryInfo di = new DirectoryInfo(path);
            DirectoryInfo[] languageDirectories = di.GetDirectories();

            CultureInfo[] culture = CultureInfo.GetCultures(CultureTypes.AllCultures);
            SortedList<string, CultureInfo> Sorted = new SortedList<string, CultureInfo>();

            for (int i = 0; i < culture.Length; i++)
            {
                CultureInfo ci = culture[i];
                // The invariant culture has an empty name and would map to the folder itself, so
                // it is skipped.
                if (!string.IsNullOrEmpty(ci.Name))
                {

                    string name = Path.Combine(path, ci.Name);
                    if (Directory.Exists(name))
                    {
                        Sorted.Add(ci.DisplayName, ci);
                        retval = true;
                        Log("CultureGen:  Found language folder for " + ci.Name);
                    }
                }
            }

            foreach (KeyValuePair<string, CultureInfo> kvp in Sorted)
            {

                Languages.Add(kvp.Value);
            }


            // When no folder matches a culture name, the existing subfolder names are logged to
            // help show why the folder was rejected.
            if (!retval)
            {
                di = new DirectoryInfo(path);
                DirectoryInfo[] fdf = di.GetDirectories();
                if (fdf == null || fdf.Length == 0)
                {
                    Log("CultureGen:  No subfolders found for languages");
                }
                else
                {
                    for (int i = 0; i < fdf.Length; i++)
                    {
                        Log("CultureGen:  Found non-locale subfolder " + fdf[i].Name);
                    }
                }

            }

            return retval;
        }

        /// <summary>
        /// Resolve a requested assembly to a DLL of the same name in the target path.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly result = null;
            try
            {
                string fileName = args.Name;
                Program.Log("ResolveAssembly " + fileName);
                if (fileName.IndexOf(',') > 0)
                {   //The name is more than the file name
                    fileName = fileName.Substring(0, args.Name.IndexOf(',')).Trim();
                }
                if (TargetPath.Length > 0)
                {
                    fileName = Path.Combine(TargetPath, fileName);
                }
                
                if(File.Exists(fileName + ".dll"))
                {
                    fileName = fileName + ".dll";
                    Program.Log("Load DLL " + fileName);
                    result = Assembly.LoadFrom(fileName);
                }

            }
            catch { }
            return result;
        }

        /// <summary>
        /// Copies SourcePath\culture into TargetPath\culture, overwriting existing files and
        /// logging any file that fails. If Strings.xml is present after the copy, it loads the
        /// translations and generates a satellite for each selected file that exists in TargetPath.
        /// Returns true and records the culture in MySettings.Locale whenever the method reaches
        /// its end, even when no Strings.xml was found. MySettings must be non-null; otherwise the
        /// exception is logged and the method returns false.
        /// </summary>
        public static bool CopyFiles(CultureInfo culture)
        {
            bool retval = false;
            try
            {
                DirectoryInfo sInfo = new DirectoryInfo(Path.Combine(MySettings.SourcePath, culture.Name));
                string ta;

                FileInfo[] files = sInfo.GetFiles();
                DirectoryInfo tInfo = new DirectoryInfo(Path.Combine(TargetPath, culture.Name));
                if (!tInfo.Exists)
                {
                    tInfo.Create();
                }
                for (int i = 0; i < files.Length; i++)
                {
                    ta = Path.Combine(tInfo.FullName, files[i].Name);
                    try
                    {
                        File.Copy(files[i].FullName, ta, true);
                    }
                    catch (Exception ex)
                    {
                        Program.Log(string.Format("Copy Error for {0} of {1}", ta, ex.Message));
                    }
                }

                //Now gen the satellite assemblies
                ta = Path.Combine(tInfo.FullName, "Strings.xml");
                // Strings.xml is read from the target copy, so it reflects the files just copied.
                if (File.Exists(ta))
                {
                    // LoadResources must run first because GenSatellite looks up each translation
                    // in currentPairs.
                    LoadResources(ta);

                    //apply this to the assemblies
                    for (int i = 0; i < Program.MySettings.SelectedFiles.Count; i++)
                    {
                        ta = Path.Combine(Program.TargetPath, Program.MySettings.SelectedFiles[i]);

                        if (File.Exists(ta))
                        {
                            Assembly asm = GetAssembly(ta);
                            if (asm != null)
                            {
                                GenSatellite(asm, culture);
                            }
                        }
                    }
                }

                retval = true;
                MySettings.Locale = culture.Name;
            }
            catch (Exception ex)
            {
                Log(string.Format("CopyFiles Error: {0}", ex.Message));
            }

            return retval;
        }

        /// <summary>
        /// Removes TargetPath\name and everything under it. Only UnauthorizedAccessException is
        /// caught; other exceptions, such as an IOException, reach the caller.
        /// </summary>
        public static void DeleteCulture(string name)
        {
            string strPath = Path.Combine(TargetPath, name);
            if (Directory.Exists(strPath))
            {
                try
                {
                    Directory.Delete(strPath, true);
                }
                catch (UnauthorizedAccessException)
                {   //files locked or something
                    Program.Log("CultureGen:  Unable to delete existing language directory");
                }
            }
        }


        /// <summary>
        /// Appends a timestamped line to a log file in a subfolder of the common application data
        /// folder, creating that subfolder when needed. Every error is swallowed, so logging never
        /// throws into the caller.
        /// </summary>
        public static void Log(string msg)
        {
            try
            {
                string text = string.Format("{0} {1}\r\n", DateTime.Now.ToLongTimeString(), msg);
                string strPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorvoTix");
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                File.AppendAllText(Path.Combine(strPath, "RPInstallLog.txt"), text);
            }
            catch { }
        }


        /// <summary>
        /// Load the assembly and put it on an assemblies list
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        static internal Assembly GetAssembly(string fullName)
        {
            Assembly asmR = null;
            try
            {
                foreach (Assembly asm in Program.MyAssemblies)
                {
                    if (string.Compare(fullName, asm.Location, true) == 0)
                    {
                        asmR = asm;
                        break;
                    }
                }
                if (asmR == null)
                {
                    asmR = Assembly.LoadFile(fullName);
                    Program.MyAssemblies.Add(asmR);
                    Log("Loaded Assembly " + fullName);
                }
            }
            catch (Exception ex)
            {
                Log("GetAssembly Error: " + ex.Message);
            }
            return asmR;
        }


        /// <summary>
        /// Create a new assembly used for locales
        /// </summary>
        /// <param name="name">file name of the assembly</param>
        /// <param name="version"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        private static AssemblyBuilder CreateAssembly(string name, string version, CultureInfo culture)
        {
            AssemblyName aName = new AssemblyName();
            aName.Name = name;
            aName.CultureInfo = culture;
            aName.Version = new Version(version);

            AssemblyBuilder aBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(aName,
                AssemblyBuilderAccess.Save, Path.Combine(TargetPath, culture.Name));

            return aBuilder;
        }



        /// <summary>
        /// Generate a new satellite assembly for the specified base assembly in the target path
        /// </summary>
        /// <param name="baseAsm"></param>
        /// <param name="culture"></param>
        private static void GenSatellite(Assembly baseAsm, CultureInfo culture)
        {
            AssemblyBuilder aBuilder;
            IResourceWriter resourceWriter;

            bool resourceFound = false;

            string name = baseAsm.GetName().Name + ".resources";

            try
            {
                aBuilder = CreateAssembly(name, baseAsm.GetName().Version.ToString(), culture);
                // The module file name matches the name passed to Save below, so the saved
                // assembly is a single file.
                ModuleBuilder mBuilder = aBuilder.DefineDynamicModule(name + ".dll", name + ".dll");

                string[] juds = baseAsm.GetManifestResourceNames();
                Program.Log("Gen Satellite " + name);
                string resName;
                string rValue;

                int i = 0;

                foreach (string res in juds)
                {
                    i = res.IndexOf(".resources");
                    // Only resource names with ".resources" after the first character are
                    // processed; the text before it (for example "MyApp.Form1") is the asset name
                    // used to build translation keys.
                    if (i > 0)
                    {

                        try
                        {
                            ManifestResourceInfo x = baseAsm.GetManifestResourceInfo(res);
                            Stream rStream = baseAsm.GetManifestResourceStream(res);
                            ResourceReader rr = new ResourceReader(rStream);

                            string assetName = res.Substring(0, i);
                            string newName = assetName;
                            newName += ".";
                            newName += culture.Name;
                            newName += ".resources";
                            resourceWriter = mBuilder.DefineResource(newName, res);

                            IDictionaryEnumerator ide = rr.GetEnumerator();
                            bool x1 = false;
                            // Set as soon as a resource is opened, so the assembly is saved even
                            // if no entry in it is translated.
                            resourceFound = true;
                            while (ide.MoveNext())
                            {
                                x1 = false;

                                resName = ide.Key.ToString();
                                // Keys that start with ">>", keys that end in ".StyleXml" and
                                // values that are not strings are not copied to the satellite.
                                if (!resName.StartsWith(">>") && !resName.EndsWith(".StyleXml") && ide.Value is string)
                                {
                                    rValue = ide.Value.ToString();
                                    if (resName.StartsWith("$this."))
                                    {
                                        // "$this.Text" is looked up as "MyApp.Form1.Text", but the
                                        // flag restores the "$this." prefix so the satellite key
                                        // matches the base resource key.
                                        resName = resName.Substring(6);
                                        x1 = true;
                                    }
                                    newName = assetName + "." + resName;
                                    if (currentPairs.ContainsKey(newName))
                                    {
                                        rValue = Convert.ToString(currentPairs[newName]);
                                        if (x1)
                                        {
                                            resourceWriter.AddResource("$this." + resName, rValue);
                                        }
                                        else
                                        {
                                            resourceWriter.AddResource(resName, rValue);
                                        }
                                    }
                                    else
                                    {
                                        // Entries with an empty base value are skipped without
                                        // logging, because there is nothing to translate.
                                        if (!string.IsNullOrEmpty(rValue))
                                        {
                                            Log("Missing value for token " + resName);
                                        }
                                    }
                                    i++;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log(string.Format("Error Reading Resources {0}: {1}", res, ex.Message));
                        }
                    }
                }
                if (resourceFound)
                {
                    aBuilder.Save(name + ".dll");
                }

            }
            catch (Exception ex)
            {
                Log(string.Format("Unable to create satellite assembly {0}.  Error {1}", name, ex.Message));
            }
        }//GenSatellite

        /// <summary>
        /// Resets currentPairs to an empty table, then deserializes the file as ContactXML and
        /// replaces currentPairs with the pairs from the wrapping ContactXmlReader. If the file is
        /// missing or fails to load, the table stays empty, so GenSatellite finds no translations
        /// and only logs missing values.
        /// </summary>
        internal static void LoadResources(string fileName)
        {
            currentResources = null;
            currentPairs = new Hashtable();
            try
            {
                if (File.Exists(fileName))
                {
                    Program.Log("Load Resource " + fileName);
                    XmlSerializer xs = new XmlSerializer(typeof(ContactXML));
                    TextReader reader = File.OpenText(fileName);
                    XmlTextReader xr = new XmlTextReader(reader);
                    xr.XmlResolver = null;
                    // The first read stops at the XML declaration, so the encoding it declares
                    // (for example encoding="utf-16") can be used to open the file a second time
                    // with the right decoder.
                    xr.Read();
                    string enc = xr.GetAttribute("encoding");
                    xr.Close();
                    if (string.IsNullOrEmpty(enc))
                    {
                        // The fallback is the encoding's web name, which Encoding.GetEncoding
                        // accepts as a name.
                        enc = Encoding.UTF8.WebName;
                    }
                    // Encoding.GetEncoding throws on an unknown name; the outer catch logs this,
                    // and the pairs table is left empty.
                    reader = new StreamReader(fileName, Encoding.GetEncoding(enc));
                    xr = new XmlTextReader(reader);
                    xr.XmlResolver = null;
                    ContactXML fd = (ContactXML)xs.Deserialize(xr);
                    currentResources = new ContactXmlReader(fd);
                    currentPairs = currentResources.GetPairs();
                    reader.Close();
                    Log("Load Resource Complete");
                }
            }
            catch (Exception ex)
            {
                Log(string.Format("LoadResources Error for {0}: {1}", fileName, ex.Message));
            }
        }




    }
}
