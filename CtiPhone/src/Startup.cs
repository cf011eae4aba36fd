/*
 * Drives the whole launch and teardown of a desktop telephony client process. Run sets up a data
 * folder and log and reads the command-line switches. When another copy is already running, it
 * either asks that copy over .NET Remoting to show its window or exits. Otherwise it loads
 * Settings.xml and the Config.ini values, picks a local network adapter on the PBX's subnet, and
 * registers a TCP remoting channel and well-known services through InitSvc. It then loops: it
 * creates the client, opens a device through Initialize and Open, and runs the main form until the
 * window mode stops changing. All state lives in static fields shared by these methods, above all
 * settings, myClient, myManager and the wait window fwait, so LoadSettings must run before InitSvc
 * and InitSvc before Initialize; Shutdown clears the published ports, stops the client and
 * manager, and unregisters the channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using TorvoTix.CtiClient;
using TorvoTix.UdpEvent;

namespace CtiPhone
{
    /// <summary>
    /// This class is only for starting the CTI Client program.
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// The Registry key and values for the application
        /// </summary>
        private const string APP_KEY = @"Software\TorvoTix\CtiPhone";
        /// <summary>
        /// Value names written under APP_KEY in HKEY_CURRENT_USER. Run stores PATH, EXE and BIND_TO
        /// after InitSvc succeeds, and ShowConfigWizard stores SERVER and PORT after an accepted
        /// wizard. InitSvc writes the bound TCP port to PORT, and Shutdown empties it again.
        /// </summary>
        private const string SERVER_KEY = "Server";
        private const string PORT_KEY = "Port";
        private const string PATH_KEY = "Path";
        private const string EXE_KEY = "Exe";
        private const string BIND_TO_KEY = "BindTo";
        private const string USER_KEY = "UserName";
        private const string EXT_KEY = "Extension";
        private const string ONLINE_KEY = "Online";
        private const string CULTURE_KEY = "Culture";

        private const string VERBOSE_TAG = "Verbose";

        /// <summary>
        /// The default connections to be used
        /// </summary>
        private const string DEFAULT_SERVER = "";
        private const string DEFAULT_PORT = "8888";
        private const string DEFAULT_USER = "";   // User must provide user name

        /// <summary>
        /// Together with APP_NAME this names the folder under CommonApplicationData that Run moves
        /// into the new working folder when that folder is missing. Settings and logs kept in the
        /// older folder therefore carry over.
        /// </summary>
        private const string OLD_SUITE_NAME = "Cygnus Application Suite";
        /// <summary>
        /// SUITE_NAME and APP_NAME are the fallbacks for ManufacturerName and ProductName when
        /// Config.ini is absent or lacks those entries. PROVIDER_NAME replaces the default provider
        /// string given to the manager and the client whenever UseCte is on.
        /// </summary>
        private const string SUITE_NAME = "CALTETIX-i";
        private const string APP_NAME = "PC Phone";
        private const string PROVIDER_NAME = "CALTETIX";

        /// <summary>
        /// Handed to frmAudioError so its help can open the audio topic. Shutdown also reuses
        /// HELP_AUDIO_ID as its polling interval of 1000 ms.
        /// </summary>
        private const string HELP_FILE = "PCPhone.chm";
        private const int HELP_AUDIO_ID = 1000;

        private const string ASSIST_CODE = "de34356d";
        private const string ATTEND_CODE = "de34355d";

        /// <summary>
        /// Host name that GetPbxAddress tries through DNS when no PBX address is stored. If it
        /// resolves, the name itself, not the resolved address, becomes settings.ServerIP.
        /// </summary>
        private const string DEFAULT_SV9100_NAME = "SV9100";
        
        /// <summary>
        /// Every Config.ini-backed property below rebuilds this path from Application.StartupPath
        /// and reopens the file on each read. A missing file therefore yields each property's
        /// built-in default, and edits are seen on the next read.
        /// </summary>
        private const string CONFIG_FILE = "Config.ini";

        /// <summary>
        /// The global client variable
        /// </summary>
        private static System.Windows.Forms.Form mainForm = null;
        /// <summary>
        /// Progress window. It stays null in service mode until Initialize creates one, and several
        /// dialogs pause it around their own modal display. Initialize closes, disposes and nulls
        /// it on its normal exit path.
        /// </summary>
        private static TorvoTix.CtiClient.frmWait fwait = null;
        /// <summary>
        /// Created once per process in Run's GUI loop. It is set back to null if Initialize fails,
        /// and after the loop it is read to decide whether to offer an automatic restart.
        /// </summary>
        private static CtiClientCommon.ICtiClient myClient = null;

        /// <summary>
        /// Holds the main server port and IP address
        /// </summary>
        private static int portNo = 8888;
        private static int localPort = 8282;
        private static string server = string.Empty;
        private static string user = string.Empty;
        private static string ext = string.Empty;
        private static string culture = string.Empty;

        /// <summary>
        /// The global object for Cyguns server settings
        /// </summary>
        internal static ElriNia.CygSettings settings = null;

        /// <summary>
        /// The global instance of the Cygnus Manager
        /// </summary>
        private static ElriNia.ICtiManager myManager = null;

        /// <summary>
        /// Determines whether to show the configuration tab
        /// </summary>
        private static bool showConfig = false;

        /// <summary>
        /// found is true once LoadSettings yields a usable configuration, or an accepted wizard or
        /// (for PbxType.SV9100) a logged-in user stands in for one; false sends Run into the
        /// configuration path. cancelled is set when the user declines the emergency prompt, the
        /// operator login or a device owned elsewhere. It stops Initialize from adding a
        /// communication-failure box.
        /// </summary>
        private static bool found = false;
        private static bool cancelled = false;

        /// <summary>
        /// Set by the /svc switch. In this mode no wait window is shown at launch and no GUI start
        /// signal is raised, and the program named by /client= is registered with RmtMgr.
        /// </summary>
        private static bool svc = false;

        /// <summary>
        /// Set by InitRemoting or InitSvc when the TCP channel was bound to settings.LocalIP, which
        /// only happens when the host has more than one IPv4 address. Run records it under BIND_TO.
        /// </summary>
        private static bool boundToIp = false;

        private static string workPath = string.Empty;

        /// <summary>
        /// Shutdown sets this and then polls it. ServerShutdown clears it from a thread-pool thread
        /// once the manager has closed.
        /// </summary>
        private static bool stopping = true;

        /// <summary>
        /// show911 is cleared after the first GUI pass, so a window-mode switch never repeats the
        /// emergency-calling prompt. firstStart marks a run that had to create Settings.xml.
        /// audioError marks an unusable audio format or a user request to change audio; either flag
        /// makes Initialize offer the audio preferences dialog.
        /// </summary>
        private static bool show911 = true;
        private static bool firstStart = false;
        private static bool audioError = false;

        /// <summary>
        /// First non-empty MAC address SetLocalMac met while scanning. Run falls back to it when no
        /// adapter carries the chosen local IP. It is filled at most once per process.
        /// </summary>
        private static string firstMac = string.Empty;

        /// <summary>
        /// Adapter list rebuilt from scratch by every LoadNics call and read by MatchSubnet,
        /// MACFound and SetLocalMac. The adapter index chosen in GetUser's connect dialog is used
        /// directly as an index into it.
        /// </summary>
        internal static List<NicDetails> AllNics = new List<NicDetails>();

        /// <summary>
        /// Prevents multiple instances from loading
        /// </summary>
        private static SingleInstanceTracker prevCheck = null;

        /// <summary>
        /// TCP channel registered by InitSvc. Shutdown unregisters it and sets it back to null, and
        /// InitSvc registers a new one whenever it is null.
        /// </summary>
        private static System.Runtime.Remoting.Channels.IChannel RmtChannel = null;

        /// <summary>
        /// isJapan follows whether settings.PhoneType starts with "AJ". remoteCC is set by Open
        /// when the device was found through remote call control; in that case Open has already
        /// called CompleteStartup, and Initialize skips it.
        /// </summary>
        private static bool isJapan = false;
        private static bool isAspire = false;
        private static bool remoteCC = false;

        /// <summary>
        /// Cached PBX type. It starts as PbxType.SL1100 and is overwritten with the Config.ini
        /// value each time the CurrentPbx property is read, which Run does in its first log lines,
        /// so the many later curPbx checks see the configured type.
        /// </summary>
        private static ElriNia.PbxType curPbx = ElriNia.PbxType.SL1100;

        /// <summary>
        /// ucUser is the user returned by GetUser's connect dialog for PbxType.SV9100. svcAvailable
        /// and hasUcServer are filled by SyncSettings from the PBX's UC server settings.
        /// </summary>
        private static ElriNia.UcUserSetting ucUser = null;
        private static bool svcAvailable = false;
        private static bool hasUcServer = false;

        /// <summary>
        /// The main entry point for the CTI Client.
        /// </summary>
        public static void Run()
        {
            // Run spans the whole process life. Each early return leaves without the final process
            // kill, while the normal end runs cleanup, may relaunch with /restart and then kills
            // the process. Visual styles are set first, before any form exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );

            // The handler only writes the exception object to the log; it does not keep the
            // process alive.
            System.AppDomain.CurrentDomain.UnhandledException += 
                new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );

            // Set up working directory and logging            
            AppDomain appdom = AppDomain.CurrentDomain;
            string exePath = Application.StartupPath;

            // The working folder becomes CommonApplicationData\Manufacturer\Product, both taken
            // from Config.ini with SUITE_NAME and APP_NAME as fallbacks. Settings.xml and the
            // logfiles folder live there.
            workPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // Initialize the logfile
            try
            {
                workPath = Path.Combine(workPath, ManufacturerName);
                if (!System.IO.Directory.Exists(workPath))
                {
                    System.IO.Directory.CreateDirectory(workPath);
                }

                workPath = Path.Combine(workPath, ProductName);
                // The older OLD_SUITE_NAME\APP_NAME folder is moved into place only when the
                // product folder is missing, so an existing new folder is never overwritten. Any
                // I/O error is swallowed, and logging is still pointed at workPath even if the
                // folder could not be made.
                if (!System.IO.Directory.Exists(workPath))
                {
                    // Check for old Cygnus Folder
                    string oldDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        OLD_SUITE_NAME);
                    oldDir = Path.Combine(oldDir, APP_NAME);
                    if (System.IO.Directory.Exists(oldDir))
                    {
                        System.IO.Directory.Move(oldDir, workPath);
                    }
                    else
                    {
                        System.IO.Directory.CreateDirectory(workPath);
                    }
                }
            }
            catch
            {
            }

            // Logging starts only here, after workPath is settled; nothing earlier in Run is
            // logged.
            LogUtil.WorkingFolder = workPath;
            LogUtil.LogPath = Path.Combine(workPath, "logfiles");
            LogUtil.Initialize();
            
            LogUtil.Log("CommonApplicationData Path = {0}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            LogUtil.Log("UserApplicationData Path = {0}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            LogUtil.Log("WorkingFolder = {0}", LogUtil.WorkingFolder);

            Process curProcess = Process.GetCurrentProcess();
            LogUtil.Log("CtiPhone PID {0} Starting... {1}", curProcess.Id, Environment.CommandLine);
            // Reading CurrentPbx for this log line also refreshes the cached curPbx from
            // Config.ini, which the later SV9100 and SL1100 checks depend on.
            LogUtil.Log("Current PBX connection is {0}", CurrentPbx);

            string[] args = Environment.GetCommandLineArgs();

            //  Look for previous instance of this application.
            //      Bring the open one to the front and kill this one
            bool previousInstance = Startup.PrevInstance();

            // PrevInstance above keeps its tracker in prevCheck. Shutdown disposes it so that a
            // relaunched copy can see this one as gone.
            int idx;
            int pid = 0;
            string clientProgram = null;
            bool doRestart = false;
            // Switches are matched without regard to case, and anything unknown, including args[0]
            // (the executable path), is ignored. For /pid= and /client= the value is whatever
            // follows the first '='. A /client= value that starts with a quote loses its first and
            // last characters, so /client="C:\A\b.exe" yields C:\A\b.exe.
            for (int i = 0; i < args.Length; i++)
            {
                if (String.Compare("/svc", args[i], true) == 0)
                {
                    svc = true;
                    LogUtil.Log("Start in Service mode");
                }
                else if (String.Compare(args[i].ToLower(), "/config") == 0)
                {
                    showConfig = true;
                    LogUtil.Log("Start in Config mode");
                }
                else if (String.Compare(args[i].ToLower(), "/restart") == 0)
                {
                    doRestart = true;
                    LogUtil.Log("Start in Restart mode");
                }
                else if (args[i].ToLower().StartsWith("/pid="))
                {
                    idx = args[i].IndexOf('=') + 1;
                    // A value that is not a number leaves pid at 0.
                    Int32.TryParse(args[i].Substring(idx), out pid);
                    LogUtil.Log("Start with /pid={0}", pid);
                }
                else if (args[i].ToLower().StartsWith("/client="))
                {
                    idx = args[i].IndexOf('=') + 1;
                    clientProgram = args[i].Substring(idx);
                    if (clientProgram[0] == '\"')
                    {
                        clientProgram = clientProgram.Substring(1, clientProgram.Length - 2);
                    }
                    LogUtil.Log("Start with /client={0}", clientProgram);
                }
                
            }

            // Get local info
            server = string.Empty;
            // SetCulture chooses the UI culture using exePath, and an empty result means neutral
            // strings. The string table is loaded only after that choice.
            culture = Constants.Strings.SetCulture(exePath);
            if (string.IsNullOrEmpty(culture))
            {
                LogUtil.Log("Using neutral culture");
            }
            else
            {
                LogUtil.Log("Using culture {0}", culture);
            }
            Constants.Strings.Initialize("Strings", exePath);

            // If restart, wait for previous instance
            if (doRestart)
            {
                // With /restart, the old copy is given up to 100 one-second polls to exit.
                // PrevInstance is re-run each time, so the wait ends as soon as the old tracker is
                // released and this copy goes on with a normal start.
                int cnt = 100;  // Try for 100 seconds
                while (previousInstance && cnt > 0)
                {
                    System.Threading.Thread.Sleep(1000);
                    previousInstance = Startup.PrevInstance();
                    cnt--;
                }
            }

            // If previous instance, but not a restart look for other instances
            if (previousInstance)
            {
                // Look for other processes older than this one.  But give at least
                // a minute to stagger login, preventing race condition
                Process[] pStat = Process.GetProcessesByName(curProcess.ProcessName);
                // Any other process of the same name started less than 60 seconds ago makes this
                // copy exit quietly. Two launches close together, such as at login, therefore do
                // not both try to attach. Only when all peers are older does execution go on to
                // the hand-off below.
                if (pStat.Length > 1)
                {
                    for (int i = 0; i < pStat.Length; i++)
                    {
                        if (pStat[i].Id != curProcess.Id)
                        {
                            TimeSpan span = DateTime.Now.Subtract(pStat[i].StartTime);
                            if (span.TotalSeconds < 60)
                            {
                                LogUtil.Log("CtiPhone:  Exit second instance PID {0} with original PID {1}", curProcess.Id, pStat[i].Id);
                                return;
                            }
                        }
                    }
                }

                // Bring open version to the front
                LoadNics();
                // Only an ordinary interactive launch tries to hand off to the running copy.
                // /config shows a message and exits, and /svc skips both branches and falls
                // through to a normal start.
                if (!showConfig && !svc)
                {
                    // InitRemoting runs here before LoadSettings, so settings is still null and
                    // the client channel is not bound to a particular address.
                    InitRemoting();
                    bool loaded = false;
                    try
                    {
                        ElriNia.IRmtMgr rm = null;
                        // Up to five attempts. Each one fetches the running copy's RmtMgr and
                        // reads IsTrialMode to prove the link works. After a failure it waits 10
                        // seconds and stops early if the other copy has gone, so the worst case is
                        // about 50 seconds.
                        for (int i = 0; i < 5; i++)
                        {
                            try
                            {
                                rm = ElriNia.RmtMgr.GetRemote();
                                bool isTrial = rm.IsTrialMode;  // Test connection
                                break;
                            }
                            catch(Exception e)
                            {
                                LogUtil.Log("CtiPhone Connect to Previous Instance Error: " + e.Message);
                                rm = null;
                            } // Sleep and try again
                            System.Threading.Thread.Sleep(10000);
                            if (!PrevInstance())
                            {
                                LogUtil.Log("CtiPhone Previous Instance terminated");
                                rm = null;
                                break;
                            }
                        }

                        if (rm != null)
                        {
                            LogUtil.Log("CtiPhone ShowWindow for previous instance");
                            // The running copy is asked to bring up its window. This copy then
                            // sleeps three seconds and returns without registering anything
                            // itself.
                            rm.ShowWindow();
                            loaded = true;
                        }
                    }
                    catch (System.Exception x)
                    {
                        LogUtil.Log("CtiPhone:  Unable to connect to previous instance: " + x.Message);
                    }

                    // Allow time for GUI launch
                    System.Threading.Thread.Sleep(3000);
                    // If the other copy could not be reached, startup continues as if no other
                    // copy existed.
                    if (!loaded)
                    {
                        LogUtil.Log("CtiPhone:  Unable to connect to previous instance");
                        LogUtil.Log("    Fall through to normal start");
                    }
                    else
                    {
                        // Kill this one
                        return;
                    }
                }
                else if (showConfig)
                {
                    // Show a message box that already app active if config mode
                    try
                    {
                        LogUtil.Log("Ignore Show Config with active process");
                        // Settings are loaded here only so the window title can follow isJapan.
                        // The message box tells the user a copy is already active, and this launch
                        // ends.
                        found = LoadSettings();
                        string title = Constants.Strings.GetString("WindowTitle_US");
                        if (isAspire)
                        {
                            title = Constants.Strings.GetString("WindowTitle_B");
                        }
                        else if (isJapan)
                        {
                            title = Constants.Strings.GetString("WindowTitle_JP");
                        }
                        MessageBox.Show(Constants.Strings.GetString("CtiClient_MsgBox22"),
                            title,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch
                    {
                    }
                    Application.Exit();
                    return;
                }            
            }
            
            try
            {
                // Get application settings
                found = LoadSettings();

                // If SV9100, check that user exists
                if (curPbx == ElriNia.PbxType.SV9100)
                {
                    // For PbxType.SV9100 the connect dialog run by LoadSettings is the login. No
                    // user means the dialog was cancelled and the launch ends; a user counts as a
                    // usable configuration even when LoadSettings returned false.
                    if (ucUser == null)
                    {
                        LogUtil.Log("Startup: No user specified. Application will exit");
                        Application.Exit();
                        return;
                    }
                    else if (!found)
                    {
                        LogUtil.Log("Startup: User is not null, but found is false");
                        found = true;
                    }
                }

                // Validate IP address
                if (found && !MatchSubnet(settings))
                {
                    // No adapter shares the PBX's subnet and there is not exactly one local
                    // address to fall back on, so the user picks the local address. Cancelling, or
                    // leaving the address empty, ends the launch.
                    LogUtil.Log("Startup:  No matching IP address for {0}", settings.ServerIP);
                    frmChooseIP selIp = new frmChooseIP();
                    selIp.SetPbxAddress(settings.ServerIP);
                    DialogResult dr = selIp.ShowDialog();
                    string newIp = selIp.LocalIP;
                    if (dr == DialogResult.OK && !string.IsNullOrEmpty(newIp))
                    {
                        LogUtil.Log("Startup:  Using local IP address {0}", newIp);
                        settings.LocalIP = newIp;
                        // With a newly chosen IP, a missing MAC is taken from the adapter carrying
                        // that IP, or else from the first MAC seen; with no MAC at all the launch
                        // ends. When the MAC is already known, only the adapter name is filled, by
                        // an exact, case-sensitive MAC match.
                        if (string.IsNullOrEmpty( settings.LocalMAC))
                        {
                            if (!SetLocalMac(settings))
                            {
                                if (string.IsNullOrEmpty(firstMac))
                                {
                                    LogUtil.Log("Unable to find/set local MAC for registration");
                                    Application.Exit();
                                    return;
                                }
                                else
                                {
                                    LogUtil.Log("Unable to set local MAC for IP {0}; Using MAC {1}",
                                        settings.LocalIP, firstMac);
                                    settings.LocalMAC = firstMac;
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(settings.LocalNIC))
                        {
                            foreach (NicDetails nic in AllNics)
                            {
                                if (string.Compare(nic.MAC, settings.LocalMAC) == 0)
                                {
                                    settings.LocalNIC = nic.Name;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        Application.Exit();
                        return;
                    }
                }

                //  Wait dialog until we're ready to show 
                if (!svc)
                {
                    // The title is the Japanese one when isJapan; otherwise it follows the PbxType
                    // in Config.ini, and any type at or after SL1100 in the enum's order gets the
                    // SL1100 title. With no Config.ini the enum's default value is compared. An
                    // unrecognised PbxType name makes Enum.Parse throw, which the outer catch
                    // logs, ending the launch.
                    fwait = new TorvoTix.CtiClient.frmWait();
                    if (isAspire)
                    {
                        fwait.Title = Constants.Strings.GetString("WindowTitle_B");
                    }
                    else if (isJapan)
                    {
                        fwait.Title = Constants.Strings.GetString("WindowTitle_JP");
                    }
                    else
                    {
                        string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                        string strType = "SV8100";
                        ElriNia.PbxType currentPbx = default(ElriNia.PbxType);
                        if (File.Exists(cfgPath))
                        {
                            WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                            strType = inif.ReadString("Connection", "PbxType", strType);
                            currentPbx = (ElriNia.PbxType)
                                Enum.Parse(typeof(ElriNia.PbxType), strType);
                        }

                        if (currentPbx >= ElriNia.PbxType.SL1100)
                        {
                            fwait.Title = Constants.Strings.GetString("WindowTitle_SL1100");
                        }
                        else
                        {
                            fwait.Title = Constants.Strings.GetString("WindowTitle_US");
                        }
                    }
                    // DialogResult is reset to None before Start so that later checks can tell
                    // whether the user pressed Cancel on the wait window.
                    fwait.Text = fwait.Title;

                    fwait.DialogResult = DialogResult.None;
                    fwait.Start();
                }

                // Get Windows to process queued events like paint
                Application.DoEvents();

                // Initialize the Cygnus application
                if( InitSvc() )
                {
                    // Cancelling the wait window while InitSvc ran aborts here. The channel and
                    // services already exist by then, which is why Shutdown runs before exiting.
                    if (fwait != null )
                    {
                        if (fwait.DialogResult == DialogResult.Cancel)
                        {
                            LogUtil.Log("Application Exit due to Wait Dialog cancel");
                            Shutdown();
                            Application.Exit();
                            return;
                        }
                    }

                    // Records where this copy is installed and whether its channel is
                    // address-bound. The port value is written separately by InitSvc.
                    RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(APP_KEY);
                    key.SetValue(Startup.PATH_KEY, Application.StartupPath);
                    key.SetValue(Startup.EXE_KEY, Application.ExecutablePath);
                    key.SetValue(Startup.BIND_TO_KEY,  boundToIp.ToString());

                    key.Close();

                    // Find out if we are running in trial mode
                    ElriNia.RmtMgr.TrialMode = settings.TrialMode;

                    // Configuration path. The wizard is not offered for PbxType.SV9100. Afterwards
                    // found is tested again: an accepted wizard sets found to true, so an
                    // unconfigured launch continues into the GUI, while /config always exits after
                    // the wizard.
                    if (showConfig || !found )
                    {
                        if (fwait != null)
                        {
                            fwait.Pause();
                            fwait.Hide();
                        }

                        if (curPbx != ElriNia.PbxType.SV9100)
                        {
                            ShowConfigWizard();
                        }

                        if (showConfig || !found)
                        {
                            if (curPbx == ElriNia.PbxType.SV9100)
                            {
                                if (!found)
                                {
                                    LogUtil.Log("No user found. Application will exit");
                                }
                                else
                                {
                                    LogUtil.Log("Show Config is not valid for SV9100");
                                }
                            }
                            Application.Exit();
                            return;
                        }

                        // Raising StartGui and Interactive and setting the signal makes the first
                        // WaitOne in the loop below return at once.
                        ElriNia.RmtMgr.StartGui = true;
                        ElriNia.RmtMgr.Interactive = true;
                        ElriNia.RmtMgr.Signal.Set();
                        if (fwait != null)
                        {
                            fwait.Start();
                        }
                    }
                    else
                    {
                        if (svc)
                        {
                            // Service mode raises no GUI signal. The program from /client= and its
                            // /pid= are registered with RmtMgr, and the loop below waits for a
                            // remote request to set StartGui.
                            if (!string.IsNullOrEmpty(clientProgram))
                            {
                                ElriNia.RmtMgr.RegisterClient(clientProgram, pid);
                            }

                            // Close the wait Window
                            if (fwait != null)
                            {
                                fwait.Pause();
                                fwait.Close();
                                fwait = null;
                            }
                        }
                        else
                        {
                            ElriNia.RmtMgr.StartGui = true;
                            ElriNia.RmtMgr.Interactive = true;
                            ElriNia.RmtMgr.Signal.Set();
                        }
                    }

                    // The emergency-calling prompt is never shown for "AJ" phone types or when
                    // ShowE911 is off in settings.
                    show911 = !settings.PhoneType.StartsWith("AJ") && settings.ShowE911;

                    bool closed = false;
                    while (true)
                    {
                        // This is so when we restart the interface, the client will detect the
                        //  flag to show a new GUI
                        ElriNia.RmtMgr.Signal.WaitOne(30000, false);
                        // Whether woken by the signal or by the 30-second timeout, the loop ends
                        // when StartGui is false. The code after the loop then shuts everything
                        // down.
                        if (!ElriNia.RmtMgr.StartGui)
                        {
                            break;
                        }

                        LogUtil.Log("CtiPhone.StartGui");

                        bool stateSuccess = true;

                        {
                            if (myClient == null)
                            {
                                if( stateSuccess )
                                {
                                    // The client is built without an owner form. For
                                    // PbxType.SV9100 the logged-in user is given to it before
                                    // anything else.
                                    myClient = new TorvoTix.CtiClient.CtiClient((Form)null);
                                    if (ucUser != null)
                                    {
                                        ((TorvoTix.CtiClient.CtiClient)myClient).SetCurrentUser(ucUser.ToCtiUser());
                                    }

                                    // UC mode is forced when ForceInUc is on. It is also forced
                                    // when Config.ini asks for UC mode, no UC server service is
                                    // available and the PBX is SV9100. ForceInUc is read first,
                                    // and reading InUcMode can itself turn ForceInUc on from
                                    // Config.ini.
                                    bool forceUcMode = Startup.ForceInUc 
                                        || (InUcMode && !svcAvailable
                                            && curPbx == ElriNia.PbxType.SV9100);
                                    LogUtil.Log("CtiPhone.Run: SetInUcMode = {0} with svcAvailable = {1}",
                                        forceUcMode, svcAvailable);
                                    myClient.SetInUcMode(forceUcMode);

                                    ((TorvoTix.CtiClient.CtiClient)myClient).UcInfoOnly = Startup.UcInfoOnly;

                                    // Open and process the main form.  If the application
                                    //  is opened with the required information, there is
                                    //  no need to prompt the user to enter connection information
                                    if (Startup.Initialize())
                                    {
                                        // After a successful Initialize, the provider, manager,
                                        // form and client are published on RmtMgr so that remote
                                        // callers reach this copy's objects. Settings are saved to
                                        // Settings.xml at the same point.
                                        ElriNia.RmtMgr.CurrentDevice = ((CtiClientCommon.ITelephonyApplication)myClient).Provider;
                                        ElriNia.RmtMgr.CurrentManager = myClient.LocalManager;
                                        ElriNia.RmtMgr.CurrentForm = Startup.mainForm;
                                        settings.Save(Path.Combine(workPath, "Settings.xml"));

                                        System.MarshalByRefObject mbro = myClient as
                                            System.MarshalByRefObject;
                                        if (mbro != null)
                                        {
                                            ElriNia.RmtMgr.CurrentClient = mbro;
                                        }
                                    }
                                    else
                                    {
                                        // A failed Initialize leaves mainForm null, so the check
                                        // further down breaks out of the loop and shuts down.
                                        myClient = null;
                                        Startup.mainForm = null;
                                    }

                                    if (fwait != null)
                                    {
                                        if (fwait.DialogResult == DialogResult.Cancel)
                                        {
                                            Shutdown();
                                            mainForm = null;
                                            myClient = null;
                                        }
                                    }

                                }
                                else
                                {
                                    if (fwait != null)
                                    {
                                        fwait.Pause();
                                        fwait.Close();
                                    }
                                }
                            }
                            else if( settings.ShowE911 && !settings.CtiMode && show911 )
                            {
                                // On later passes, when the client already exists, the emergency
                                // prompt appears only if show911 is still set. Its answer becomes
                                // Interactive below. show911 is cleared after every pass.
                                stateSuccess = ShowE911();
                            }

                            show911 = false;

                            // StartGui is lowered so that the next WaitOne only goes on when a new
                            // GUI request or a view switch raises it again.
                            ElriNia.RmtMgr.StartGui = false;
                            ElriNia.RmtMgr.Interactive = stateSuccess;

                            if (mainForm != null)
                            {
                                // Blocks here until the main form closes, either because the user
                                // closed it or because the client switched views.
                                Application.Run(mainForm);
                                LogUtil.Log("CtiPhone main form closed");

                                // Cleanup and close the main Form
                                if (myClient.WindowMode == settings.WindowMode)
                                {
                                    // An unchanged window mode means the form was closed for good;
                                    // both branches shut down and exit the same way and differ
                                    // only in the log line. A changed mode means the client
                                    // switched views, and the loop continues.
                                    if (ElriNia.RmtMgr.ClientCount == 0 || myClient.ConnectionLost)
                                    {
                                        LogUtil.Log("CtiPhone Exiting");
                                        Shutdown();
                                        Application.Exit();
                                    }
                                    else
                                    {
                                        LogUtil.Log("CtiPhone Exiting with active clients.");
                                        Shutdown();
                                        Application.Exit();
                                    }
                                    closed = true;
                                    break;
                                }
                                else
                                {
                                    // Restart the loop for a new GUI
                                    LogUtil.Log("CtiPhone Changing view from {0} to {1}",
                                        settings.WindowMode, myClient.WindowMode);
                                    // The new mode goes into the in-memory settings and into
                                    // Settings.xml. The file is re-read and only its WindowMode is
                                    // changed, so the other values stored on disk stay as they
                                    // were.
                                    settings.WindowMode = myClient.WindowMode;
                                    ElriNia.CygSettings set2 = ElriNia.CygSettings.Load(workPath + "\\Settings.xml");
                                    set2.WindowMode = myClient.WindowMode;
                                    set2.Save(Path.Combine(workPath, "Settings.xml"));
                                    if (myManager != null)
                                    {
                                        myManager.CygnusSettings = settings;
                                    }

                                    // SwitchView returns the form for the new mode. Setting the
                                    // signal and StartGui again makes the next WaitOne return at
                                    // once. Because myClient is no longer null, that pass skips
                                    // initialisation and runs the new form.
                                    mainForm = myClient.SwitchView();
                                    ElriNia.RmtMgr.CurrentForm = mainForm;
                                    ElriNia.RmtMgr.Signal.Set();
                                    ElriNia.RmtMgr.StartGui = true;
                                    ElriNia.RmtMgr.Interactive = true;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    // closed stays false when the loop ended without a form or without a GUI
                    // request, so cleanup still has to run here.
                    if (!closed)
                    {
                        LogUtil.Log("CtiPhone Application Exit");

                        // Cleanup and close the main Form
                        Shutdown();
                        Application.Exit();
                    }
                }
                else
                {
                    // InitSvc failed. Any assistant form is closed, and a communication-failure
                    // box is shown before shutting down.
                    if (mainForm != null)
                    {
                        if (mainForm is Assistant.frmAssist)
                        {
                            mainForm.Close();
                        }
                    }

                    string commFailed = Constants.Strings.GetString("Assist_MsgBox6");
                    MessageBox.Show(mainForm, commFailed,
                        Constants.Strings.GetString("Comm_Failure"),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    Shutdown();
                    LogUtil.Log("CtiPhone Shutdown complete");
                }
            }
            catch (System.Exception exce)
            {
                // An exception from any step of the start sequence is logged, and execution
                // continues into the cleanup below instead of leaving Run.
                LogUtil.Log("CtiPhone Exception: {0}", exce.Message);
                LogUtil.Log(exce.StackTrace);
            }

            // Common cleanup for every path that did not return early.
            mainForm = null;
            prevCheck = null;
            if (fwait != null)
            {
                if (fwait.Visible )
                {
                    fwait.Close();
                }
                fwait = null;
            }
            
            //  User is selecting new defaults
            if ((myClient != null)
                && !isJapan
                && myClient.AutoRestart)
            {
                // The client has asked for a restart. If the user agrees, a new copy is launched
                // with /restart, plus /svc when this copy runs as a service. That copy waits up to
                // 100 seconds for this one to exit, and the kill below makes that happen at once.
                frmRestart fr = new frmRestart();
                fr.TopMost = true;
                DialogResult drRes = fr.ShowDialog();
                if (drRes == DialogResult.OK)
                {
                    // Start another instance of this process
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = Application.ExecutablePath;
                    info.WorkingDirectory = Application.StartupPath;
                    info.Arguments = "/restart";
                    if (svc)
                    {
                        info.Arguments += " /svc";
                    }
                    LogUtil.Log("Launch process for auto-restart");
                    Process.Start(info);
                }
                fr.Dispose();
            }
            // Ends the process immediately, including any threads still running, instead of
            // returning to the caller.
            Process.GetCurrentProcess().Kill();
        }

        private static void CurrentDomain_UnhandledException(object sender,
            UnhandledExceptionEventArgs e)
        {
            LogUtil.Log("Unhandled Exception: " + e.ExceptionObject);
        }

        /// <summary>
        /// Shows the audio preferences UI for this application using the
        /// current audio device list provided by the bridge.
        /// </summary>
        private static void ShowAudioPrefs()
        {
            // Builds the audio dialog around the current settings and fills it with CtiManager's
            // device list and, when present, its special device names. Settings are replaced only
            // when the user presses OK and something changed.
            frmAudio dlg = new frmAudio();
            TorvoTix.CtiClient.AudioPrefs pauds = dlg.AudioPreferences;

            pauds.Owner = myClient;
            pauds.CurrentSettings = Startup.settings;

            pauds.SetAudioList(TorvoTix.CtiServer.CtiManager.FetchAudioDevices());
            string[] specAudio = TorvoTix.CtiServer.CtiManager.GetSpecialAudioDeviceNames();
            if (specAudio != null)
            {
                LogUtil.Log("ShowAudioPrefs:  Special audio count = {0}", specAudio.Length);
                pauds.SetSpecialAudioList(specAudio);
            }

            pauds.Initialize();

            dlg.StartPosition = FormStartPosition.CenterScreen;
            DialogResult dr = dlg.ShowDialog();
            if (dr == DialogResult.OK)
            {
                LogUtil.Log("ShowAudioPrefs: Update audio settings");
                // Override the Default settings with the newly saved settings
                pauds.UpdatePreferences();
                if (pauds.HasChanged)
                {
                    // The clone becomes the shared settings object, is handed to
                    // CtiManager.ClientSettings and is written to Settings.xml. An unchanged
                    // dialog writes nothing.
                    settings = pauds.CurrentSettings.Clone();
                    TorvoTix.CtiServer.CtiManager.ClientSettings = settings;
                    settings.Save(Path.Combine(workPath, "Settings.xml"));
                }
            }
        }

        /// <summary>
        /// Shows the CTI Manager configuration object to this interface.
        /// </summary>
        private static bool ShowConfigWizard()
        {
            // Acts only in /config mode or when no usable configuration was found, and otherwise
            // just returns found. An accepted wizard sets found to true, while a cancelled one
            // returns false. Exceptions are logged, and the current found is returned.
            try
            {
                if (showConfig || !found)
                {
                    if (myManager != null)
                    {
                        myManager.Initialize();
                    }

                    Form wiz;
                    ElriNia.PbxType currentPbx = default(ElriNia.PbxType);
                    string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                    string strType = "SV8100";
                    if (File.Exists(cfgPath))
                    {
                        WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                        strType = inif.ReadString("Connection", "PbxType", strType);
                        currentPbx = (ElriNia.PbxType)
                            Enum.Parse(typeof(ElriNia.PbxType), strType);
                    }

                    // The wizard form follows the PbxType in Config.ini: types at or after SL1100
                    // in the enum's order get frmSL1100_Config, and others get frmConfig. With no
                    // Config.ini the enum default decides, and an unknown name throws into the
                    // catch below.
                    if (currentPbx >= ElriNia.PbxType.SL1100)
                    {
                        wiz = new frmSL1100_Config(true);
                    }
                    else
                    {
                        wiz = new frmConfig();
                    }
                    TorvoTix.CtiClient.IConfigForm config = (TorvoTix.CtiClient.IConfigForm)wiz;

                    System.Collections.Specialized.StringCollection test = new System.Collections.Specialized.StringCollection();
                    string[] audiox = null;
                    LogUtil.Log("ShowConfigWizard:  Audio list from Cygnus");
                    audiox = TorvoTix.CtiServer.CtiManager.FetchAudioDevices();
                    // When CtiManager reports no audio devices, the names come from WaveLib's
                    // playback devices instead. Even an empty result still passes an empty,
                    // non-null array to the wizard.
                    if (audiox == null || audiox.Length == 0)
                    {
                        LogUtil.Log("ShowConfigWizard:  No Cygnus audio devices.  Try WavePlayer");
                        for (int i = 0; i < WaveLib.WavePlayer.DeviceCount; i++)
                        {
                            LogUtil.Log("WavePlayer Device {0} = {1}", i, WaveLib.WavePlayer.GetDeviceName(i));
                            test.Add(WaveLib.WavePlayer.GetDeviceName(i));
                        }
                        audiox = new string[test.Count];
                        if (audiox.Length > 0) test.CopyTo(audiox, 0);
                    }
                    if (audiox != null)
                    {
                        LogUtil.Log("ShowConfigWizard:  Audio list count = {0}", audiox.Length);
                        config.SetAudioList(audiox);
                    }

                    LogUtil.Log("ShowConfigWizard:  Get special audio list from Cygnus");
                    string[] specAudio = TorvoTix.CtiServer.CtiManager.GetSpecialAudioDeviceNames();
                    if (specAudio != null)
                    {
                        LogUtil.Log("ShowConfigWizard:  Special audio count = {0}", specAudio.Length);
                        config.SetSpecialAudioList(specAudio);
                    }

                    // These options all come from Config.ini through the properties below, so the
                    // wizard reflects the installed configuration.
                    config.AllowCtiOnly = AllowCtiOnly;
                    config.AllowRemoteTapi = AllowRemoteCallControl;
                    config.AllowTermType = AllowTermType;
                    config.CurrentSettings = Startup.settings;
                    config.UseXmlPro = UseXmlPro;

                    DialogResult result = wiz.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        // On OK the wizard's settings object replaces the shared one, and the
                        // service address and port are taken from it. The settings are saved to
                        // Settings.xml and recorded in the registry, and the manager is given the
                        // new object.
                        settings = config.CurrentSettings;

                        portNo = settings.ServicePort;
                        server = settings.ServiceIP;

                        RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(APP_KEY);
                        settings.Save(Path.Combine(workPath, "Settings.xml"));
                        key.SetValue(Startup.SERVER_KEY, Startup.server);
                        key.SetValue(Startup.PORT_KEY, Startup.portNo.ToString());
                        key.SetValue(Startup.PATH_KEY, Application.StartupPath);
                        key.SetValue(Startup.EXE_KEY, Application.ExecutablePath);
                        key.Close();

                        myManager.CygnusSettings = settings;
                        found = true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception e)
            {
                LogUtil.Log("CtiPhone.ShowConfigWizard Error: {0}", e.Message);
                LogUtil.Log(e.StackTrace);
            }

            return found;
        }

        /// <summary>
        /// Method that initilizes the remotable object loosly bound by a channel to a 
        /// specific port on the servers IP.
        /// </summary>
        private static bool InitSvc()
        {
            // The provider string given to CtiManager is a fixed default unless UseCte is on, in
            // which case PROVIDER_NAME is used. Initialize makes the same choice for the client.
            string ctiProv = "Cygnus";
            if (Startup.UseCte)
            {
                ctiProv = Startup.PROVIDER_NAME;
            }

            int nextPort = Startup.localPort;

            // The application name is only set when it is still empty, so a name already set by
            // InitRemoting is left alone.
            if (System.Runtime.Remoting.RemotingConfiguration.ApplicationName == null ||
                System.Runtime.Remoting.RemotingConfiguration.ApplicationName.Length == 0)
            {
                System.Runtime.Remoting.RemotingConfiguration.ApplicationName = "CtiPhone";
            }

            int cnt = 0;
            bool doIt = true;

            // Existing channels are scanned first. A channel named "CtiPhone" suppresses a new
            // registration while RmtChannel is set. The "CtiPhoneRemoting" channel that
            // InitRemoting made for reaching another copy is removed before this process registers
            // its own server channel.
            System.Runtime.Remoting.Channels.IChannel[] chns =
                    System.Runtime.Remoting.Channels.ChannelServices.RegisteredChannels;
            if (chns != null)
            {
                for (int i = 0; i < chns.Length; i++)
                {
                    if (chns[i] != null)
                    {
                        System.Runtime.Remoting.Channels.IChannel chan = chns[i];
                        LogUtil.Log("CtiPhone Existing Registered Channel " + chan.ToString());
                        if (chan.ChannelName.Equals("CtiPhone"))
                        {
                            LogUtil.Log("CtiPhone.InitSvc:  Unregister channel CtiPhone");
                            doIt = false;
                        }
                        else if (chan.ChannelName.Equals("CtiPhoneRemoting"))
                        {
                            LogUtil.Log("CtiPhone.InitSvc:  Unregister Remote client channel");
                            System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(chan);
                        }
                    }
                }
            }

            // Register it on the specified port
            if (doIt || (RmtChannel == null))
            {
                // Up to 20 ports are tried, counting upward from localPort: with 8282 and 8283
                // busy, 8284 is used. After the twentieth failure the exception is rethrown. It
                // lies outside the try below, so it reaches Run's outer catch and ends the launch.
                while (cnt < 20)
                {
                    try
                    {
                        System.Runtime.Remoting.Channels.IClientFormatterSinkProvider clientSink = null;
                        System.Runtime.Remoting.Channels.IServerFormatterSinkProvider serverSink = null;
                        // UseSoap chooses SOAP or binary formatters. The server side here uses
                        // TypeFilterLevel.Low, while InitRemoting sets Full for its channel.
                        if (UseSoap)
                        {
                            clientSink = new System.Runtime.Remoting.Channels.SoapClientFormatterSinkProvider();
                            serverSink = new System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider();
                            ((System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider)serverSink).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                        }
                        else
                        {
                            clientSink = new System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider();
                            serverSink = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
                            ((System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider)serverSink).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                        }

                        System.Collections.IDictionary props =
                            new System.Collections.Hashtable();
                        // The channel is named "CtiClient" and listens on the candidate port.
                        props["port"] = nextPort;
                        props["name"] = "CtiClient" ;

                        if ((settings != null) && !string.IsNullOrEmpty(settings.LocalIP))
                        {
                            // Don't bind if there is only  one IP address available
                            // Fixes problem where tcp channel cannot bind
                            int addrCnt = 0;
                            string foundAddr = string.Empty;
                            bool foundLocal = false;
                            try
                            {
                                System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                                for (int i1 = 0; i1 < hostEntry.AddressList.Length; i1++)
                                {
                                    if (hostEntry.AddressList[i1].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                                        && !System.Net.IPAddress.IsLoopback(hostEntry.AddressList[i1]))
                                    {
                                        addrCnt++;
                                        foundAddr = hostEntry.AddressList[i1].ToString();
                                        if (string.Compare(foundAddr, settings.LocalIP, true) == 0)
                                        {
                                            foundLocal = true;
                                        }
                                    }
                                }
                            }
                            catch(Exception e)
                            {
                                LogUtil.Log("InitSvc DNS Error: {0}", e.Message);
                            }

                            if (addrCnt > 1)
                            {
                                props["bindTo"] = settings.LocalIP;
                                props["machineName"] = settings.LocalIP;
                                LogUtil.Log("CtiPhone.InitSvc:  Bind channel to address {0}", settings.LocalIP);
                                boundToIp = true;
                            }
                            else
                            {
                                LogUtil.Log("CtiPhone.InitSvc:  Skip channel bind with IP address count = {0}", addrCnt);
                                boundToIp = false;
                                if (!string.IsNullOrEmpty(foundAddr) && !foundLocal
                                    && string.Compare(foundAddr, settings.LocalIP, true) != 0)
                                {
                                    // Reset IP to same as only one available
                                    LogUtil.Log("InitSvc: Switch local IP from {0} to only valid IP of {1}",
                                        settings.LocalIP, foundAddr);
                                    settings.LocalIP = foundAddr;
                                }
                            }
                        }

                        System.Runtime.Remoting.Channels.IChannel chancito = 
                            new System.Runtime.Remoting.Channels.Tcp.TcpChannel(props, clientSink, serverSink);
                        System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(chancito, false);

                        LogUtil.Log("CtiPhone RegisterChannel on port " + nextPort);
                        RmtChannel = chancito;

                        // localPort keeps the port that actually bound, which Initialize later
                        // passes to the client.
                        localPort = nextPort;
                        break;
                    }
                    catch(System.Exception e)
                    {
                        LogUtil.Log("Channel Error: " + e.Message);
                        cnt++;
                        nextPort++;
                        if (cnt >= 20)
                        {
                            throw e;
                        }
                    }
                }
            }

            LogUtil.Log("CtiPhone.InitSvc:  Register Well Known Service Types");

            try
            {
                // The port is published under two keys in HKEY_CURRENT_USER, and Shutdown writes
                // empty strings to both. When channel registration was skipped, nextPort still
                // holds localPort.
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager");
                key.SetValue(Startup.PORT_KEY, nextPort.ToString());
                key.Close();
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(APP_KEY);
                key.SetValue(Startup.PORT_KEY, nextPort.ToString());
                key.Close();

                // Find a free UDP port for the event sender
                int udpPort = nextPort;
                UdpEventSender sender = new UdpEventSender(udpPort);
                while (!sender.Initialize() && udpPort < nextPort + 20)
                {
                    LogUtil.Log("Failed to bind to UDP port {0}. Try again", udpPort);
                    udpPort++;
                    sender = new UdpEventSender(udpPort);
                }
                LogUtil.Log("UdpEventSender Port = {0}", udpPort);

                // Lets queued window messages, such as painting the wait window, run between the
                // longer steps.
                Application.DoEvents();

                LogUtil.Log("CtiPhone.InitSvc Register RmtMgr");
                // RmtMgr, CtiManager and DirectoryService are exposed as singletons under fixed
                // URIs on the channel just registered.
                System.Runtime.Remoting.WellKnownServiceTypeEntry remote = new System.Runtime.Remoting.WellKnownServiceTypeEntry(
                    typeof(ElriNia.RmtMgr), "RmtMgr", 
                    System.Runtime.Remoting.WellKnownObjectMode.Singleton);
                System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(remote);

                LogUtil.Log("CtiPhone.InitSvc Register CtiManager");
                System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                    typeof(TorvoTix.CtiServer.CtiManager),
                    "CtiManager", System.Runtime.Remoting.WellKnownObjectMode.Singleton);

                LogUtil.Log("CtiPhone.InitSvc Register DirectoryService");
                System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                    typeof(TorvoTix.Directory.DirectoryService),
                    "RPDirectoryURI", System.Runtime.Remoting.WellKnownObjectMode.Singleton);

                // After registering, but before instantiating manager, set settings.  This
                //  needs to apply outside this process.
                TorvoTix.CtiServer.CtiManager.ClientSettings = settings;

                // Create new manager (it could have already been created)
                myManager = new TorvoTix.CtiServer.CtiManager(ctiProv, sender);

                // CtiManager.ClientSettings was set before the manager was created, so the new
                // manager sees it. In /config mode the provider is also pre-initialised.
                if (showConfig)
                {
                    TorvoTix.CtiServer.CtiManager.PreInitialize(ctiProv);
                }

                // Marshal it locally
                try
                {
                    LogUtil.Log("CtiPhone.InitSvc Marshal CtiManager");
                    // Marshal publishes this particular manager instance under the CtiManager URI.
                    // A failure is only logged, and InitSvc still reports success.
                    System.Runtime.Remoting.RemotingServices.Marshal((System.MarshalByRefObject)myManager,
                        "CtiManager");
                }
                catch(System.Exception ex)
                {
                    LogUtil.Log("CtiPhone.InitSvc:  Error marshaling CtiManager {0}", ex.Message);
                }

                if (settings != null)
                {
                    LogUtil.Log("InitSvc: Update CtiManager CygSettings");
                    myManager.CygnusSettings = settings;
                }

                // Directory events go out through the same UDP sender as the manager's.
                TorvoTix.Directory.DirectoryService.EventSender = sender;

                Application.DoEvents();

                LogUtil.Log("CtiPhone.InitSvc Succeeded");
                return true;
            }
            catch(System.Exception e)
            {
                // Any failure after channel registration returns false, which makes Run show the
                // communication-failure box and shut down.
                LogUtil.Log("CtiPhone.InitSvc Error: {0}", e.Message);
                LogUtil.Log(e.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Performs the initialization of the CTI client
        /// </summary>
        private static bool Initialize()
        {
            // Runs the client connection in order: trial check, wait window, manager and client
            // initialisation, optional audio preferences, emergency prompt, Open, error reporting,
            // audio-format check, CompleteStartup, license check, then forms and preferences. It
            // returns true only if every step passed. Every path except the trial-expiry return
            // closes and disposes the wait window at the end.
            bool opened = false;

            // The Windows user name, or "Default" when empty, is passed to CheckLicense and is the
            // key for the preferences loaded at the end.
            user = System.Environment.UserName;
            if (string.IsNullOrEmpty(user))
            {
                user = "Default";
            }

            myClient.SwitchIP = settings.ServerIP;

            bool isExpired = myClient.TrialPeriod.TrialPeriodExpired;
            int daysLeft;

            //Check if Startup.TrialMode is true, i.e. if Trial Mode License had been installed
            if (settings.TrialMode)
            {
                LogUtil.Log("CtiPhone.Initialize:  Check Trial Days");
                // In trial mode an expired period makes Initialize return false at once. Otherwise
                // the days left are shown, and startup continues.
                if (fwait != null)
                {
                    fwait.Pause();
                }
                if (myClient.TrialPeriod.TrialPeriodExpired)
                {
                    System.Windows.Forms.MessageBox.Show(Constants.Strings.GetString("Assist_MsgBox4"),
                        Constants.Strings.GetString("TrialExpired"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                    return false;
                }
                else // There is at least 1 day to go
                {
                    daysLeft = myClient.TrialPeriod.DaysLeft;
                    LogUtil.Log("CtiPhone Trial days remaining = {0}", daysLeft);
                    System.Windows.Forms.MessageBox.Show(Constants.Strings.Format(
                        Constants.Strings.GetString("Assist_MsgBox5"),
                        daysLeft), Constants.Strings.GetString("TrialPeriod"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Information);
                }
            }

            // Service mode had no wait window, so one is created here to show connection progress.
            if (fwait == null)
            {
                fwait = new frmWait();
            }
            fwait.Title = Constants.Strings.Format(Constants.Strings.GetString("ConnectingTo"), 
                settings.ServerIP);
            fwait.CurrentProgress = 0;
            string modelName = string.Empty;    // Eliminated hardcoded model name
            if (modelName.Length > 0)
            {
                fwait.Text = modelName;
            }

            fwait.Start();
            System.Windows.Forms.Application.DoEvents();
            string ctiProvider = "Cygnus";
            if (UseCte)
            {
                ctiProvider = Startup.PROVIDER_NAME;
            }

            // Clear client settings AFTER status window
            if (!settings.UseRemoteCallControl)
            {
                // With remote call control the manager is not initialised here.
                myManager.Initialize();
            }

            // If the client itself fails to initialise, opened stays false and the error handling
            // below runs.
            if (myClient.Initialize(settings, Startup.localPort, ctiProvider))
            {
                // The audio preferences dialog is offered only for a PbxType.SV9100 setup that is
                // not CtiOnly. It needs a first start, no audio device chosen yet, or an earlier
                // audio error.
                if (firstStart || string.IsNullOrEmpty(settings.AudioDeviceName) || audioError)
                {
                    if (!settings.CtiOnly && curPbx == ElriNia.PbxType.SV9100)
                    {
                        if (fwait != null)
                        {
                            fwait.Pause();
                        }

                        Startup.ShowAudioPrefs();

                        if (fwait != null)
                        {
                            fwait.Start();
                        }
                    }
                }

                opened = true;
                // Declining the emergency prompt skips Open and sets cancelled, so no
                // communication-failure box follows.
                if (!settings.CtiMode && show911)
                {
                    opened = ShowE911();
                }

                if (opened)
                {
                    // mainForm is taken from the client even when Open fails, so later message
                    // boxes get an owner whenever the client has one.
                    opened = Startup.Open(settings);
                    mainForm = myClient.MainForm;
                }
                else
                {
                    cancelled = true;
                }
            }

            if (!opened)
            {
                // The manager's last error selects the message; without a manager the code is -1.
                // Code 0x40201, or a cancelled step, shows nothing. Otherwise the key is
                // "ErrorCode" plus the upper-case hex code: 0x1A2B gives ErrorCode1A2B, and -1
                // gives ErrorCodeFFFFFFFF. A key missing from the string table keeps the generic
                // message.
                int error = -1;
                if (myManager != null)
                {
                    error = myManager.GetLastErrorCode();
                }
                if (error != 0x40201
                    && !cancelled)
                {
                    // More specific error handling
                    string customMsg = Constants.Strings.GetString("Assist_MsgBox6");
                    string customKey = "ErrorCode" + Convert.ToString(error, 16).ToUpper();
                    if ( Constants.Strings.HasString(customKey))
                    {
                        customMsg = Constants.Strings.GetString(customKey);
                    }

                    if (fwait != null)
                    {
                        fwait.Pause();
                    }
                    System.Windows.Forms.MessageBox.Show( mainForm, customMsg,
                        Constants.Strings.GetString("Comm_Failure"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                    LogUtil.Log("Open Failed {0} {1}", customMsg, customKey);
                }
            }
            else
            {
                // In softphone mode the provider's audio format is checked. An invalid format
                // clears the stored device names and sets audioError so the audio dialog is
                // offered next time. It then shows the help-linked error dialog and fails startup.
                if (!myClient.CtiMode)
                {
                    // Check for valid format
                    ElriNia.SelteLioDevice cti = ((CtiClientCommon.ITelephonyApplication)myClient).Provider;
                    if (cti is ElriNia.IAudioDevice)
                    {
                        ElriNia.IAudioDevice devx = cti as ElriNia.IAudioDevice;
                        bool valid = devx.IsValidFormat;
                        if (!valid)
                        {
                            audioError = true;
                            settings.AudioDeviceName = string.Empty;
                            settings.SpecialAudioName = string.Empty;
                            if (fwait != null)
                            {
                                fwait.Pause();
                            }
                            frmAudioError dlg = new frmAudioError();
                            dlg.HelpFileName = Startup.HELP_FILE;
                            dlg.HelpTopicId = Startup.HELP_AUDIO_ID;
                            dlg.ShowDialog();
                            opened = false;
                        }
                    }
                }

                if (opened)
                {
                    // With remote call control, Open has already run CompleteStartup, so it is
                    // skipped here and errCode stays 0.
                    int errCode = 0;
                    if (!remoteCC)
                    {
                        errCode = myClient.CompleteStartup();
                    }
                    // A nonzero code only matters when shared services are enabled. Codes 1 and 2
                    // pick specific texts with Yes/No buttons, and Yes keeps going. Code 3 with a
                    // known device shows the owner and only an OK button, so the answer is never
                    // Yes and startup fails.
                    if (errCode != 0 && settings.EnableSvc)
                    {
                        string errMsg = Constants.Strings.GetString("CtiClient_MsgBox10");
                        string errHdr = Constants.Strings.GetString("Server_Failure");
                        MessageBoxButtons msgBtns = MessageBoxButtons.YesNo;
                        if (!remoteCC)
                        {
                            errMsg = Constants.Strings.GetString("CtiClient_MsgBox2");
                        }

                        switch (errCode)
                        {
                            case 1:
                                errMsg = Constants.Strings.GetString("CtiClient_MsgBox1");
                                break;
                            case 2:
                                errMsg = Constants.Strings.GetString("Assist_MsgBox7");
                                break;
                            case 3:
                                string devOwner = Constants.Strings.GetString("Unknown");
                                if ((myClient.CurrentDevice != null) && (myClient.GetDevices() != null))
                                {
                                    ElriNia.DeviceDescriptor dev =
                                        myClient.GetDevices().FindByNumber(myClient.CurrentDevice.Number);
                                    if (dev != null)
                                    {
                                        devOwner = dev.Owner;
                                    }
                                    errMsg = Constants.Strings.Format(Constants.Strings.GetString("Assist_MsgBox8"),
                                        myClient.CurrentDevice.Number, devOwner);
                                    errHdr = Constants.Strings.GetString("OpenConflict");
                                    msgBtns = MessageBoxButtons.OK;
                                }
                                break;
                        }

                        DialogResult accept = MessageBox.Show(mainForm, errMsg,
                            errHdr, msgBtns, MessageBoxIcon.Warning);
                        if (accept != DialogResult.Yes)
                        {
                            opened = false;
                        }
                    }

                    if (opened)
                    {
                        // Forms are built only after the licenses pass. Preferences are loaded per
                        // user and per device number.
                        if (CheckLicense(user))
                        {
                            myClient.InitializeForms();
                            mainForm = myClient.MainForm;

                            myClient.LoadPreferences(user, myClient.CurrentDevice.Number);
                        }
                        else
                        {
                            opened = false;
                        }
                    }
                }
            }
            
            // The wait window is released here on every path except the early trial-expiry return.
            if (fwait != null)
            {
                fwait.Close();
                fwait.Dispose();
                fwait = null;
            }

            return opened;
        }

        private delegate void ShowLicenseCallback(ElriNia.LicenseMode required, 
            ElriNia.LicenseMode license, ElriNia.LicenseMode mask);

        private static bool CheckLicense(object state)
        {
            // The requested license is the stored one, plus SharedServices when shared services
            // are on and EnhanceCrm when CRM is on.
            ElriNia.LicenseMode license = settings.License;
            if (settings.EnableSvc)
            {
                license |= ElriNia.LicenseMode.SharedServices;
            }
            if (settings.EnableCrm)
            {
                license |= ElriNia.LicenseMode.EnhanceCrm;
            }

            // Check license
            ElriNia.LicenseMode result = ElriNia.LicenseMode.None;

            // Ordinary single-line devices never request ACD or voice-mail licenses, so those bits
            // are removed before asking.
            if (myClient.CurrentDevice.DeviceType == ElriNia.DeviceTypes.Ordinary)
            {
                if ((license & ElriNia.LicenseMode.Acd) != 0)
                {
                    license &= ~ElriNia.LicenseMode.Acd;
                    LogUtil.Log("Startup.Initialize: Turn off ACD Agent license for SLT phone: {0}", license);
                }
                if ((license & ElriNia.LicenseMode.InMail) != 0)
                {
                    license &= ~ElriNia.LicenseMode.InMail;
                    LogUtil.Log("Startup.Initialize: Turn off VoiceMail license for SLT phone: {0}", license);
                }
            }

            ((TorvoTix.CtiClient.CtiClient)myClient).CurrentLicense = license;

            // Licenses are acquired from the server except in trial mode on PBX types before
            // SL1100 in the enum order. In trial mode the result is then overwritten with the full
            // request.
            if (!settings.TrialMode || myClient.CurrentPbx >= ElriNia.PbxType.SL1100)
            {
                LogUtil.Log("CheckLicenses: Request licenses {0}", license);
                result = myClient.AcquireLicenses(settings.CtiOnly && settings.CtiMode, license);
            }

            if (settings.TrialMode)
            {
                result = license;
                LogUtil.Log("Startup:  Trial mode set license to {0}", result);
                // A failure to apply the trial license is only logged; the trial result still
                // counts as granted.
                if (!((TorvoTix.CtiClient.CtiClient)myClient).SetTrialLicense(result))
                {
                    LogUtil.Log("Startup:  Unable to set trial license for CtiClient");
                }
            }

            LogUtil.Log("License Acquisition -- Requested {0}; Actual: {1}", license, result);

            // See if its sufficient
            ElriNia.LicenseMode mask = ElriNia.LicenseMode.Acd | ElriNia.LicenseMode.SharedServices
                | ElriNia.LicenseMode.Value | ElriNia.LicenseMode.Basic | ElriNia.LicenseMode.Superior
                | ElriNia.LicenseMode.InMail;
            // Sufficiency check. mask keeps only the checked license bits that were both requested
            // and granted; for PbxType.SV9100 EnhanceCrm and Advanced are checked too. Requesting
            // Basic|Value|SharedServices and getting Basic|Value gives mask Basic|Value. That
            // differs from the request, so ShowLicenseError decides whether to continue.
            if (curPbx == ElriNia.PbxType.SV9100)
            {
                mask |= ElriNia.LicenseMode.EnhanceCrm | ElriNia.LicenseMode.Advanced;
            }
            mask &= license;
            mask &= result;
            bool keepGoing = true;
            if (mask != license)
            {
                keepGoing = ShowLicenseError(license, result, mask);
            }

            LogUtil.Log("CtiPhone set RmtMgr license to {0}", result);
            // RmtMgr gets the granted licenses whether or not the user chose to continue.
            ElriNia.RmtMgr.CurrentLicense = result;

            return keepGoing;
        }

        private static bool ShowLicenseError(ElriNia.LicenseMode required,
            ElriNia.LicenseMode license, ElriNia.LicenseMode mask)
        {
            // required is the request, license is the granted set, and mask is their checked
            // overlap. An empty mask ends startup after a message. Otherwise the required and
            // granted levels are described in the regional wording, and the user may choose to run
            // standalone.
            bool keepGoing = true;

            // Determine status
            if (mask == ElriNia.LicenseMode.None)
            {
                // We're in big trouble.  We have nothing
                MessageBox.Show(mainForm, Constants.Strings.GetString("Assist_MsgBox1"),
                    Constants.Strings.GetString("InvalidLicense"), MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                keepGoing = false;
            }
            else
            {
                string lreq = string.Empty;
                string lact = Constants.Strings.GetString("None");

                // For Japan only the basic level is named as granted. The superior name is used as
                // required when the stored license includes Superior.
                if (myClient.IsJapan)
                {
                    // Just different char sets for Japanese
                    lreq = Constants.Strings.GetString("LicenseBasic_JP");
                    if ((license & ElriNia.LicenseMode.Basic) != 0)
                    {
                        lact = Constants.Strings.GetString("LicenseBasic_JP");
                    }
                    if ((settings.License & ElriNia.LicenseMode.Superior) != 0)
                    {
                        lreq = Constants.Strings.GetString("LicenseSuperior_B");
                    }
                }
                else
                {
                    // Check Actual / Required
                    if (((CtiClientCommon.ITelephonyApplication)myClient).IsTypeB)
                    {
                        // Type B wording: the granted text is the first of Value, Basic and
                        // Superior found in the granted set. The required text follows the stored
                        // settings.License in the same order.
                        if ((license & ElriNia.LicenseMode.Value) != 0)
                        {
                            lact = Constants.Strings.GetString("LicenseValue_B");
                        }
                        else
                            if ((license & ElriNia.LicenseMode.Basic) != 0)
                            {
                                lact = Constants.Strings.GetString("LicenseBasic_B");
                            }
                            else
                                if ((license & ElriNia.LicenseMode.Superior) != 0)
                                {
                                    lact = Constants.Strings.GetString("LicenseSuperior_B");
                                }

                        if ((settings.License & ElriNia.LicenseMode.Value) != 0)
                        {
                            lreq = Constants.Strings.GetString("LicenseValue_B");
                        }
                        else
                        {
                            if ((settings.License & ElriNia.LicenseMode.Basic) != 0)
                            {
                                lreq = Constants.Strings.GetString("LicenseBasic_B");
                            }
                            else
                                if ((settings.License & ElriNia.LicenseMode.Superior) != 0)
                                {
                                    lreq = Constants.Strings.GetString("LicenseSuperior_B");
                                }
                        }
                    }
                    else
                    {
                        // Otherwise the highest level wins, Superior before Basic before Value,
                        // for both the granted and the required text. Required Superior|Acd with
                        // only Basic granted reads as required Superior ACD and actual Basic, in
                        // localised words.
                        if ((license & ElriNia.LicenseMode.Superior) != 0)
                        {
                            lact = Constants.Strings.GetString("LicenseSuperior_US");
                        }
                        else
                            if ((license & ElriNia.LicenseMode.Basic) != 0)
                            {
                                lact = Constants.Strings.GetString("LicenseBasic_US");
                            }
                            else
                            {
                                if ((license & ElriNia.LicenseMode.Value) != 0)
                                {
                                    lact = Constants.Strings.GetString("LicenseValue_US");
                                }
                            }

                        if ((required & ElriNia.LicenseMode.Superior) != 0)
                        {
                            lreq = Constants.Strings.GetString("LicenseSuperior_US");
                        }
                        else
                            if ((required & ElriNia.LicenseMode.Basic) != 0)
                            {
                                lreq = Constants.Strings.GetString("LicenseBasic_US");
                            }
                            else
                                if ((required & ElriNia.LicenseMode.Value) != 0)
                                {
                                    lreq = Constants.Strings.GetString("LicenseValue_US");
                                }
                    }

                    // Test for the add-on licenses.  Only enhanced licenses have these.
                    if ((required & ElriNia.LicenseMode.Acd) != 0)
                    {
                        lreq += " " + Constants.Strings.GetString("ACD");
                        if ((license & ElriNia.LicenseMode.Acd) != 0)
                        {
                            lact += " " + Constants.Strings.GetString("ACD");
                        }
                    }

                    if ((required & ElriNia.LicenseMode.EnhanceCrm) != 0)
                    {
                        lreq += " " + Constants.Strings.GetString("LicenseCrm");
                        if ((license & ElriNia.LicenseMode.EnhanceCrm) != 0)
                        {
                            lact += " " + Constants.Strings.GetString("LicenseCrm");
                        }
                    }

                    if ((required & ElriNia.LicenseMode.Advanced) != 0)
                    {
                        lreq += " " + Constants.Strings.GetString("LicenseAdvanced");
                        if ((license & ElriNia.LicenseMode.Advanced) != 0)
                        {
                            lact += " " + Constants.Strings.GetString("LicenseAdvanced");
                        }
                    }
                }

                // When shared services are enabled they are always listed as required, and listed
                // as granted only if the server gave them.
                if (settings.EnableSvc)
                {
                    if ((license & ElriNia.LicenseMode.SharedServices) != 0)
                    {
                        lact += " " + Constants.Strings.GetString("LicenseShared");
                    }
                    lreq += " " + Constants.Strings.GetString("LicenseShared");
                }

                // VoiceMail available
                if ((required & ElriNia.LicenseMode.InMail) != 0)
                {
                    // Voice mail is added to the required text only when it was requested but is
                    // missing from the overlap.
                    if ((mask & ElriNia.LicenseMode.InMail) == 0)
                    {
                        // Not configured on PBX
                        lreq += " " + Constants.Strings.GetString("LicenseVMail");
                    }
                }

                string wanted = Constants.Strings.Format(Constants.Strings.GetString("Assist_MsgBox3"),
                    lreq, lact);
                DialogResult rslt = MessageBox.Show(mainForm, wanted, Constants.Strings.GetString("InvalidLicense"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (rslt == DialogResult.Yes)
                {
                    // Run in standalone mode
                    LogUtil.Log("Startup: Set standalone with license = {0}", license);
                    // Yes keeps going, and the client runs standalone exactly when SharedServices
                    // was not granted.
                    myClient.Standalone = ((license & ElriNia.LicenseMode.SharedServices) == 0);
                }
                else
                {
                    keepGoing = false;
                }
            }

            return keepGoing;
        }

        /// <summary>
        /// Helper function that returns the text for the current license
        /// in use by this client.
        /// </summary>
        /// <param name="license">The license to get the text from.  This can be the client
        /// license or the negotiated license</param>
        /// <returns>A string value for the specified license</returns>
        private static string GetLicenseText(ElriNia.LicenseMode license)
        {
            // Names the highest level present, Superior over Basic over Value, in the Japanese,
            // type B or default wording. It falls back to the None string.
            string lact = string.Empty;

            if ((license & ElriNia.LicenseMode.Superior) != 0)
            {
                if (isJapan)
                {
                    lact = Constants.Strings.GetString("LicenseSuperior_JP");
                }
                else if (isAspire)
                {
                    lact = Constants.Strings.GetString("LicenseSuperior_B");
                }
                else
                {
                    lact = Constants.Strings.GetString("LicenseSuperior_US");
                }
            }
            else
                if ((license & ElriNia.LicenseMode.Basic) != 0)
                {
                    if (isJapan)
                    {
                        lact = Constants.Strings.GetString("LicenseBasic_JP");
                    }
                    else if (isAspire)
                    {
                        lact = Constants.Strings.GetString("LicenseBasic_B");
                    }
                    else
                    {
                        lact = Constants.Strings.GetString("LicenseBasic_US");
                    }
                }
                else
                    if ((license & ElriNia.LicenseMode.Value) != 0)
                    {
                        if (isJapan)
                        {
                            lact = Constants.Strings.GetString("LicenseValue_JP");
                        }
                        else if (isAspire)
                        {
                            lact = Constants.Strings.GetString("LicenseValue_B");
                        }
                        else
                        {
                            lact = Constants.Strings.GetString("LicenseValue_US");
                        }
                    }
            if ( string.IsNullOrEmpty( lact) )
            {
                lact = Constants.Strings.GetString("None");
            }
            return lact;
        }

        /// <summary>
        /// Loades the server settings from the file system on this machine
        /// </summary>
        /// <returns></returns>
        private static bool LoadSettings()
        {
            // Rebuilds settings from scratch and returns whether the PBX address and local adapter
            // are usable; for PbxType.SV9100 it also runs the login dialog. Side effects include
            // isJapan, firstStart, the LogUtil verbose flag, and the portNo, localPort and server
            // fields.
            bool opened = false;
            Startup.settings = new ElriNia.CygSettings();
            bool firstTime = false;
            string localIP = string.Empty;

            DirectoryInfo info = new DirectoryInfo( workPath );
            ElriNia.CygSettings regSet = null;
            LogUtil.Log("CtiPhone.LoadSettings");
            if (info.Exists)
            {
                string setFile = Path.Combine(workPath, "Settings.xml");
                string setDefaults = Path.Combine(Application.StartupPath, "Settings.xml");

                // Only overwrite if there are no local settings
                if (!File.Exists(setFile))
                {
                    firstTime = true;
                    if (File.Exists(setDefaults))
                    {
                        File.Copy(setDefaults, setFile);
                    }

                    LogUtil.Log("LoadSettings:  Check common registry CPUIP");
                    Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                        @"Software\CALTETIX\CALTETIXInstaller", false);
                    if (rk != null)
                    {
                        // A missing or non-string value leaves the address empty or null, both of
                        // which the IsNullOrEmpty checks treat alike.
                        localIP = rk.GetValue("CPUIP", string.Empty) as string;
                        rk.Close();
                    }
                }

                if (File.Exists(setFile))
                {
                    LogUtil.Log("LoadSettings from {0}", setFile);
                    // Loading replaces the fresh object created above with the file's contents.
                    Startup.settings = ElriNia.CygSettings.Load(setFile);

                    if (File.Exists(setDefaults))
                    {
                        regSet = ElriNia.CygSettings.Load(setDefaults);
                        // The installed defaults file can still override a saved file. The phone
                        // type is switched only when either side is an "AJ" type, ShowE911 always
                        // follows the defaults file, and verbose logging set in either file turns
                        // verbose on.
                        if (String.Compare(settings.PhoneType, regSet.PhoneType, true) != 0)
                        {
                            if (regSet.PhoneType.StartsWith("AJ")
                                || settings.PhoneType.StartsWith("AJ"))
                            {
                                LogUtil.Log("LoadSettings Switch phone type from {0} to {1}",
                                    settings.PhoneType, regSet.PhoneType);
                                settings.PhoneType = regSet.PhoneType;
                                settings.Save(setFile);
                            }
                        }

                        // Allow runtime override of 911 prompt
                        if (settings.ShowE911 != regSet.ShowE911)
                        {
                            LogUtil.Log("LoadSettings: Switch ShowE911 from {0} to {1}", settings.ShowE911, regSet.ShowE911);
                            settings.ShowE911 = regSet.ShowE911;
                            settings.Save(setFile);
                        }
                        
                        if (regSet.VerboseLogging)
                        {
                            LogUtil.Verbose = true;
                        }
                    }

                    // On a first run ServerIP comes from the installer value, which is empty when
                    // that registry key was absent.
                    if (firstTime)
                    {
                        // Set the values from the registry
                        settings.ServerIP = localIP;    // Registry Value
                        firstStart = true;
                    }

                    if (settings.VerboseLogging)
                    {
                        LogUtil.Verbose = true;
                    }
                }
                else
                {
                    LogUtil.Log("LoadSettings:  No settings file");
                }
           }

            if (settings != null)
            {
                isJapan = settings.PhoneType.StartsWith("AJ");
            }

            // LoadNics runs after the file is loaded so it can match the stored MAC and fill
            // LocalNIC.
            LoadNics();

            // Without a PBX address only PbxType.SV9100 can go on. It tries the default host name
            // through DNS, and on a first run it also starts in CTI mode.
            if (string.IsNullOrEmpty(settings.ServerIP))
            {
                LogUtil.Log("No PBX Address given");
                if (CurrentPbx == ElriNia.PbxType.SV9100)
                {
                    LogUtil.Log("SV9100 look for IP address");
                    if (firstTime)
                    {
                        settings.CtiMode=true;
                    }
                    localIP = GetPbxAddress();
                    if (!string.IsNullOrEmpty(localIP))
                    {
                        settings.ServerIP = localIP;
                        opened = true;
                    }
                    else
                    {
                        opened = false;
                    }
                }
                else
                {
                    opened = false;
                }
            }
            else
            {
                opened = true;
            }

            // PbxType.SV9100 always reaches the login dialog, even without an address. No user
            // makes LoadSettings return false before any port values are copied.
            if (opened || curPbx == ElriNia.PbxType.SV9100)
            {
                if (curPbx == ElriNia.PbxType.SV9100)
                {
                    ucUser = GetUser();
                    if (ucUser != null)
                    {
                        LogUtil.Log("Startup: Using user {0}", ucUser.UserID);
                        SyncSettings(settings, ucUser);
                        opened = true;
                    }
                    else
                    {
                        LogUtil.Log("No user returned for login");
                        return false;
                    }
                }

                // portNo and server follow the settings, while localPort does so only when a
                // nonzero CtiPort is stored.
                portNo = settings.ServicePort;
                if (settings.CtiPort != 0)
                {
                    localPort = settings.CtiPort;
                }
                if (!string.IsNullOrEmpty(settings.ServiceIP))
                {
                    server = settings.ServiceIP;
                }

                // Check local IP and MAC Addresses
                if (string.IsNullOrEmpty(settings.LocalMAC))
                {
                    // Look for specified address and get the MAC
                    if (MatchSubnet(settings))
                    {
                        // Without a stored MAC, a subnet match supplies one, and success needs a
                        // MAC to have been set. With a stored MAC, either that MAC on an enabled
                        // adapter or a subnet match succeeds. When neither check matches, opened
                        // keeps the value set from ServerIP above.
                        opened = !string.IsNullOrEmpty(settings.LocalMAC);
                    }
                }
                else
                {
                    //  MAC found has to match the local address to be useable
                    if (MACFound(settings))
                    {
                        opened = true;
                    }
                    if (MatchSubnet(settings))
                    {
                        opened = true;
                    }
                }
            }

            int crmPort = CrmIntegration.CRMMapper.LocalPort;
            LogUtil.Log("CrmMapper.LocalPort = {0}", crmPort);

            if (!opened)
            {
                LogUtil.Log("LoadSettings returning {0} with ServerIP {1} and LocalMAC {2}", opened, settings.ServerIP, settings.LocalMAC);
            }
            return opened;
        }

        /// <summary>
        /// Attempts to contact the server with the IP/Port authorization
        /// </summary>
        /// <param name="settings"></param>
        private static bool Open(ElriNia.CygSettings settings)
        {
            // Chooses and opens the telephony device, returning true only when OpenDevice returns
            // 0. Steps that need the user can set cancelled, so Initialize adds no error box for
            // them.
            bool opened = false;
            ElriNia.DeviceDescriptor dd;
            ElriNia.DeviceDescriptorList ddl = null;

            // If there are no audio devices, fall to standalone
            if (!settings.CtiMode)
            {
                // In softphone mode with no audio device stored, the client's first device is
                // chosen and saved. With no devices at all, the name stays empty.
                if (string.IsNullOrEmpty(settings.AudioDeviceName))
                {
                    string[] audioDevs = myClient.GetAudioDevices();
                    if (audioDevs != null && audioDevs.Length > 0)
                    {
                        settings.AudioDeviceName = audioDevs[0];
                        settings.Save(Path.Combine(workPath, "Settings.xml"));
                        myManager.CygnusSettings = settings;
                    }
                }
            }

            // Check if remote call control is allowed
            if (settings.UseRemoteCallControl)
            {
                // Remote call control stays on only if Config.ini allows it.
                settings.UseRemoteCallControl = AllowRemoteCallControl;
            }

            // Allow selection of operator (if Assist) and device (if not CTI or operator)
            if (curPbx != ElriNia.PbxType.SV9100 && settings.SystemMode == 2 && !settings.UseRemoteCallControl)
            {
                // Select the Operator
                if (fwait != null)
                {
                    fwait.Pause();
                }
                // Operator login is requested for PBX types other than SV9100 when SystemMode is 2
                // and remote call control is off. Cancelling marks the step as cancelled and fails
                // Open.
                frmLogin login = new frmLogin();
                DialogResult drOp = login.ShowDialog();
                if (fwait != null)
                {
                    fwait.Start();
                }
                if (drOp != DialogResult.OK)
                {
                    cancelled = true;
                    return false;
                }
                settings.UserName = login.UserName;
                settings.Password = login.Password;
            }

            myClient.CygnusSettings = settings;

            dd = null;
            int cteErr = 0;
            // Remote call control path: CompleteStartup runs here, and the device whose Number
            // equals CtiExtension is looked up. If none is found the user chooses: No fails Open,
            // and Yes falls back to the first local device below.
            if (settings.UseRemoteCallControl && settings.CtiOnly && settings.EnableSvc)
            {
                remoteCC = true;
                cteErr = myClient.CompleteStartup();
                if (cteErr == 0)
                {
                    ddl = myClient.GetDevices();
                    if (ddl != null)
                    {
                        foreach (ElriNia.DeviceDescriptor tempd in ddl)
                        {
                            if (tempd.Number.Equals(settings.CtiExtension))
                            {
                                dd = tempd;
                                break;
                            }
                        }
                    }
                }
                if (dd == null)
                {
                    LogUtil.Log("CtiPhone.Open failed for remote TAPI.  Couldn't find device for extesion {0}. See if user wants to try standalone mode",
                        settings.CtiExtension);
                    remoteCC = false;
                    string errMsg = Constants.Strings.GetString("CtiClient_MsgBox10");
                    if (cteErr == 1)
                    {
                        errMsg = Constants.Strings.GetString("CtiClient_MsgBox1");
                    }
                    else if (cteErr == 2)
                    {
                        errMsg = Constants.Strings.GetString("Assist_MsgBox7");
                    }
                    DialogResult accept = MessageBox.Show(mainForm, errMsg,
                        Constants.Strings.GetString("Server_Failure"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (accept != DialogResult.Yes)
                    {
                        opened = false;
                        return opened;
                    }
                }
            }

            if (dd == null)
            {
                ddl = myClient.GetLocalDevices();
                // Without a remotely found device, the first local device is used. With none, dd
                // stays null, OpenDevice is never called and Open returns false.
                if (ddl.Count > 0)
                {
                    dd = ddl[0];
                }
            }
            else
            {
                // A remotely found device is refused when it has an owner that differs, ignoring
                // case, from this machine/user/UCDesktop and whose lowercased text lacks the
                // substring tested below. For example, owner PC1/user1/UCDesktop is accepted when
                // running as user1 on PC1.
                string myOwner = string.Format("{0}/{1}/{2}",
                    System.Environment.MachineName, System.Environment.UserName, "UCDesktop");

                // See if the owner (if there is one) is different
                //  Owner is telephony server/user/appname
                if (!string.IsNullOrEmpty(dd.Owner) && string.Compare(dd.Owner, myOwner, true) != 0)
                {
                    string devOwner = dd.Owner;
                    string val = devOwner.ToLower();
                    if (val.IndexOf("outlook") < 0)
                    {
                        string errMsg = Constants.Strings.Format(Constants.Strings.GetString("Assist_MsgBox8"),
                            dd.Number, devOwner);
                        MessageBox.Show(mainForm, errMsg,
                            Constants.Strings.GetString("OpenConflict"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        opened = false;
                        cancelled = true;
                        return opened;
                    }
                }
            }

            {
                string user = settings.UserName;
                string passwd = settings.Extension;
                opened = false;
                // We have found a valid extension to open so open it
                try
                {
                    if (dd != null)
                    {
                        // The device is opened under settings.UserName. A nonzero return is logged
                        // in hex and an exception is logged with its stack; both leave opened
                        // false.
                        int serr = myClient.OpenDevice(dd, user);
                        if (serr == 0)
                        {
                            opened = true;
                        }
                        else
                        {
                            LogUtil.Log("OpenDevice Failed: {0}", Convert.ToString(serr, 16));
                        }
                    }
                }
                catch(System.Exception e)
                {
                    LogUtil.Log("OpenDevice Error: " + e.Message);
                    LogUtil.Log(e.StackTrace);
                    opened = false;
                }
            }

            return opened;
        }

        /// <summary>
        /// Shuts down the object associated with this client program
        /// </summary>
        private static void Shutdown()
        {
            // The order matters. Ports are cleared in the registry first, and then the client is
            // shut down. The manager is closed on a thread-pool thread so the wait for it can be
            // bounded, and then the channel is unregistered and the instance tracker released.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager");
            key.SetValue(Startup.PORT_KEY, string.Empty);
            key.Close();
            key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(APP_KEY);
            key.SetValue(Startup.PORT_KEY, string.Empty);
            key.Close();

            if (myClient != null)
            {
                LogUtil.Log("CtiPhone Shutdown CtiClient");
                myClient.Shutdown();
            }
            stopping = true;
            System.Threading.ThreadPool.QueueUserWorkItem(
                new System.Threading.WaitCallback(ServerShutdown), string.Empty);

            if (RmtChannel != null)
            {
                LogUtil.Log("CtiPhone Unregister Channel");
                System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(RmtChannel);
                RmtChannel = null;
            }

            if (prevCheck != null)
            {
                // Releasing the tracker lets a copy started with /restart stop waiting.
                prevCheck.Dispose();
                prevCheck = null;
            }

            // Waits at most 50 × 100 ms, about five seconds, for ServerShutdown to clear stopping.
            int cnt = 50;
            while ( stopping && cnt > 0)
            {
                System.Threading.Thread.Sleep(100);
                cnt--;
            }

            if (stopping)
            {
                LogUtil.Log("CygCmn did not shutdown. Exiting anyway");

                // Wait to make sure server has shut down
                try
                {
                    // If the manager did not finish, this waits while exactly one
                    // RemoteObjectServer process exists, polling every HELP_AUDIO_ID (1000) ms,
                    // and kills it after ten polls. With no such process, or several, the loop
                    // does not run.
                    Process[] procs = System.Diagnostics.Process.GetProcessesByName("RemoteObjectServer");
                    cnt = 10;
                    while ((procs != null) && (procs.Length == 1))
                    {
                        System.Threading.Thread.Sleep(HELP_AUDIO_ID);
                        cnt--;
                        if (cnt <= 0)
                        {
                            LogUtil.Log("CtiPhone.Shutdown:  RemoteObjectServer process did not terminate. Kill it.");
                            procs[0].Kill();
                            break;
                        }
                        procs = System.Diagnostics.Process.GetProcessesByName("RemoteObjectServer");
                    }
                }
                catch(Exception e)
                {
                    LogUtil.Log("CtiPhone.Shutdown:  Error terminating RemoteObjectServer process: " + e.Message);
                }
            }

        }

        /// <summary>
        /// Shuts down the bnridge interface
        /// </summary>
        /// <param name="state"></param>
        private static void ServerShutdown(object state)
        {
            LogUtil.Log("CtiPhone Shutdown CtiServer");

            if (myManager != null)
            {
                myManager.Close();
            }

            LogUtil.Log("Server Shutdown Complete");

            // Clearing this lets Shutdown's polling loop end early.
            stopping = false; //have to exit the loop
        }

        /// <summary>
        /// Helper function returns true isf duplicate instance of application
        /// </summary>
        /// <returns></returns>
        private static bool PrevInstance()
        {
            // Each call makes a new tracker keyed on "CtiPhone.exe" and keeps it in prevCheck. Any
            // error counts as no previous instance.
            bool dupInstance = false;

            try
            {
                prevCheck = new SingleInstanceTracker( "CtiPhone.exe" );
                dupInstance = !prevCheck.IsFirstInstance;
            }
            catch(Exception e)
            {
                LogUtil.Log("CtiPhone.PrevInstance Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }

            return dupInstance;
        }

        internal static bool LoadNics()
        {
            // Rebuilds AllNics from the system's adapters, skipping loopback and non-IPv4 ones.
            // Each entry records the adapter's MAC, IPv4 address, mask and the packed numbers
            // MatchSubnet compares. Returns whether the list ended up non-empty.
            AllNics = new List<NicDetails>();
            System.Net.NetworkInformation.NetworkInterface[] nics =
                System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            if (nics == null || nics.Length == 0)
            {
                return false;
            }

            List<string> ipList = new List<string>();
            // firstMacSet starts true when there is no stored MAC to look for. Otherwise it turns
            // true at the adapter whose MAC equals the stored one, ignoring case, and that
            // adapter's name becomes LocalNIC.
            bool firstMacSet = settings == null || string.IsNullOrEmpty(settings.LocalMAC);
            foreach(System.Net.NetworkInformation.NetworkInterface ni in nics)
            {
                if (ni.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                {
                    LogUtil.Log("LoadNics: Skip loopback adapter");
                    continue;
                }
                if (!ni.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
                {
                    // Skip
                    continue;
                }

                // The MAC is kept as bare hex digits; any colons are removed.
                string awMac = ni.GetPhysicalAddress().ToString();
                if (!string.IsNullOrEmpty(awMac))
                {
                    // Cut off ':'
                    if (awMac.IndexOf(":") > 0)
                    {
                        awMac = awMac.Replace(":", "");
                    }

                    awMac = awMac.Trim();
                }

                NicDetails info = new NicDetails(ni.Description, awMac);
                if (!firstMacSet)
                {
                    if (!string.IsNullOrEmpty(awMac))
                    {
                        firstMacSet = (String.Compare(settings.LocalMAC, awMac, true) == 0);
                        if (firstMacSet)
                        {
                            settings.LocalNIC = info.Name;
                        }
                    }
                }
                // Adapters are added even without a usable IPv4 address. Only those with an
                // address and a mask get IPAddress set, so MatchSubnet ignores the rest.
                AllNics.Add(info);

                System.Net.NetworkInformation.UnicastIPAddressInformationCollection uipic =
                    ni.GetIPProperties().UnicastAddresses;
                // Only IPv4 addresses that come with a mask are used. An adapter with several such
                // addresses ends up holding values from the last one processed.
                if ( uipic != null)
                {
                    foreach(System.Net.NetworkInformation.UnicastIPAddressInformation ipa in uipic)
                    {
                        if (ipa.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            if (ipa.IPv4Mask == null)
                            {
                                LogUtil.Log("LoadNics:  No mask for address {0}", ipa.Address);
                            }
                            else
                            {
                                string ipv4 = ipa.Address.ToString();
                                info.IPAddress = ipv4;
                                info.IsEnabled = (ni.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.NotPresent);

                                // An address already seen on an earlier adapter is not added to
                                // ipList again, and MatchSubnet later skips it by the same address
                                // test.
                                if (ipList.Contains(ipv4))
                                {
                                    LogUtil.Log("LoadNics:  Skip duplicate IP address of {0}", ipv4);
                                    continue;
                                }
                                ipList.Add(ipv4);

                                // Compare the subnets
                                byte[] maskBytes = ipa.IPv4Mask.GetAddressBytes();
                                long mask = 0L;
                                for (int idx = 0; idx < maskBytes.Length; idx++)
                                {
                                    mask <<= 8;
                                    mask += maskBytes[idx];
                                }
                                long addr = 0L;

                                byte[] addrBytes = ipa.Address.GetAddressBytes();
                                for (int idx = 0; idx < addrBytes.Length; idx++)
                                {
                                    addr <<= 8;
                                    addr += addrBytes[idx];
                                }

                                info.Subnet = ipa.IPv4Mask.ToString();
                                info.SubnetMask = mask;
                                info.Address = addr;
                            }
                        }
                    }
                }
                LogUtil.Log("LoadNics: Added {0}", info);
            }

            //  Force at least one entry, which won't match any valid adapter
            if (!firstMacSet)
            {
                // When a stored MAC matched no adapter, a placeholder entry with the stored NIC
                // name and MAC but no IP is added. It keeps the list non-empty but never matches
                // in MatchSubnet or MACFound, since both need an IP.
                NicDetails info = new NicDetails(settings.LocalNIC, settings.LocalMAC);
                LogUtil.Log("LoadNics: Add phantom NIC {0}", info);
                AllNics.Add(info);
            }

            return (AllNics.Count > 0);
        }

        /// <summary>
        /// Returns true if any of the local subnets matches the server subnet
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        internal static bool MatchSubnet(ElriNia.CygSettings settings)
        {
            // Returns true when a local adapter shares the PBX's subnet, setting LocalIP and
            // possibly LocalMAC. With no match but exactly one distinct local IP, that one is
            // used. Any exception returns false.
            bool isMatch = false;
            string localIP = string.Empty;

            StringCollection allIps = new StringCollection();
            StringCollection allMacs = new StringCollection();

            // Parse IP addresses from settings
            try
            {
                System.Net.IPAddress cpuAddr = System.Net.IPAddress.Any;
                // ServerIP may be a literal address or a host name; for a name, the first
                // non-loopback IPv4 DNS address is used. If none is found, cpuAddr is left null by
                // the failed TryParse, and the next use throws into the catch, returning false.
                if (!System.Net.IPAddress.TryParse(settings.ServerIP, out cpuAddr))
                {
                    // Try as DNS name
                    System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(settings.ServerIP);
                    for (int i = 0; i < hostEntry.AddressList.Length; i++)
                    {
                        if (hostEntry.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                            && !System.Net.IPAddress.IsLoopback(hostEntry.AddressList[i]))
                        {
                            cpuAddr = hostEntry.AddressList[i];
                            break;
                        }
                    }

                }

                LogUtil.Log("MatchSubnet:  CPU IP {0}", cpuAddr.ToString());

                byte[] cpuBytes = cpuAddr.GetAddressBytes();
                long cpu = 0L;
                // Packed the same way as in LoadNics, so the two numbers can be masked alike.
                for (int i = 0; i < cpuBytes.Length; i++)
                {
                    cpu <<= 8;
                    cpu += cpuBytes[i];
                }

                if (AllNics.Count == 0)
                {
                    return false;
                }

                long subMask, netAddr;
                foreach (NicDetails info in AllNics)
                {
                    //  Compare subnets
                    if (!string.IsNullOrEmpty(info.IPAddress))
                    {
                        localIP = info.IPAddress;
                        if (allIps.Contains(localIP))
                        {
                            LogUtil.Log("MatchSubnet:  Skip duplicate IP address of {0}", localIP);
                            continue;
                        }

                        allIps.Add(localIP);

                        string curMac = info.MAC;
                        if (!string.IsNullOrEmpty(curMac))
                        {
                            allMacs.Add(curMac);
                        }

                        // Compare subnets
                        subMask = info.SubnetMask;
                        netAddr = info.Address;
                        if ((netAddr & subMask) == (cpu & subMask))
                        {
                            isMatch = true;
                            localIP = info.IPAddress;
                            LogUtil.Log("MatchSubnet Succeeded for local {0} with PBX {1}", localIP, cpuAddr);
                            settings.LocalIP = localIP;
                            // The adapter's MAC is adopted when none is stored. Any match, even
                            // one whose MAC differs from the stored MAC, ends the scan through the
                            // isMatch check below, so the first matching adapter's IP is kept.
                            if (string.IsNullOrEmpty(settings.LocalMAC) && !string.IsNullOrEmpty(curMac))
                            {
                                settings.LocalMAC = curMac;
                                LogUtil.Log("MatchSubnet set local MAC to {0}", curMac);
                                break;
                            }
                            else if (string.Compare(settings.LocalMAC, curMac, true) == 0)
                            {
                                LogUtil.Log("MatchSubnet: Use previous MAC {0} IP {1} NIC {2}",
                                    curMac, localIP, info.Name);
                                break;      // use matched MAC
                            }
                            else
                            {
                                // Continue to next address.
                                LogUtil.Log("MatchSubnet: Continue after Match IP for MAC {0} on NIC {1} vs. registered MAC {2}",
                                    curMac, info.Name, settings.LocalMAC);
                            }
                        }
                        else
                        {
                            LogUtil.Log("MatchSubnet: No match for local {0}/{1} with PBX {2}", localIP, info.Subnet, cpuAddr);
                        }
                    }

                    if (isMatch)
                    {
                        break;
                    }
                }
                // Fallback when there is only one distinct local address: it is used even though
                // its subnet differs, together with the first MAC when none is stored.
                if (!isMatch && allIps.Count == 1)
                {
                    settings.LocalIP = allIps[0];
                    if (string.IsNullOrEmpty(settings.LocalMAC) && allMacs.Count > 0)
                    {
                        settings.LocalMAC = allMacs[0];
                    }
                    isMatch = true;
                    LogUtil.Log("MatchSubnet: No match found, using only valid IP address of {0} with local MAC {1}", 
                        settings.LocalIP, settings.LocalMAC);
                }

            }
            catch (System.Exception e)
            {
                LogUtil.Log("MatchSubnet:  Unable to compare addresses {0}", e.Message);
            }

            return isMatch;
        }

        /// <summary>
        /// True when an enabled adapter carries the stored MAC, ignoring case, with a real IPv4
        /// address. A different IP on that adapter is only logged, and settings.LocalIP is left as
        /// it is. The list is built first if it is still empty.
        /// </summary>
        internal static bool MACFound(ElriNia.CygSettings settings)
        {
            bool ok = false;
            LogUtil.Log("MACFound:  Checking for MAC {0}", settings.LocalMAC);
            if (AllNics.Count == 0)
            {
                LoadNics(); // This mehtod has already been called, but this ensures the NIC list is built
            }
            if (AllNics.Count > 0 && !string.IsNullOrEmpty(settings.LocalMAC))
            {
                foreach (NicDetails ni in AllNics)
                {
                    if (!ni.IsEnabled)
                    {
                        continue;
                    }
                    if (string.Compare(settings.LocalMAC, ni.MAC, true) == 0
                        && !string.IsNullOrEmpty(ni.IPAddress) && !ni.IPAddress.Equals("0.0.0.0"))
                    {
                        // Ensure IP address matches, if not - use it anyway
                        if (string.Compare(ni.IPAddress, settings.LocalIP) != 0)
                        {
                            LogUtil.Log("MACFound: Change local IP from {0} to {1} for {2}",
                                settings.LocalIP, ni.IPAddress, ni.Name);
                        }
                        else
                        {
                            LogUtil.Log("MACFound: Using IP {0} for MAC {1} on {2}",
                                ni.IPAddress, ni.MAC, ni.Name);
                        }
                        ok = true;
                        break;
                    }
                }
            }

            return ok;
        }

        /// <summary>
        /// Sets LocalMAC and LocalNIC from the first adapter whose IP equals settings.LocalIP
        /// exactly, and returns whether one was found. While scanning, firstMac records the first
        /// MAC seen, for Run's fallback.
        /// </summary>
        internal static bool SetLocalMac(ElriNia.CygSettings settings)
        {
            bool ok = false;

            try
            {
                if (AllNics.Count > 0)
                {
                    foreach (NicDetails ni in AllNics)
                    {
                        if (!string.IsNullOrEmpty(ni.MAC))
                        {
                            if (string.IsNullOrEmpty(firstMac))
                            {
                                firstMac = ni.MAC;
                            }

                            if (string.Compare(ni.IPAddress, settings.LocalIP) == 0)
                            {
                                ok = true;
                                settings.LocalMAC = ni.MAC;
                                settings.LocalNIC = ni.Name;
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogUtil.Log("SetLocalMac Error: {0}", e.Message);
                LogUtil.Log(e.StackTrace);
            }

            return ok;
        }

        /// <summary>
        /// Registers a TCP channel used for reaching a copy that is already running. Everything
        /// happens only when no remoting application name exists yet; setting the name here also
        /// makes InitSvc leave the name alone later.
        /// </summary>
        internal static void InitRemoting()
        {
            // Create the channel.
            try
            {
                LogUtil.Log("CtiPhone.InitRemoting");

                if (System.Runtime.Remoting.RemotingConfiguration.ApplicationName == null ||
                    System.Runtime.Remoting.RemotingConfiguration.ApplicationName.Length == 0)
                {
                    System.Runtime.Remoting.RemotingConfiguration.ApplicationName = "CtiPhone";

                    System.Runtime.Remoting.Channels.IClientFormatterSinkProvider clientSink = null;
                    System.Runtime.Remoting.Channels.IServerFormatterSinkProvider serverSink = null;
                    if (UseSoap)
                    {
                        clientSink = new System.Runtime.Remoting.Channels.SoapClientFormatterSinkProvider();
                        serverSink = new System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider();
                        ((System.Runtime.Remoting.Channels.SoapServerFormatterSinkProvider)serverSink).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
                    }
                    else
                    {
                        clientSink = new System.Runtime.Remoting.Channels.BinaryClientFormatterSinkProvider();
                        serverSink = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
                        ((System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider)serverSink).TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
                    }

                    System.Collections.IDictionary props =
                        new System.Collections.Hashtable();
                    // Named so that InitSvc can find and remove it; no port is set.
                    props["name"] = "CtiPhoneRemoting";

                    // Same one-address rule as InitSvc, but LocalIP is never switched here. When
                    // Run calls this before LoadSettings, settings is still null and no binding is
                    // done.
                    if ((settings != null) && !string.IsNullOrEmpty(settings.LocalIP))
                    {
                        // Don't bind if there is only  one IP address available
                        // Fixes problem where tcp channel cannot bind
                        int addrCnt = 0;
                        System.Net.IPHostEntry hostEntry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                        for (int i1 = 0; i1 < hostEntry.AddressList.Length; i1++)
                        {
                            if (hostEntry.AddressList[i1].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                                && !System.Net.IPAddress.IsLoopback(hostEntry.AddressList[i1]))
                            {
                                addrCnt++;
                            }
                        }

                        if (addrCnt > 1)
                        {
                            props["bindTo"] = settings.LocalIP;
                            props["machineName"] = settings.LocalIP;
                            boundToIp = true;
                            LogUtil.Log("CtiPhone.InitRemoting:  Bind channel to address {0}", 
                                settings.LocalIP);
                        }
                        else
                        {
                            boundToIp = false;
                            LogUtil.Log("CtiPhone.InitRemoting:  Skip channel bind with IP address count = {0}", addrCnt);
                        }
                    }
                    System.Runtime.Remoting.Channels.IChannel chancito =
                        new System.Runtime.Remoting.Channels.Tcp.TcpChannel(props, clientSink, serverSink);
                    ElriNia.RmtMgr.UseHttp = false;
                    System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(chancito, false);
                }
            }
            catch (System.Exception e)
            {
                LogUtil.Log("CtiPhone.InitRemoting: " + e.Message);
            }
        }

        private static ElriNia.PbxType CurrentPbx
        {
            get
            {
                // Reads PbxType from the Connection section. A missing file, an empty value or an
                // unknown name leaves the enum default. Every read also overwrites the cached
                // curPbx.
                ElriNia.PbxType pbx = default(ElriNia.PbxType);

                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    string strType = inif.ReadString("Connection", "PbxType", default(ElriNia.PbxType).ToString());
                    if (!string.IsNullOrEmpty(strType))
                    {
                        Enum.TryParse<ElriNia.PbxType>(strType, out pbx);
                    }
                }

                curPbx = pbx;
                return pbx;
            }
        }

        internal static string Market
        {
            get
            {
                // Defaults to "US" both without Config.ini and without the key.
                string mrk = "US";
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    mrk = inif.ReadString("Connection", "Market", "US");
                }

                return mrk;
            }
        }
        
        public static bool UseCte
        {
            get
            {
                // Each flag below is read fresh from Config.ini on every access, and its default
                // applies both when the file is absent and when the key is missing, except where
                // noted.
                bool use = false;

                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    use = inif.ReadBoolean("Connection", "UseCTE", false);
                }

                return use;
            }
        }

        private static bool AllowCtiOnly
        {
            get
            {
                bool useOnly = false;

                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    useOnly = inif.ReadBoolean("Connection", "AllowCtiOnly", false);
                }

                return useOnly;
            }
        }

        internal  static bool ForceInUc
        {
            get;
            set;
        }

        private static bool InUcMode
        {
            get
            {
                // Returns the InUCMode feature flag. As a side effect, a true ForceInUc entry in
                // Config.ini switches the ForceInUc property on; nothing here ever turns it off.
                bool useUc = false;

                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    useUc = inif.ReadBoolean("Features", "InUCMode", false);

                    // Once set, this stays on
                    bool forceUc = inif.ReadBoolean("Features", "ForceInUc", Startup.ForceInUc);
                    if (forceUc)
                    {
                        Startup.ForceInUc = forceUc;
                    }
                }

                return useUc;
            }
        }

        private static bool ShowAdvanced
        {
            get
            {
                bool show = true;
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    show = inif.ReadBoolean("Features", "ShowAdvanced", true);
                }
                return show;
            }
        }

        internal static bool UcInfoOnly
        {
            get
            {
                // The defaults differ: without Config.ini this is false, but when the file exists
                // and lacks the key it is true.
                bool ucInfo = false;
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    ucInfo = inif.ReadBoolean("Features", "UcInfoOnly", true);
                }
                return ucInfo;
            }
        }

        private static bool UseXmlPro
        {
            get
            {
                // As with UcInfoOnly, the result is false without Config.ini but true when the
                // file exists and lacks the key.
                bool use = false;
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    use = inif.ReadBoolean("Features", "UseXmlPro", true);
                }

                return use;
            }
        }

        private static string ManufacturerName
        {
            get
            {
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                string name = Startup.SUITE_NAME;
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    name = inif.ReadString("Settings", "Manufacturer", Startup.SUITE_NAME);
                }
                return name;
            }
        }

        private static string ProductName
        {
            get
            {
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                string name = Startup.APP_NAME;
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    name = inif.ReadString("Settings", "Product", Startup.APP_NAME);
                }
                return name;
            }
        }

        private static bool AllowRemoteCallControl
        {
            get
            {
                bool allow = true;

                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    allow = inif.ReadBoolean("Connection", "AllowRemoteCallControl", true);
                }

                return allow;
            }
        }

        private static bool AllowTermType
        {
            get
            {
                bool allow = false;
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    allow = inif.ReadBoolean("Connection", "AllowTermType", false);
                }

                return allow;
            }
        }

        /// <summary>
        /// Gets the version for this beta release
        /// </summary>
        private static int DevVersion
        {
            get
            {
                // Defaults to 800 when there is no file or no key.
                int vers = 800; // Signal newest version
                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    vers = inif.ReadInteger("Features", "DevVersion", 800);
                }
                return vers;
            }
        }

        private static bool UseSoap
        {
            get
            {
                // Picks SOAP instead of binary formatting; InitRemoting and InitSvc both read it
                // for their channels.
                bool use = false;

                string cfgPath = Path.Combine(Application.StartupPath, CONFIG_FILE);

                if (File.Exists(cfgPath))
                {
                    WinUtils.IniFile inif = new WinUtils.IniFile(cfgPath);
                    use = inif.ReadBoolean("Connection", "UseSoap", false);
                }

                return use;
            }
        }
        
        private static bool ShowE911()
        {
            // Pauses a visible wait window and shows the emergency-calling wording and details
            // from the manager. Returns true only when the dialog ends with OK.
            bool ok = false;
            if (fwait != null)
            {
                if (fwait.Visible)
                {
                    fwait.Pause();
                }
            }
            TorvoTix.CtiClient.frmE911 e911 = new TorvoTix.CtiClient.frmE911();
            e911.Message = myManager.GetE911Wording();
            e911.MoreInfo = myManager.GetE911MoreInfo();
            DialogResult drE = e911.ShowDialog();
            if (ok)
            {
                fwait.Start();
            }
            return (drE == DialogResult.OK);
        }

        private static string GetPbxAddress()
        {
            // Returns the default host name itself when DNS resolves it, and null otherwise.
            // Lookup errors are swallowed.
            string serverIP = null;

            try
            {
                System.Net.IPAddress[] addrs = System.Net.Dns.GetHostAddresses(
                    Startup.DEFAULT_SV9100_NAME);
                if (addrs != null && addrs.Length > 0)
                {
                    serverIP = Startup.DEFAULT_SV9100_NAME;
                }
            }
            catch { }

            return serverIP;
        }

        private static void ValidateAddress(object sender, CtiClientCommon.InputBoxValidatingArgs args)
        {
            // Input-box validator: ok starts true and turns false only when the text resolves to
            // at least one address. args.Cancel takes ok, so empty or unresolvable text is
            // rejected. The message is set either way.
            bool ok = true;
            string addr = args.Text;
            if (!string.IsNullOrEmpty(addr))
            {
                try
                {
                    System.Net.IPAddress[] addrs = System.Net.Dns.GetHostAddresses(addr);
                    if (addrs != null && addrs.Length > 0)
                    {
                        ok = false;
                    }
                }
                catch { }
            }
            args.Cancel = ok;
            args.Message = "Unable to contact telephone system";
        }

        private static void SyncSettings(ElriNia.CygSettings settings, ElriNia.UcUserSetting user)
        {
            // Queries the PBX through XmlProWrapper. From the UC server data and the logged-in
            // user it then derives the service address, ports, modes and licenses in settings, and
            // finally hands settings to CtiManager.
            ElriNia.XmlProWrapper xml = ElriNia.XmlProWrapper.GetWrapper(settings.ServerIP, settings.XmlPort);

            // Get UC info settings for CTI port, Licensing, and SIP (if required)
            ElriNia.UcGeneralSettings ucSettings = xml.GetServerSettings();

            int ival;
            int port = 0;
            // The UC service counts as available only when the server reports it and InUcMode and
            // ForceInUc are not both on; EnableSvc below depends on it. Without server data it
            // stays false.
            svcAvailable = false;
            if (ucSettings != null)
            {
                svcAvailable = ucSettings.IsAvailable;
                hasUcServer = ucSettings.IsAvailable;
                if (svcAvailable)
                {
                    svcAvailable = !Startup.InUcMode || !Startup.ForceInUc;
                }

                LogUtil.Log("SyncSettings: UC Server Enabled = {0} with IP/Name {1}/{2}",
                    ucSettings.IsAvailable, ucSettings.ServerIP, ucSettings.ServerName);
                if (ucSettings.IsAvailable && svcAvailable)
                {
                    // The server's IP is preferred, and its name is used when the IP is empty.
                    // With no usable service, the address is cleared.
                    settings.ServiceIP = ucSettings.ServerIP;
                    if (string.IsNullOrEmpty(ucSettings.ServerIP) && !string.IsNullOrEmpty(ucSettings.ServerName))
                    {
                        settings.ServiceIP = ucSettings.ServerName;
                    }
                    settings.ServicePort = ucSettings.ServerPort;
                }
                else
                {
                    settings.ServiceIP = string.Empty;
                }

                // Each value read here is applied only when it is non-empty and parses as an
                // integer, so absent or malformed entries keep what settings already held.
                String respo = xml.GetValue("1020", 8, 0, 0);
                if (!string.IsNullOrEmpty(respo))
                {
                    port = 0;
                    if (int.TryParse(respo, out port))
                    {
                        settings.CtiPort = port;
                    }
                }
                respo = xml.GetValue("1046", 0, 0, 0);
                if (!string.IsNullOrEmpty(respo))
                {
                    ival = 0;
                    if (int.TryParse(respo, out ival))
                    {
                        settings.SystemMode = ival;
                    }
                }
                respo = xml.GetValue("1046", 0, 0, 5);
                if (!string.IsNullOrEmpty(respo))
                {
                    port = 0;
                    if (int.TryParse(respo, out port))
                    {
                        settings.SipPort = port;
                    }
                }
                respo = xml.GetValue("1046", 0, 0, 6);
                if (!string.IsNullOrEmpty(respo))
                {
                    ival = 0;
                    if (int.TryParse(respo, out ival))
                    {
                        settings.SipEncrypt = (ival != 0);
                    }
                }
                respo = xml.GetValue("1046", 0, 0, 13);
                if (!string.IsNullOrEmpty(respo))
                {
                    ival = 0;
                    if (int.TryParse(respo, out ival))
                    {
                        settings.UseNat = (ival != 0);
                    }
                }

                respo = xml.GetValue("1047", 0, 0, 0);
                if (!string.IsNullOrEmpty(respo))
                {
                    port = 0;
                    if (int.TryParse(respo, out port))
                    {
                        settings.LicensePort = port;
                    }
                }
            }

            // The user's values set the trial flag, the two extensions and CTI mode. EnableSvc
            // needs both service availability and permission for this user to connect.
            settings.TrialMode = user.TrialMode;

            settings.CtiExtension = user.DesksetExt;
            settings.Extension = user.SoftphoneExt;

            settings.CtiMode = user.LoginDeskset;
            settings.EnableSvc = svcAvailable && user.AllowServerConnect;
            // CtiOnly needs a deskset login together with either a deskset-level license or no
            // softphone extension. Remote call control then also needs shared services and no
            // voice mail.
            settings.CtiOnly = ((user.LicenseLevel == ElriNia.UcLicenseLevel.Deskset)
                || string.IsNullOrEmpty( user.SoftphoneExt))
                && user.LoginDeskset;
            settings.UseRemoteCallControl = settings.CtiOnly
                && settings.EnableSvc && !user.EnableVM;    // For now

            // The license is rebuilt from scratch. Take an attendant with a deskset-level license,
            // CtiOnly and shared services, with no VM or agent mode: that user gets
            // Basic|Superior, Basic again and SharedServices, and no Value because of CtiOnly.
            // Advanced is added only for users who are not attendants.
            settings.License = ElriNia.LicenseMode.None;
            if (user.IsAttendant)
            {
                settings.License = ElriNia.LicenseMode.Basic | ElriNia.LicenseMode.Superior;
            }
            if (user.LicenseLevel != ElriNia.UcLicenseLevel.Softphone)
            {
                settings.License |= ElriNia.LicenseMode.Basic;
            }
            if (!settings.CtiOnly)
            {
                settings.License |= ElriNia.LicenseMode.Value;
            }
            if (user.AdvancedFeatures)
            {
                if (!user.IsAttendant)
                {
                    LogUtil.Log("SyncSettings: Skip Advanced Features license with Attendant");
                    settings.License |= ElriNia.LicenseMode.Advanced;
                }
                else
                {
                    LogUtil.Log("SyncSettings: Add Advanced Features license w/o Attendant");
                }
            }
            // Voice mail, shared services and agent mode add InMail, SharedServices and Acd.
            // CheckLicense later strips InMail and Acd for ordinary devices.
            if (user.EnableVM)
            {
                settings.License |= ElriNia.LicenseMode.InMail;
            }
            if (settings.EnableSvc)
            {
                settings.License |= ElriNia.LicenseMode.SharedServices;
            }

            // Add required licenses here - like ACD, CRM, etc.
            if(user.AgentMode)
            {
                settings.License |= ElriNia.LicenseMode.Acd;
            }

            TorvoTix.CtiServer.CtiManager.ClientSettings = settings;
        }

        /// <summary>
        /// Prompt for the username and password for SV9100.  If the user doesn't
        /// exist, then the Status will be returned as Failed status
        /// </summary>
        /// <returns></returns>
        private static ElriNia.UcUserSetting GetUser()
        {
            // Shows the connect dialog prefilled from settings. On OK it copies the address, port,
            // credentials and mode back. Returns null on cancel, which makes startup end.
            ElriNia.UcUserSetting resp = null;
            frmConnect conn = new frmConnect();
            conn.PbxAddress = settings.ServerIP;
            conn.XmlPort = settings.XmlPort;
            conn.UserName = settings.UserName;
            conn.Password = settings.Password;

            conn.SoftphoneMode = !settings.CtiMode;
            conn.AdvancedLicense = ((settings.License & ElriNia.LicenseMode.Advanced) != 0);
            conn.UcInfoOnly = Startup.UcInfoOnly;
            conn.InUcMode = Startup.InUcMode;

            if (Startup.ShowAdvanced)
            {
                conn.ShowAdvanced = true;
                LogUtil.Log("GetUser: Show Advanced Features checkbox due to config.ini setting");
            }
            else
            {
                conn.ShowAdvanced = false;
                LogUtil.Log("GetUser: Hide Advanced Features checkbox due to config.ini setting");
            }

            DialogResult dr = conn.ShowDialog();
            if (dr == DialogResult.OK)
            {
                resp = conn.CurrentUser;

                // Save which features are licensed, in case they change later (for restart)
                // By default, the settings favor USER over LICENSE or individual values
                settings.ServerIP = conn.PbxAddress;
                settings.XmlPort = conn.XmlPort;
                settings.UserName = conn.UserName;
                settings.Password = conn.Password;

                settings.CtiMode = !conn.SoftphoneMode;
                resp.LoginDeskset = !conn.SoftphoneMode;
                // AdvancedFeatures is taken from the dialog only when Config.ini shows that
                // checkbox; otherwise the user's own value stays.
                if (Startup.ShowAdvanced)
                {
                    resp.AdvancedFeatures = conn.AdvancedLicense;
                    LogUtil.Log("GetUser: Set AdvancedFeatures = {0}", resp.AdvancedFeatures);
                }
                else
                {
                    LogUtil.Log("GetUser: Skip AdvancedFeatures setting");
                }
                settings.EnableCrm = resp.AllowCrm;

                // A request to change audio reuses audioError, so Initialize offers the audio
                // dialog.
                if (conn.ChangeAudio)
                {
                    audioError = true;
                }

                // An adapter index chosen inside AllNics replaces the stored MAC and NIC name when
                // its MAC is non-empty and differs, ignoring case.
                if (conn.SelectedNic >= 0 && Startup.AllNics.Count > conn.SelectedNic)
                {
                    NicDetails ndsel = Startup.AllNics[conn.SelectedNic];
                    if( !string.IsNullOrEmpty( ndsel.MAC) && string.Compare(ndsel.MAC, settings.LocalMAC,true) != 0)
                    { 
                        LogUtil.Log("GetUser: Change local MAC from {0} to {1}/{2}",
                            settings.LocalMAC, ndsel.MAC, ndsel.Name);
                        settings.LocalMAC = ndsel.MAC;
                        settings.LocalNIC = ndsel.Name;
                    }
                }

                LogUtil.Log("Startup.GetUser: using user {0} for PBX {1}", resp.UserID, settings.ServerIP);
            }
            else
            {
                LogUtil.Log("Startup.GetUser: Cancelled");
            }

            return resp;
        }
    }
}
