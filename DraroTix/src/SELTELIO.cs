/*
 * Windows service whose start-up work runs on a timer thread rather than in OnStart. OnStart only
 * starts StartupTimer. Each StartupTimerHandler call checks the phone services, calls
 * Utils.InitService and re-arms the timer with a growing delay until start-up succeeds or the app
 * ends. After success the startup timer is disposed and, if Utils.Backups() allows, BackupTimer
 * polls every minute. It calls DoBackup at most once per calendar day. DoBackup reloads the four
 * path lists and ExcludeLogFiles from the backup ini file, then DoZip writes them through the
 * recursive CompressFolder, which filters names with Exclude.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Collections;
using System.ServiceProcess;
using System.Timers;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.VisualBasic.CompilerServices;

using TorvoTix;

namespace DraroTix
{
    public class SELTELIO : System.ServiceProcess.ServiceBase
    {
        #region Constructors

        public SELTELIO()
            : base()
        {
            // Neither timer is started here: OnStart starts the 30 s startup timer, and the 60 s
            // backup timer starts only after start-up succeeds.
            StartupTimer = new System.Timers.Timer(30000);
            BackupTimer = new System.Timers.Timer(60000);
            // Seeding with today means the first backup runs only once the date has moved on. A
            // service started Monday at 10:00 first backs up on the first tick after midnight.
            lastCheckDate = System.DateTime.Today;
            retryCount = 0;
            shuttingDown = false;

            AppData = new ArrayList();
            ProgFiles = new ArrayList();
            Inclusions = new ArrayList();
            Exclusions = new ArrayList();
            ExcludeLogFiles = true;

            //This call is required by the Designer.
            this.InitializeComponent();
            // Set after InitializeComponent, so ServiceBase writes no automatic event-log entries
            // for start, stop and similar commands.
            AutoLog = false;
        }

        #endregion

        #region Member Variables and Properties

        private System.Timers.Timer _StartupTimer;
        private System.Timers.Timer StartupTimer
        {
            get
            {
                return _StartupTimer;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Removing a new delegate instance still detaches the old one, because delegates
                // to the same method on the same object compare equal.
                System.Timers.ElapsedEventHandler handler = new System.Timers.ElapsedEventHandler(StartupTimerHandler);
                if (_StartupTimer != null)
                {
                    _StartupTimer.Elapsed -= handler;
                }
                // Assigning null, as the startup handler does once start-up succeeds, leaves the
                // old timer unhooked and the property empty.
                _StartupTimer = value;
                if (_StartupTimer != null)
                {
                    _StartupTimer.Elapsed += handler;
                }
            }
        }

        private System.Timers.Timer _BackupTimer;
        private System.Timers.Timer BackupTimer
        {
            get
            {
                return _BackupTimer;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Timers.ElapsedEventHandler handler = new System.Timers.ElapsedEventHandler(BackupTimerHandler);
                if (_BackupTimer != null)
                {
                    _BackupTimer.Elapsed -= handler;
                }
                _BackupTimer = value;
                if (_BackupTimer != null)
                {
                    _BackupTimer.Elapsed += handler;
                }
            }
        }


        /// <summary>
        /// Must equal the ServiceName set by ProjectInstaller and the name its Uninstall searches
        /// for.
        /// </summary>
        public const string SVCNAME = "SELTELIO";
        private DateTime lastCheckDate;
        /// <summary>
        /// Shared by every retry branch of StartupTimerHandler. It also scales the re-arm interval
        /// after InitService asks for a retry.
        /// </summary>
        private int retryCount;
        /// <summary>
        /// Makes the stop work run once even when OnShutdown and the service controller both reach
        /// OnStop.
        /// </summary>
        private bool shuttingDown;

        /// <summary>
        /// Full folder paths to zip, rebuilt by DoBackup on each backup from the ini file's
        /// APP_DATA section.
        /// </summary>
        private ArrayList AppData;
        private ArrayList ProgFiles;
        /// <summary>
        /// File-name patterns for Directory.GetFiles, one search per pattern in each folder.
        /// </summary>
        private ArrayList Inclusions;
        /// <summary>
        /// Names compared case-sensitively by ArrayList.Contains against file and folder names in
        /// Exclude.
        /// </summary>
        private ArrayList Exclusions;
        private bool ExcludeLogFiles;

        private System.ComponentModel.IContainer components;

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // The main entry point for the process
        [System.MTAThread]
        public static void Main()
        {
            System.ServiceProcess.ServiceBase[] ServicesToRun;

            // More than one NT Service may run within the same process. To add
            // another service to this process, change the following line to
            // create a second service object.
            ServicesToRun = new ServiceBase[] { new SELTELIO() };

            // Blocks, dispatching service commands, until the service stops.
            System.ServiceProcess.ServiceBase.Run(ServicesToRun);
        }

        /// <summary>
        /// The name set here is the one the service control manager uses, so it must match the
        /// installer's ServiceInstaller.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ServiceName = SVCNAME;
        }

        /// <summary>
        /// Set things in motion so your service can do its work.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        protected override void OnStart(string[] args)
        {
            ProjectData.ClearProjectError();

            try
            {
                // Returning quickly keeps OnStart inside the service manager's start timeout. The
                // slow checks and the 10 s wait happen in StartupTimerHandler 30 s later.
                StartupTimer.Start();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                // A failure to start the timer ends the whole process.
                ProjectData.EndApp();
                ProjectData.ClearProjectError();
            }
        }

        protected override void OnShutdown()
        {
            Utils.Log("OnShutdown");
            OnStop();
            base.OnShutdown();
        }

        /// <summary>
        /// Stop this service.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                Utils.Log("OnStop");
                if (!shuttingDown)
                {
                    shuttingDown = true;
                    // StartupTimer is null after a successful start-up, so this check is needed on
                    // every normal stop.
                    if (StartupTimer != null)
                    {
                        StartupTimer.Stop();
                    }
                    Utils.Shutdown();
                    try
                    {
                        if (Globals.EventLog1 != null)
                        {
                            Globals.EventLog1.WriteEntry("Stop");
                        }
                    }
                    catch (Exception e)
                    {
                        ProjectData.SetProjectError(e);
                        Utils.Log("OnStop0: " + e.Message);
                        ProjectData.ClearProjectError();
                    }
                    // Forcing collection and finalizers here runs the finalizers of objects
                    // already released by Utils.Shutdown before the process exits.
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                Utils.Log("OnStop: " + e.Message);
                ProjectData.ClearProjectError();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void StartupTimerHandler(System.Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Disabling first keeps the auto-reset timer from firing again while this long
                // handler runs. Every retry path re-enables it before returning.
                StartupTimer.Enabled = false;

                bool tapiStatus;

                // The result is overwritten below and never checked.
                int hr = Globals.InitGlobals();

                tapiStatus = true;
                // retryCount is shared by all retry steps below. For PBX_CALTETIX, a missing TapiSrv is
                // retried twice (at retryCount 0 and 1) before going on anyway.
                if (Utils.CurrentPbx() == ElriNia.PbxType.CALTETIX)
                {
                    // Example for PBX_CALTETIX with TapiSrv not found: calls at retryCount 0 and 1
                    // re-arm for 30 s. At 2 the handler goes on regardless.
                    tapiStatus = Utils.GetOtherServiceStatus("TapiSrv");
                    if (!tapiStatus && retryCount < 2)
                    {
                        StartupTimer.Interval = 30000;
                        StartupTimer.Enabled = true;
                        retryCount = retryCount + 1;
                        Utils.Log("Unable to locate TAPI service");
                        return;
                    }
                }
                else
                {
                    // Other PBX types reset the count to 5 on every call. That skips the retry
                    // below, which needs a count under 3, and fixes the later InitService back-off
                    // at 7 × 30 s = 210 s.
                    retryCount = 5;
                }
                // Only reachable with a count of 0 to 2, so this gives PBX_CALTETIX at most the
                // retries left over from the TapiSrv check. Three in total are shared between the
                // two checks.
                if (Globals.SC != null && Globals.SC.Status != ServiceControllerStatus.Running && retryCount < 3)
                {
                    StartupTimer.Interval = 30000;
                    StartupTimer.Enabled = true;
                    Utils.Log(string.Format("TAPI service {0} is not running. State = {1}", Globals.SC.ServiceName, Globals.SC.Status.ToString()));
                    retryCount = retryCount + 1;
                    return;
                }

                // wait for TAPI to be ready to go
                Thread.Sleep(10000);

                // A negative result is fatal, a positive one means try again later, and zero means
                // initialized.
                hr = Utils.InitService();
                if (hr < 0)
                {
                    Utils.Log("Unable to start DraroTix", EventLogEntryType.Error);
                    ProjectData.EndApp();
                }
                else if (hr > 0)
                {
                    if (retryCount < 12)
                    {
                        // Example for PBX_CALTETIX starting at 2: the delays become 120 s, 180 s,
                        // 240 s, 300 s and then 360 s. Once the count reaches 12 it stops growing,
                        // so 360 s repeats.
                        retryCount = retryCount + 2;
                    }
                    StartupTimer.Interval = 30000*retryCount;
                    StartupTimer.Enabled = true;
                    // Handlers from the failed attempt are removed so the next attempt does not
                    // add them twice.
                    Utils.RemoveHandlers();
                    return;
                }

                if (!Utils.AddHandlers())
                {
                    Utils.Log("Unable to add event handlers for service", EventLogEntryType.Error);
                    ProjectData.EndApp();
                }

                Utils.Log("Start");

                // Setting the property to null also unhooks StartupTimerHandler and tells OnStop
                // there is no startup timer left.
                StartupTimer.Dispose();
                StartupTimer = null;

                // Backups run only when Utils.Backups() agrees; otherwise BackupTimer is never
                // started.
                if (Utils.Backups())
                {
                    BackupTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Utils.Log("StartupTimerHandler Error: " + ex.Message);
                ProjectData.EndApp();
            }
        }

        private void BackupTimerHandler(System.Object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // check to see if we should do our daily backup
                BackupTimer.Stop();
                // True only once the date is later than the last check, so the backup runs at most
                // once per calendar day.
                if (DateTime.Compare(DateTime.Today, lastCheckDate) > 0)
                {
                    DoBackup();
                    // Set only after DoBackup returns. DoBackup catches its own errors, so a
                    // failed backup still counts as today's and is not retried until tomorrow.
                    lastCheckDate = DateTime.Today;
                }
            }
            catch (Exception exp)
            {
                ProjectData.SetProjectError(exp);
                Utils.Log("BackupTimerHandler: " + exp.Message);
                ProjectData.ClearProjectError();
            }
            // Outside the try, so the minute polling resumes even after an exception.
            BackupTimer.Start();
        }

        private void DoBackup()
        {
            try
            {
                // Without the ini file nothing is cleared or zipped and the lists keep their last
                // contents.
                if (File.Exists(Globals.BackupIniFile))
                {
                    // Clearing before reading means edits to the ini file take effect on the next
                    // daily run without a restart.
                    this.AppData.Clear();
                    this.ProgFiles.Clear();
                    this.Inclusions.Clear();
                    this.Exclusions.Clear();

                    WinUtils.IniFile ifile = new WinUtils.IniFile(Globals.BackupIniFile);
                    System.Array pSectNames = ifile.GetSectionNames();
                    // Section names are matched with case-sensitive string equality, so each
                    // section must be spelled exactly.
                    ArrayList pSectNameClnct = new ArrayList(pSectNames);
                    if (pSectNameClnct.Contains("APP_DATA"))
                    {
                        System.Array pvNames = ifile.GetValueNames("APP_DATA");
                        ArrayList pvNameColl = new ArrayList(pvNames);
                        foreach (string pvName in pvNameColl)
                        {
                            // Each value is a path relative to Globals.AppDataPath. A rooted value
                            // replaces the base path entirely under Path.Combine's rules.
                            this.AppData.Add(Path.Combine(Globals.AppDataPath, ifile.ReadString("APP_DATA", pvName)));
                        }
                    }
                    if (pSectNameClnct.Contains("PROG_FILES"))
                    {
                        System.Array pvNames = ifile.GetValueNames("PROG_FILES");
                        ArrayList pvNameColl = new ArrayList(pvNames);
                        foreach (string pvName in pvNameColl)
                        {
                            this.ProgFiles.Add(Path.Combine(Globals.ProgFilesPath, ifile.ReadString("PROG_FILES", pvName)));
                        }
                    }
                    if (pSectNameClnct.Contains("INCLUSIONS"))
                    {
                        System.Array pvNames = ifile.GetValueNames("INCLUSIONS");
                        ArrayList pvNameColl = new ArrayList(pvNames);
                        foreach (string pvName in pvNameColl)
                        {
                            // "*.*" values are left out of the list. With no other pattern,
                            // CompressFolder gathers no files and only walks the subfolders.
                            if (String.Compare(ifile.ReadString("INCLUSIONS", pvName), "*.*", false) != 0)
                            {
                                this.Inclusions.Add(ifile.ReadString("INCLUSIONS", pvName));
                            }
                        }
                    }
                    if (pSectNameClnct.Contains("EXCLUSIONS"))
                    {
                        System.Array pvNames = ifile.GetValueNames("EXCLUSIONS");
                        ArrayList pvNameColl = new ArrayList(pvNames);
                        foreach (string pvName in pvNameColl)
                        {
                            this.Exclusions.Add(ifile.ReadString("EXCLUSIONS", pvName));
                        }
                    }
                    // The backup ini file is always kept out of the zip, whatever the EXCLUSIONS
                    // section says.
                    if (!Exclusions.Contains("Backups.ini"))
                    {
                        this.Exclusions.Add("Backups.ini");
                    }
                    this.ExcludeLogFiles = ifile.ReadBoolean("FLAGS", "ExcludeLogFiles", true);
                    // Without at least one folder to back up, no archive is created and any
                    // existing one for this day of the month is kept.
                    if ((this.AppData.Count > 0) || (this.ProgFiles.Count > 0))
                    {
                        this.DoZip();
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Utils.Log("DoBackup: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private void CompressFolder(string folderPath, ZipOutputStream zipStream, int folderOffset)
        {
            try
            {
                ArrayList pPath = new ArrayList();
                foreach (string ss in this.Inclusions)
                {
                    // Only files directly in this folder are searched; subfolders are handled by
                    // the recursion below.
                    string[] files = Directory.GetFiles(folderPath, ss);
                    pPath.AddRange(files);
                }
                foreach (string sPath in pPath)
                {
                    FileStream streamReader = null;
                    try
                    {
                        // Exclude sees just the file name, so exclusions match names in any
                        // folder, not paths.
                        if (!this.Exclude(Path.GetFileName(sPath)))
                        {
                            // FileShare.ReadWrite lets files still open for writing by other
                            // processes be read into the backup.
                            streamReader = File.Open(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            FileInfo fi = new FileInfo(sPath);
                            // With the offset of 0 that DoZip passes, this is the full path.
                            // CleanName then drops the drive and leading separator and uses
                            // forward slashes, so "C:\Data\a.ini" becomes "Data/a.ini".
                            string entryName = sPath.Substring(folderOffset);
                            entryName = ZipEntry.CleanName(entryName);
                            ZipEntry newEntry = new ZipEntry(entryName);
                            newEntry.DateTime = fi.LastWriteTime;
                            // Size is set from FileInfo before the copy. Bytes appended while
                            // reading could then differ from the declared size.
                            newEntry.Size = fi.Length;
                            zipStream.PutNextEntry(newEntry);
                            byte[] buffer;
                            buffer = new byte[4096];
                            while (true)
                            {
                                int readCount = streamReader.Read(buffer, 0, buffer.Length);
                                if (readCount <= 0)
                                {
                                    break;
                                }
                                zipStream.Write(buffer, 0, readCount);
                            }
                            zipStream.CloseEntry();
                            streamReader.Close();
                            streamReader.Dispose();
                            streamReader = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged and the loop goes on with the next file.
                        ProjectData.SetProjectError(ex);
                        Utils.Log("CompressFolder Error: " + ex.Message);
                        ProjectData.ClearProjectError();
                    }
                }
                string[] folders = Directory.GetDirectories(folderPath);
                foreach (string folder in folders)
                {
                    DirectoryInfo dir = new DirectoryInfo(folder);
                    // Folder names pass through the same test as file names, including the
                    // log-file rule for names ending in ".txt".
                    if (this.Exclude(dir.Name))
                    {
                        Utils.Log("CompressFolder: Skip folder " + folder);
                    }
                    else
                    {
                        CompressFolder(folder, zipStream, folderOffset);
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Utils.Log("CompressFolder Error: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }

        private bool Exclude(string filename)
        {
            // The default is excluded, so an exception thrown before the membership test returns
            // true.
            bool excluded = true;
            try
            {
                // The log-file rule below can only turn a name into an exclusion, never turn a
                // listed name back on.
                if (!Exclusions.Contains(Path.GetFileName(filename)))
                {
                    excluded = false;
                }
                string ext = Path.GetExtension(filename);
                if (this.ExcludeLogFiles && Path.GetExtension(filename).Equals(".txt", StringComparison.InvariantCultureIgnoreCase))
                {
                    string name = Path.GetFileNameWithoutExtension(filename);
                    int hour;
                    // Names ending in two digits from 01 to 31 count as daily logs. "Trace17.txt"
                    // gives "17" and is excluded; "Notes.txt" gives "es", fails to parse and is
                    // kept.
                    if ((name.Length > 2) && (int.TryParse(name.Substring(name.Length - 2, 2), out hour)) && ((hour > 0) && (hour < 32)))
                    {
                        excluded = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Utils.Log("Exclude: " + ex.Message);
                ProjectData.ClearProjectError();
            }
            return excluded;
        }

        private void DoZip()
        {
            try
            {
                string TheFilename;
                // The name carries only the day of the month, so archives rotate over a month. On
                // the 5th, DataFiles_05.zip from the previous month's 5th is replaced.
                TheFilename = "DataFiles_" + DateTime.Today.ToString("dd") + ".zip";
                if (File.Exists(Path.Combine(Globals.BackupPath, TheFilename)))
                {
                    // Deleting first lets File.Create below start from an empty file.
                    File.Delete(Path.Combine(Globals.BackupPath, TheFilename));
                }
                FileStream fsOut;
                fsOut = File.Create(Path.Combine(Globals.BackupPath, TheFilename));
                ZipOutputStream zipStream = new ZipOutputStream(fsOut);
                // SharpZipLib's deflate levels run from 0 (store) to 9 (smallest). Level 3 favours
                // speed over size.
                zipStream.SetLevel(3);
                zipStream.Password = string.Empty;

                foreach (string sAppFolder in AppData)
                {
                    // Configured folders that do not exist are skipped without a log entry.
                    if (Directory.Exists(sAppFolder))
                    {
                        int folderOffset;
                        folderOffset = 0; 
                        CompressFolder(sAppFolder, zipStream, folderOffset);
                    }
                }

                foreach (string sProgFolder in ProgFiles)
                {
                    if (Directory.Exists(sProgFolder))
                    {
                        int folderOffset;
                        folderOffset = 0; 
                        CompressFolder(sProgFolder, zipStream, folderOffset);
                    }
                }

                // Making the zip stream owner makes Close also close fsOut, which is the only
                // close for the output file.
                zipStream.IsStreamOwner = true;
                zipStream.Close();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Utils.Log("DoZip: " + ex.Message);
                ProjectData.ClearProjectError();
            }
        }
    }
}
