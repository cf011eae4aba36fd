/*
 * Runs as an installer custom action: the setup engine calls Install, Commit, Rollback and
 * Uninstall, and each reads switches such as Product, AddIn, Service, SourceCfg, Silent, Prereq
 * and Upgrade from Context.Parameters. Initialize has to run first in each phase, because it fixes
 * the static binPath and loads the localized strings that the prompts and file checks then use.
 * Commit creates the shared data folder and opens its access, optionally copies a chosen
 * Settings.xml and registers the add-in loader. Depending on Service, it then either sets the XML
 * port or copies the plug-in and checks Flash. Uninstall reverses the registration, optionally
 * deletes data, and may launch removal of a prerequisite package. Every step writes to one
 * append-only log and catches its own errors, so the setup is never stopped.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Configuration.Install;
using System.ComponentModel;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using Localization;
using Constants;
using WinUtils;

namespace CustomInstaller
{
    /// <summary>
    /// RunInstaller(true) lets the setup tooling find this class by reflection and call its
    /// overrides.
    /// </summary>
    [RunInstaller(true)]
    public class MyProjectInstaller : Installer
    {
        /// <summary>
        /// File name of the plug-in that CheckACT copies from the startup folder into the Plugins
        /// folder under the ACT install path.
        /// </summary>
        private const String ACT_PLUGIN = "DtermACTPlugin.dll" ;
        /// <summary>
        /// Folder holding this assembly, shared by every method that looks up files next to it;
        /// empty means it is not yet resolved. Being static, it is kept across calls within one
        /// process.
        /// </summary>
        internal static String binPath = String.Empty ;
        internal static String product = String.Empty ;
        /// <summary>
        /// Set by Initialize before its own work, so that work runs once per process.
        /// </summary>
        internal static bool init = false ;
        /// <summary>
        /// Suffixes joined to the CommonApplicationData path by plain string concatenation, which
        /// is why they start with a backslash, e.g. C:\ProgramData + DATA_PATH. The SVC_ pair is
        /// used when the Service parameter is present.
        /// </summary>
        internal const string DATA_PATH = "\\Fabrikam-i\\PC Phone" ;
		internal const string SVC_DATA_PATH = "\\Fabrikam-i\\Shared Services";
		/// <summary>
		/// Older data folder names, which Uninstall deletes along with the current ones when the
		/// user agrees to remove data.
		/// </summary>
		internal const string OLD_DATA = "\\Cygnus Application Suite\\PC Phone";
        internal const string OLD_SVC_DATA = "\\Cygnus Application Suite\\SharedServices";

        #region External Methods
        /// <summary>
        /// Native entry points of the add-in loader, called by RegisterAddIn and UnregisterAddIn
        /// only after adxloader.dll is found in binPath.
        /// </summary>
        [DllImport("AdxLoader.dll", EntryPoint="DllRegister")]
        private static extern void DllRegister() ;

        [DllImport("AdxLoader.dll", EntryPoint = "DllUnregister")]
        private static extern void DllUnregister();
        #endregion

        #region Support Methods
        /// <summary>
        /// Determine the application path
        /// </summary>
        internal void SetBinpath()
        {
            // Computed only while still empty, so a value already set by Initialize is kept.
            if (String.IsNullOrEmpty(binPath))
            {
                String appPath = Application.StartupPath;
                Assembly a = Assembly.GetExecutingAssembly();
                string codebaseLocation = a.CodeBase;
                if (codebaseLocation.StartsWith("file:"))
                {
                    codebaseLocation = codebaseLocation.Substring(8);
                }
                FileInfo fi = new FileInfo(codebaseLocation);
                appPath = fi.Directory.FullName;
                binPath = appPath;
            }
        }
        #endregion

        #region Class overrides
        /// <summary>
        /// Override of the standard class Install method
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            try
            {
                // The standard Installer work, including any nested installers, is done before the
                // custom steps.
                base.Install(stateSaver);

                // Resolves binPath and loads the localized strings that CheckOutlook's message box
                // needs.
                Initialize();

                // Context.Parameters holds the name=value pairs passed to this custom action;
                // Product is used here only for the log line.
                if (Context.Parameters.ContainsKey("Product"))
                {
                    product = Context.Parameters["Product"];
                }

                Log(String.Format("CustomAction.Install Date {0} for {1}", DateTime.Now.ToShortDateString() , product)) ;

                // Only the presence of the AddIn key matters, not its value. At this point the
                // step only waits for OUTLOOK to close; registration happens in Commit.
                if (Context.Parameters.ContainsKey("AddIn"))
                {
                    CheckOutlook();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure here does not stop the setup.
                Log(String.Format("CustomAction.Install Error {0}", ex.Message));
            }
        }

        /// <summary>
        /// Checka to see if Outlook is running
        /// </summary>
        internal void CheckOutlook()
        {
            // One snapshot of the process list, refreshed only after the user presses OK, so each
            // round re-checks the live state.
            Process[] list = Process.GetProcesses();
            bool FoundRunningProcess = true;
            Log("CheckOutlook");

            // Repeats until no process named OUTLOOK (matched case-insensitively) is found or the
            // user presses Cancel. Cancel only ends the wait, and the caller goes on either way.
            while (FoundRunningProcess)
            {
                FoundRunningProcess = false;
                for (int i = 0; i < list.Length; i++)
                {
                    if ((String.Compare(list[i].ProcessName, "OUTLOOK", true) == 0))
                    {
                        FoundRunningProcess = true;
                        break;
                    }
                }
                if (FoundRunningProcess)
                {
                    Log("CheckOutlook:  Found running process");
                    DialogResult res = MessageBox.Show(Strings.GetString("Outlook_Running"), Strings.GetString("AddinName"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);
                    if (res != DialogResult.OK)
                    {
                        break;
                    }
                    list = Process.GetProcesses();
                }
            }
        }

        /// <summary>
        /// Register the Adx file for Outlook
        /// </summary>
        internal void RegisterAddIn()
        {
            try
            {
                // Same path resolution as SetBinpath, done inline so the method also works when
                // called before Initialize.
                if (String.IsNullOrEmpty(binPath))
                {
                    string appPath = Application.StartupPath;
                    Assembly a = Assembly.GetExecutingAssembly();
                    string codebaseLocation = a.CodeBase;
                    if (codebaseLocation.StartsWith("file:"))
                    {
                        codebaseLocation = codebaseLocation.Substring(8);
                    }
                    FileInfo fi = new FileInfo(codebaseLocation);
                    appPath = fi.Directory.FullName;
                    binPath = appPath;
                }

				// The native DllRegister is called only when the loader file sits in the install
				// folder; otherwise the missing path is just logged.
				string adxFile = Path.Combine(binPath, "adxloader.dll");
				if (File.Exists(adxFile))
				{
					Log("CustomAction.RegisterAddIn");
					DllRegister();
				}
				else
				{
					Log(String.Format("CustomAction.RegisterAddIn:  {0} not found", adxFile));
				}
            }
            catch (Exception ex)
            {
                // A failure in the native call is logged and swallowed, so Commit continues with
                // its remaining checks.
                Log("CustomAction.RegisterAddin: ADX Register Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Unregister the ADX DLL
        /// </summary>
        internal void UnregisterAddIn()
        {
            try
            {
                if (String.IsNullOrEmpty(binPath))
                {
                    string appPath = Application.StartupPath;
                    Assembly a = Assembly.GetExecutingAssembly();
                    string codebaseLocation = a.CodeBase;
                    if (codebaseLocation.StartsWith("file:"))
                    {
                        codebaseLocation = codebaseLocation.Substring(8);
                    }
                    FileInfo fi = new FileInfo(codebaseLocation);
                    appPath = fi.Directory.FullName;
                    binPath = appPath;
                }

				// Mirrors RegisterAddIn: DllUnregister runs only when adxloader.dll is present in
				// binPath.
				string adxFile = Path.Combine(binPath, "adxloader.dll");
				if (File.Exists(adxFile))
				{
					Log("CustomAction.UnregisterAddIn");
					DllUnregister();
				}
				else
				{
					Log(String.Format("CustomAction.UnregisterAddIn:  {0} not found", adxFile ));
				}
            }
            catch (Exception ex)
            {
                Log("CustomAction.UnregisterAddin:  ADX Unregister Error:  " + ex.Message);
            }
        }

        /// <summary>
        /// Ovveride of the installer Commit method
        /// </summary>
        /// <param name="savedState"></param>
        public override void Commit(IDictionary savedState)
        {
            // bSvc records whether the Service parameter chose the service data folder; at the end
            // it selects CheckPort instead of CheckACT and CheckFlash.
            bool bOk = false ;
            bool bSvc = false ;
            try
            {
                // Base commit runs first, then Initialize, because the later prompts use localized
                // strings and binPath.
                base.Commit(savedState);

                Initialize();

                if (Context.Parameters.ContainsKey("Product"))
                {
                    product = Context.Parameters["Product"];
                }

                Log("CustomAction.Commit " + product);

            // Ensure the Trialcheck Install Date is set
                TrialCheck check = new TrialCheck(TrialCheck.TrialApps.CygnusDesktop);
                // The returned date is only written to the log here.
                DateTime dt = check.SetInstallDate();
                Log(String.Format("Set Install Date to {0}", dt));

                // The folder and settings steps have their own try, so a failure there still lets
                // add-in registration and the final checks run.
                try
                {
                    string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					if (Context.Parameters.ContainsKey("Service"))
					{
                        folderPath += SVC_DATA_PATH;
                        bSvc = true;
					}
					else
					{
						folderPath += DATA_PATH ;
					}
                    bOk = true ;

                    // CreateDirectory also creates any missing parent folders.
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                // Add Modify access for Everyone to the data folder regardless
                // of install directory (Vista)
                    if (bOk)
                    {
                        AddFullControl(folderPath);
                    }

                // Create the setting.xml file from the prompted file if it exists
                    if (Context.Parameters.ContainsKey("SourceCfg"))
                    {
                        // SourceCfg only gates the prompt: the named file must exist, but the file
                        // actually copied is whatever the user picks in the dialog.
                        string sourceFile = Context.Parameters["SourceCfg"];
                        bool bSourceExists = File.Exists(sourceFile);
                        if (bSourceExists)
                        {
                            // folderPath now names the target file. The prompt appears only when
                            // Settings.xml is missing, so an existing one is left untouched.
                            folderPath = Path.Combine(folderPath, "Settings.xml");
                            if (!File.Exists(folderPath))
                            {
                                Log("CustomInstaller.Commit:  Prompt for Settings.xml master");
                                // res starts as Yes, so the file dialog is shown directly.
                                DialogResult res = DialogResult.Yes;
                                if (res == DialogResult.Yes)
                                {
                                    OpenFileDialog dlg = new OpenFileDialog();
                                    dlg.FileName = "Settings.xml";
                                    dlg.DefaultExt = ".xml";
                                    // The filter lists only files named Settings.xml.
                                    dlg.Filter = "Settings file (Settings.xml) | Settings.xml";
                                    dlg.FilterIndex = 1;
                                    dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                                    // A copy is made only when the dialog returns OK and the
                                    // picked file exists. On Cancel no Settings.xml is created.
                                    res = dlg.ShowDialog();
                                    if (res == DialogResult.OK)
                                    {
                                        if (File.Exists(dlg.FileName))
                                        {
                                            File.Copy(dlg.FileName, folderPath, true);
                                        }
                                    }
                                }
                                else
                                {
                                    Log("CustomInstall.Commit:  Skip prompt for master settings file");
                                }
                            }
                            else
                            {
                                Log("CustomInstaller.Commit:  Settings.xml file already exists");
                            }
                        }
                        else
                        {
                            Log(String.Format("CustomInstaller.Commit:  {0} does not exist", sourceFile));
                        }
                    }
                    else
                    {
                        Log("CustomInstaller.Commit:  Skip Settings prompt");
                    }
                }
                catch (Exception ex)
                {
                    Log("CustomAction.Commit:  Create directory error: " + ex.Message);
                }

                // Registration comes after the data folder work and after waiting for OUTLOOK to
                // close.
                if (Context.Parameters.ContainsKey("AddIn"))
                {
                    CheckOutlook();
                    RegisterAddIn();
                }

				// Service installs get the XML port prompt; all others get the plug-in copy and
				// the Flash check.
				if (bSvc)
				{
            // Check to see if the port exists
					CheckPort();
				}
				else
				{
                // Check for ACT and the Cygnus Plugin
                    CheckACT();

            // Check to see that we have Flash
                    CheckFlash();
				}
            }
            catch (Exception ex)
            {
                // An error outside the inner try skips the rest of Commit and is logged with its
                // stack trace, but it is not rethrown.
                Log("CustomAction.Commit Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        internal void CheckFlash()
        {
            try
            {
                Log("CustomInstall.CheckFlash");

            // Get the Config.ini
                SetBinpath();
                string ini = Path.Combine(binPath, "config.ini");
                if (File.Exists(ini))
                {
                    IniFile iniFile = new IniFile(ini);
                    // DataConference defaults to false, so the Flash check runs only when the
                    // feature is switched on. PbxType is used only to pick the message caption.
                    bool DataConf = iniFile.ReadBoolean("Features", "DataConference", false);
                    String region = iniFile.ReadString("Connection", "PbxType", "SV8100");
                    if(DataConf)
                    {
                        bool FlashInstalled = false;
                        // The CurVer default value names the current ProgID, e.g.
                        // ShockwaveFlash.ShockwaveFlash.10. The text after the last dot, 10, is
                        // parsed, and any value of 9 or more counts as installed.
                        RegistryKey flash = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("ShockWaveFlash.ShockWaveFlash\\CurVer", false);
                        if (flash != null)
                        {
                            String flashVal = flash.GetValue("", String.Empty).ToString();
                            Log("CustomInstall.CheckFlash:  Current Flash ProgID = " + flashVal);
                            int pos = flashVal.LastIndexOf('.');
                            // pos > 0 also skips an empty value or one without a dot, leaving
                            // FlashInstalled false.
                            if (pos > 0)
                            {
                                flashVal = flashVal.Substring(pos + 1);
                                int nFlashVer = 0;
                                if (Int32.TryParse(flashVal, out nFlashVer))
                                {
                                    if (nFlashVer >= 9)
                                    {
                                        Log("CustomInstall.CheckFlash:  Current Flash version is " + nFlashVer.ToString());
                                        FlashInstalled = true;
                                    }
                                }
                            }
                            flash.Close();
                        }
                        else
                        {
                            Log("CustomInstall.CheckFlash:  No ProgID for ShockWaveFlash\\ShockWaveFlash");
                        }
                        // A missing key, an unparsable suffix or a version below 9 all lead to
                        // this warning. The warning only informs, and the install goes on.
                        if (!FlashInstalled)
                        {
                            // Drop the flash message here
                            String msg = Strings.Format("{0}\r\n\r\n{1}\r\n{2}\r\n{3}", Strings.GetString("NO_FLASH1"), Strings.GetString("NO_FLASH2"),
                                Strings.GetString("NO_FLASH3"),  Strings.GetString("NO_FLASH4"));
                            String capt = Strings.GetString("AppName_US");
                            // The match ignores case, so JAPAN or japan also select the AppName_JP
                            // caption.
                            if (String.Compare(region, "Japan", true) == 0)
                            {
                                capt = Strings.GetString("AppName_JP");
                            }
                            MessageBox.Show(msg, capt, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                        }

                    }
                    else
                    {
                        Log("CustomInstall.CheckFlash:  Data Conference not enable");
                    }
                }
            }
            catch (Exception ex)
            {
                Log("CustomAction.CheckFlash Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }


        /// <summary>
        /// Overrivde of the Rollback method
        /// </summary>
        /// <param name="savedState"></param>
        public override void Rollback(IDictionary savedState)
        {
            // No custom step is reversed here; only the base rollback runs and the event is
            // logged.
            base.Rollback(savedState);
            Log("CustomAction.Rollback");
        }

        /// <summary>
        /// Override of the Uninstall method
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(IDictionary savedState)
        {
            try
            {
                // res decides whether data folders are deleted; only Yes deletes them.
                DialogResult res = DialogResult.Yes;

                Log("CustomAction.Uninstall");
                // Sets binPath, which the subfolder deletion below relies on, and loads the prompt
                // strings.
                Initialize();

                // Remove the ADX file for Outlook
                if (Context.Parameters.ContainsKey("AddIn"))
                {
                    // The add-in loader is unregistered before base.Uninstall runs, after waiting
                    // for OUTLOOK to close.
                    CheckOutlook();
                    UnregisterAddIn();
                }

                base.Uninstall(savedState);

                // Silent=true, in any letter case, forces No, so an unattended removal keeps all
                // data. Any other value, or no Silent key, shows the prompt.
                if (Context.Parameters.ContainsKey("Silent") && String.Compare(Context.Parameters["Silent"], "true", true) == 0)
                {
                    res = DialogResult.No;
                    Log("Silent uninstall");
                }
                else
                {
                    Log("not Silent uninstall");

                    // Button2 makes No the default. ServiceNotification shows the box on the
                    // active desktop even though it is raised from the installer process.
                    res = MessageBox.Show(Strings.GetString("RemoveDataPrompt"),
                    Strings.GetString("RemoveData"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2,
                    MessageBoxOptions.ServiceNotification);
                }

                if (res == DialogResult.Yes)
                {
                    // Both the current and old folder paths are built from CommonApplicationData;
                    // the Service key picks the service pair.
                    string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    string oldFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

					if (Context.Parameters.ContainsKey("Service"))
					{
						folderPath += SVC_DATA_PATH;
						oldFolderPath += OLD_SVC_DATA;
					}
					else
					{
						folderPath += DATA_PATH;
						oldFolderPath += OLD_DATA;
					}

                    // Each delete is recursive and runs only if its folder exists.
                    if (Directory.Exists(folderPath))
                    {
                        Directory.Delete(folderPath, true);
                    }
                    if (Directory.Exists(oldFolderPath))
                    {
                        Directory.Delete(oldFolderPath , true);
                    }

                    // Also delete the subdirectories of the install directory
                    DirectoryInfo root = new DirectoryInfo(binPath);
                    // Only subfolders of the install folder are removed, not the files directly in
                    // it. Each failure is logged and skipped, so one locked folder does not stop
                    // the rest.
                    DirectoryInfo[] subdirs = root.GetDirectories();
                    for (int i = 0; i < subdirs.Length; i++)
                    {
                        try
                        {
                            subdirs[i].Delete(true);
                        }
                        catch (Exception)
                        {
                            Log("Unable to delete directory " + subdirs[i].FullName);
                        }
                    }
                }

                // Prereq gives the DisplayName of another package to offer for removal.
                // Upgrade=true, in any letter case, returns early and skips that offer; any other
                // Upgrade value is logged and removal goes ahead.
                if (Context.Parameters.ContainsKey("Prereq"))
                {
                    String prereq = Context.Parameters["Prereq"];
                    if (Context.Parameters.ContainsKey("Upgrade"))
                    {
                        if (String.Compare(Context.Parameters["Upgrade"], "true", true) == 0)
                        {
                            Log("UninstallPackge " + prereq + " skip due to upgrade");
                            return;
                        }
                        Log("UninstallPackage " + prereq + " [Upgrade]=" + Context.Parameters["Upgrade"]);
                    }
                    UninstallPackage(prereq);
                }
            }
            catch (Exception ex)
            {
                // An error from any step, including the prompts, ends the method here and is only
                // logged.
                Log("Custom Action Delete data files error: " + ex.Message);
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Code pulled from the SDK installer CA
        /// </summary>
        /// <param name="pkg"></param>
        internal void UninstallPackage(String pkg)
        {
            RegistryKey unKey;
            string dispName;
            string unString = String.Empty;

            Log("Check for installed package " + pkg);

            // Scans each subkey of the machine-wide Uninstall key for a DisplayName equal to pkg,
            // ignoring case, and keeps the first match's UninstallString. With no match or no key,
            // unString stays empty and nothing further happens.
            RegistryKey installs =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall", false);
            if (installs != null)
            {
                string[] subkeys = installs.GetSubKeyNames();
                for (int i = 0; i < subkeys.Length; i++)
                {
                    unKey = installs.OpenSubKey(subkeys[i], false);
                    if (unKey != null)
                    {
                        dispName = unKey.GetValue("DisplayName", String.Empty).ToString();
                        if (String.Compare(dispName, pkg, true) == 0)
                        {
                            Log("Found installed version of " + pkg);
                            unString = unKey.GetValue("UninstallString", String.Empty).ToString();
                            break;
                        }
                        unKey.Close();
                    }
                }
                installs.Close();
            }

            // Nothing is prompted or launched unless a non-empty UninstallString was found.
            if (!String.IsNullOrEmpty(unString))
            {
                Log(String.Format("Found package {0} with UninstallString = [{1}]", pkg, unString));
                // No is the default button, so removal starts only on an explicit Yes.
                DialogResult res = MessageBox.Show(Strings.GetString("SDK_Removal_Prompt"),
                    Strings.GetString("SDK_Removal"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2,
                    MessageBoxOptions.ServiceNotification);
                if (res == DialogResult.Yes)
                {
                    try
                    {
                        ProcessStartInfo info = new ProcessStartInfo();
                        int i;
                        // Remove the quotes
                        if (unString[0] == '"')
                        {
                            Log("UninstallPackage:  Uninstall string starts with quote");
                            i = unString.IndexOf('"', 1);
                            if ((i > 0) && (i < (unString.Length - 2)))
                            {
                                i++;
                                if (unString[i] != ' ')
                                {
                                    Log("UninstallPackage:  Uninstall string has no arguments");
                                    i = -1;
                                }
                            }
                        }
                        else
                        {
                            // Example of an unquoted string: MsiExec.exe /I{GUID} gives i = 11 at
                            // the first space, so the program is MsiExec.exe and the arguments are
                            // /I{GUID}.
                            i = unString.IndexOf(' ');
                        }
                        String findProg = String.Empty;
                        String cmdString = String.Empty;
                        if (i > 0)
                        {
                            findProg = unString.Substring(0, i);
                            string args = unString.Substring(i + 1);
                            // Turns an install switch into a passive uninstall, e.g. /I{GUID}
                            // becomes /passive /X{GUID}; every "/I" in the arguments is replaced.
                            if (args.IndexOf("/I") >= 0)
                            {
                                args = args.Replace("/I", "/passive /X");
                            }
                            // The launcher gets the program, the arguments quoted as one exeargs
                            // token, and this process's id as pid.
                            cmdString = "exe=" + findProg + " \"exeargs=" + args + "\" pid=" + Process.GetCurrentProcess().Id.ToString();
                            Log("UninstallPackage command = " + cmdString);
                        }
                        else
                        {
                            // Without a split point, the whole uninstall string is passed as exe
                            // and no pid is added.
                            cmdString = "exe=" + unString;
                            Log("UninstallPackage.Command = " + cmdString);
                        }

                        // The removal is not run directly. Instead a launcher executable at a
                        // fixed path under CommonApplicationData is started with cmdString, and
                        // this method does not wait for it to finish.
                        info.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TorvoTix\\Installs\\Fabrikam UC Suite\\ProcDelay.exe");
                        Log("info.FileName = " + info.FileName);
                        info.Arguments = cmdString;
                        Process proc = new Process();
                        proc.StartInfo = info;
                        if (proc.Start())
                        {
                            Log("Launched uninstall of " + pkg + " with PID=" + proc.Id);
                            // HasExited is checked once, right after start, only to add a log
                            // line.
                            if (proc.HasExited)
                            {
                                Log("Uninstall process already exited with code = " + Convert.ToString(proc.ExitCode));
                            }
                        }
                        else
                        {
                            Log("Unable to start uninstall");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("UninstallPackage Error: " + ex.Message);
                    }

                }
            }

        }

        /// <summary>
        /// Local method to initialize the bin path and localization based on that path
        /// </summary>
        internal void Initialize()
        {
            try
            {
                // init is set before any other work, so a failed attempt is not retried in this
                // process.
                if (!init)
                {
                    init = true;

                    // Unlike SetBinpath, this always overwrites binPath from the executing
                    // assembly's CodeBase.
                    String appPath = Application.StartupPath;
                    Assembly a = Assembly.GetExecutingAssembly();
                    string codebaseLocation = a.CodeBase;
                    if (codebaseLocation.StartsWith("file:"))
                    {
                        codebaseLocation = codebaseLocation.Substring(8);
                    }
                    FileInfo fi = new FileInfo(codebaseLocation);
                    appPath = fi.Directory.FullName;
                    binPath = appPath;

                    Log("CustomAction CurrentUser = " + Environment.UserName);
                    Log("CustomAction Bin path = " + appPath);
                    try
                    {
                        // The culture is chosen from appPath before the string tables are loaded
                        // from the same folder. A culture error is logged, and string loading
                        // still runs.
                        String culture = Strings.SetCulture(appPath);
                        if (!String.IsNullOrEmpty(culture))
                        {
                            Log(String.Format("CustomAction Culture set to {0}", culture));
                        }
                        else
                        {
                            Log("CustomAction No Culture Found");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("CustomInstaller Set Culture Error: " + ex.ToString());
                    }
                    Log("Localize Strings for path " + appPath);
                    Strings.Initialize("Strings", appPath);
                }
            }
            catch (Exception ex)
            {
                Log("CustomInstaller.Initialize Error: " + ex.ToString());
            }
        }

        /// <summary>
        /// Modify the DtermACTPlugin.dll in the ACT! plugin directory
        /// </summary>
        internal void CheckACT()
        {
            Log("Check ACT Installation");
            try
            {
                // Make sure there's an install folder
                RegistryKey hideInst = Registry.LocalMachine.OpenSubKey("Software\\ACT\\Install", false);
                if (hideInst != null)
                {
                    // The copy needs three things: a non-empty InstallPath under HKLM
                    // Software\ACT\Install, the source plug-in in Application.StartupPath, and an
                    // existing Plugins subfolder. Each missing piece is logged instead.
                    String instPath = hideInst.GetValue("InstallPath", String.Empty) as string;
                    if (!String.IsNullOrEmpty(instPath))
                    {
                        String srcplug = Path.Combine(Application.StartupPath, ACT_PLUGIN);
                        if (File.Exists(srcplug))
                        {
                            instPath = Path.Combine(instPath, "Plugins");
                            if (Directory.Exists(instPath))
                            {
                                String plugPath = Path.Combine(instPath, ACT_PLUGIN);
                                // Overwrites any copy of the plug-in already in the Plugins
                                // folder.
                                File.Copy(srcplug, plugPath , true);
                            }
                            else
                            {
                                Log("ACT Plugins directory not found: " + instPath);
                            }
                        }
                        else
                        {
                            Log("ACT Plugin (Source) not found");
                        }
                    }
                    else
                    {
                        Log("No ACT InstallPath found");
                    }
                    hideInst.Close();
                }
                else
                {
                    Log("No ACT Key Found");
                }
            }
            catch (Exception ex)
            {
                Log("CheckACT Error: " + ex.Message);
            }
        }


		internal void AddFullControl(String DirectoryName)
		{
			try
			{
				Log("Add Full Access Control to " + DirectoryName);
				// Adds two Modify rules one after another. Each call catches its own errors, so a
				// failure for Everyone does not prevent the BUILTIN\Users rule.
				AddUsersAndPermissions(DirectoryName,
										"Everyone",
										FileSystemRights.Modify,
										AccessControlType.Allow);

				AddUsersAndPermissions(DirectoryName,
										"BUILTIN\\Users",
										FileSystemRights.Modify,
										AccessControlType.Allow);

				// Get a DirectorySecurity object that represents the 
				// current security settings.
				DirectoryInfo di = new DirectoryInfo(DirectoryName);

				// Re-reads the security after both changes and logs every rule, explicit and
				// inherited. newEveryone.GetType() is the NTAccount type, so identities appear as
				// account names rather than SIDs.
				DirectorySecurity dsecur = di.GetAccessControl();
				SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid,
												null);
				NTAccount newEveryone = new NTAccount("Everyone");

				// Get the collection of access right rules.
				AuthorizationRuleCollection rules =
					dsecur.GetAccessRules(true, true, newEveryone.GetType());
				foreach (FileSystemAccessRule rule in rules)
				{
					Log("    " + rule.IdentityReference.Value + ": " + rule.FileSystemRights.ToString());
				}
			}
			catch (Exception ex)
			{
				Log("AddFullControl Error setting access: " + ex.Message);
			}
		}

		internal void AddUsersAndPermissions(string DirectoryName, string UserAccount,
			FileSystemRights UserRights, AccessControlType AccessType)
		{
			try
			{
				// Get a DirectorySecurity object that represents the 
				// current security settings.
				DirectoryInfo di = new DirectoryInfo(DirectoryName);

				// Reads the current ACL, adds one rule and writes the whole ACL back; until
				// SetAccessControl runs, the change exists only in memory.
				DirectorySecurity dsecur = di.GetAccessControl();
				SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid,
                                                null);
				Log(String.Format("Update Access to {0} for {1} on {2}", UserRights.ToString(), UserAccount, DirectoryName));
				// ContainerInherit | ObjectInherit with PropagationFlags.None applies the rule to
				// the folder, its subfolders and its files.
				dsecur.AddAccessRule(new FileSystemAccessRule(UserAccount,
					UserRights,
					InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
					PropagationFlags.None, AccessType));
				di.SetAccessControl(dsecur);
			}
			catch(Exception ex)
			{
				Log("Add Access Control Error setting access: " + ex.Message);
			}
		}

		/// <summary>
		/// Utility method to put diagnostic information in the install log
		/// </summary>
		/// <param name="msg"></param>
		public static void Log(String msg)
		{
			try
			{
				// Each line is the local long time, then the message, ending in CRLF; no date is
				// written.
				String line = String.Format("{0} {1}\r\n", DateTime.Now.ToLongTimeString(), msg);
				// All phases append to one file in a fixed folder under CommonApplicationData, and
				// the folder is created on first use.
				String dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				dataFolder = Path.Combine(dataFolder, "TorvoTix");
				if (!Directory.Exists(dataFolder))
				{
					Directory.CreateDirectory(dataFolder);
				}
				// AppendAllText opens and closes the file on each call, so lines from earlier
				// phases stay. Any failure is swallowed so that logging never breaks its caller.
				File.AppendAllText(Path.Combine(dataFolder, "RPInstallLog.txt"), line);
			}
			catch
			{

			}
		}


        /// <summary>
        /// Confirm that an XMLAPI port is setup and set if needed
        /// </summary>
        internal void CheckPort()
        {
            try
            {
            // Get the SvcConfig.ini from the install location
                SetBinpath();
                string cfgPath = Path.Combine(binPath, "SvcConfig.ini");
                if (File.Exists(cfgPath))
                {
                    IniFile iniFile = new IniFile(cfgPath);
                    // PbxType defaults to SV9100, so a missing entry still leads to the prompt;
                    // only SV8100, in any letter case, skips the port step.
                    String pbx = iniFile.ReadString("Connection", "PbxType", "SV9100");

                    if (String.Compare(pbx, "SV8100", true) != 0)
                    {
                        // XmlPort defaults to 80. The result is written back even when the user
                        // cancels, because GetIntegerInput then returns this default; e.g. a
                        // missing entry followed by Cancel writes 80.
                        int nXmlPort = iniFile.ReadInteger("Connection", "XmlPort", 80);
                        String title = Strings.GetString("XML_Port");
                        String prompt = Strings.GetString("XML_Prompt");
                        Log(String.Format("CustomAction.CheckPort: {0} {1} Default {2}", title, prompt, nXmlPort));
                        nXmlPort = GetIntegerInput(title, prompt, nXmlPort);
                        iniFile.WriteString("Connection", "XmlPort", nXmlPort.ToString());
                        Log("CustomAction.CheckPort: Set XML Port to " + nXmlPort.ToString());
                    }
                }
            }
		    catch (Exception ex)
            {
                Log("CustomAction.CheckPort Error: " + ex.Message);
                Log(ex.StackTrace);
            }
		}

        /// <summary>
        /// Get an integer value with a NumericUpDown control
        /// </summary>
        /// <param name="title">Dialog caption</param>
        /// <param name="prompt">Instructions for dialog</param>
        /// <param name="defValue">Default value</param>
        /// <returns></returns>
        static private int GetIntegerInput(string title, string prompt, int defValue)
        {
            // Returns defValue unless the dialog closes with OK.
            int inputValue = defValue;
            Size sz = new Size( 200, 90 );
            Form dialog = new Form();
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.MaximizeBox = false;
            dialog.ClientSize = sz;
            // Without a control box, the dialog closes only through OK or Cancel, including Enter
            // and Esc via AcceptButton and CancelButton. TopMost keeps it above other windows.
            dialog.ControlBox = false;
            dialog.TopMost = true;
            dialog.Text = title;
            dialog.StartPosition = FormStartPosition.CenterScreen;
            Label lbl = new Label();
            lbl.Text = prompt;
            lbl.Location = new Point(5, 5);
            lbl.AutoSize = true;
            dialog.Controls.Add(lbl);

            NumericUpDown nud = new NumericUpDown();
            nud.Size = new Size(80, 24);
            nud.Location = new Point(5, 25);
            // Maximum is set to 65535 before Value is assigned. A defValue above that, or below
            // the default Minimum of 0, makes the Value setter throw; CheckPort's catch then logs
            // it before anything is written.
            nud.Maximum = 0xFFFF;
            nud.Value = defValue;
            nud.Minimum = 0;
            nud.KeyPress += new KeyPressEventHandler(nudInput_KeyPress);
            nud.KeyUp += new KeyEventHandler(nudInput_KeyUp);
            dialog.Controls.Add(nud);

            Button okBtn = new Button();
            okBtn.DialogResult = DialogResult.OK;
            okBtn.Name = "okButton";
            okBtn.Size = new Size(75, 24);
            okBtn.Text = Strings.GetString("OK");
            // The buttons are right-aligned in the 200-pixel client width: OK at x = 200 - 160 =
            // 40 and Cancel at 200 - 80 = 120, leaving 5 pixels between the two 75-pixel buttons.
            okBtn.Location = new Point(sz.Width - 80 - 80, 59);
            dialog.Controls.Add(okBtn);

            Button canBtn = new Button();
            canBtn.DialogResult = DialogResult.Cancel;
            canBtn.Name = "cancelButton";
            canBtn.Size = new Size(75, 24);
            canBtn.Text = Strings.GetString("Cancel");
            canBtn.Location = new Point(sz.Width - 80, 59);
            dialog.Controls.Add(canBtn);
            dialog.AcceptButton = okBtn;
            dialog.CancelButton = canBtn;
            DialogResult dlgRes = dialog.ShowDialog();
            if (dlgRes == DialogResult.OK)
            {
                // Value is a decimal, but no decimal places are set, so the conversion yields the
                // whole number entered.
                inputValue = Convert.ToInt32(nud.Value);
            }
            return inputValue;
        }

        /// <summary>
        /// Make sure that the value is no more than the maximum limit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void nudInput_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            // Pulls Value back to Maximum whenever a key release finds it above the limit.
            if (nud != null && nud.Value > nud.Maximum)
            {
                nud.Value = nud.Maximum;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Make sure that the next key is a valid digit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static private void nudInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Rejects printable non-digits such as '-', '.' or letters. Control characters below
            // 0x20, such as Backspace (0x08), still pass, so editing keys keep working.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar >= 0x20)
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
