/*
 * Hosts a remoting object shared between a GUI server and its client processes, along with the
 * static state that object hands out. Clients call Register and then KeepAlive now and then. The
 * watchdog timer drops any client silent for over 150 seconds, and a client registered with a
 * process id is also dropped when that process exits. Every removal goes through Unregister, which
 * sets Signal and, once no clients remain, closes the current form if it is hidden or not
 * interactive. Static helpers read the remoting port from the current user's registry and build
 * TCP or HTTP proxies to the RmtMgr and CtiManager endpoints.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Management;
using System.IO;
using System.Reflection;
using TorvoTix.UdpEvent;

namespace ElriNia
{
    /// <summary>
    /// Deriving from MarshalByRefObject means remote callers hold a proxy, so each instance method
    /// runs in the hosting process and works on that process's static fields.
    /// </summary>
    public class RmtMgr : MarshalByRefObject, IRmtMgr
    {
        /// <summary>
        /// Opened under HKEY_CURRENT_USER by InitRemoting to find the "Port" value.
        /// </summary>
        public const string APP_KEY = @"Software\TorvoTix\RemoteManager";
        /// <summary>
        /// Process name searched by ServiceActive; GetProcessesByName takes the name without the
        /// ".exe" extension.
        /// </summary>
        public const string SERVICE_NAME = "CtiService";

        /// <summary>
        /// Reads Count without taking SyncRoot, so callers get a snapshot that another thread may
        /// change right after.
        /// </summary>
        public static int ClientCount { get { return ClientList.Count; } }
        /// <summary>
        /// Only ClientList is emptied; ProcessList keeps its entries, so a later process exit finds
        /// its id there but Unregister then removes nothing.
        /// </summary>
        public static void Shutdown() { lock (SyncRoot) { ClientList.Clear(); } }

        #region Static state

        // Current windows for hiding
        internal static Form CurForm = null;
        /// <summary>
        /// The setter hooks Disposed and VisibleChanged so Hidden tracks the window and disposal
        /// resets the state; assigning null only clears the reference.
        /// </summary>
        public static Form CurrentForm
        {
            get { return CurForm; }

            set
            {
                CurForm = value;
                if (CurForm != null)
                {
                    CurForm.Disposed += new EventHandler(CurForm_Disposed);
                    CurForm.VisibleChanged += new EventHandler(CurForm_VisibleChanged);
                }
            }
        }

        static void CurForm_VisibleChanged(object sender, EventArgs e)
        {
            if (CurForm != null)
            {
                // Unregister reads this flag to decide whether the window may be closed once the
                // last client leaves.
                Hidden = !CurForm.Visible;
            }
        }

        static void CurForm_Disposed(object sender, EventArgs e)
        {
            // Clearing the form and Interactive makes the next ShowForm take the Signal path and
            // ask for a new GUI instead of touching a disposed form.
            CurForm = null;
            Interactive = false;
        }

        // Broadcast current client object
        public static MarshalByRefObject CurrentClient = null;

        // Broadcast current device
        public static SelteLioDevice CurrentDevice = null;

        // Current Manager
        public static ICtiManager CurrentManager = null;

        // Current License
        public static LicenseMode CurrentLicense = LicenseMode.None;

        // Main loop signal
        public static AutoResetEvent Signal = new AutoResetEvent(false);

        // State triggers to GUI main loop
        public static bool StartGui = false;
        /// <summary>
        /// Set by ShowForm; Unregister closes the form on its own only while this is false or
        /// Hidden is true.
        /// </summary>
        public static bool Interactive = false;
        public static bool TrialMode = false;
        public static bool Hidden = false;

        // Guards ClientList and ProcessList
        private static readonly object SyncRoot = new object();

        // Current list of connected clients
        internal static Dictionary<string, DateTime> ClientList = new Dictionary<string, DateTime>();
        /// <summary>
        /// Maps each tracked client process to its client id; filled only when RegisterClient gets
        /// a positive process id.
        /// </summary>
        internal static Dictionary<Process, string> ProcessList = new Dictionary<Process, string>();

        // Remoting same or cross process
        internal static string Port = string.Empty;
        /// <summary>
        /// Picks the http or tcp scheme in GetRemote and GetCtiManager.
        /// </summary>
        public static bool UseHttp = false;

        
        // Watchdog timer
        internal static System.Threading.Timer Watchdog = new System.Threading.Timer(new TimerCallback(WatchdogProc), string.Empty, 60000, 60000);

        #endregion

        /// <summary>
        /// Adds id with the current time as its last-seen stamp and returns the client count, also
        /// after an error. A duplicate id changes nothing, not even its stamp. If the process id
        /// cannot be found, GetProcessById throws, the error is logged and the id stays registered
        /// with no exit tracking.
        /// </summary>
        public static int RegisterClient(string id, int process)
        {
            try
            {
                lock (SyncRoot)
                {
                if (!ClientList.ContainsKey(id))
                {
                    ClientList.Add(id, DateTime.Now);
                    if (process > 0)
                    {
                        Process p = Process.GetProcessById(process);
                        if (p != null)
                        {
                            p.Exited += new EventHandler(ClientExited);
                            ProcessList.Add(p, id);
                            // Exited is only raised after EnableRaisingEvents is set, and it is
                            // set after the handler is attached.
                            p.EnableRaisingEvents = true;
                        }
                    }
                    
                }
                }
                LogUtil.Log(String.Format("RmtMgr Register: {0}", ClientCount));
            }
            catch (Exception ex)
            {
                LogUtil.Log("RmtMgr.Register Error: {0}", ex.Message);
            }
            return ClientCount;
        }

        /// <summary>
        /// Reads the registry only while Port is empty, so the first non-empty value is cached for
        /// the life of the process. Returns false when the key or value is missing or empty, which
        /// makes both proxy getters return null.
        /// </summary>
        public static bool InitRemoting()
        {
            if (String.IsNullOrEmpty(Port))
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(RmtMgr.APP_KEY);
                if (key != null)
                {
                    String port = (String)key.GetValue("Port", String.Empty);
                    key.Close();
                    if (port.Length > 0)
                    {
                        RmtMgr.Port = port;
                    }
                }
            }
            return !String.IsNullOrEmpty(Port);
        }

        /// <summary>
        /// Counts the service as running only if a process named CtiService was started from
        /// CtiService.exe in this assembly's own folder. Otherwise it starts that exe and returns
        /// what SpawnService reports.
        /// </summary>
        internal static bool ServiceActive()
        {
            bool ok = false;

            // Current path
            Assembly assy = Assembly.GetExecutingAssembly();
            FileInfo fi = new FileInfo(assy.Location);
            string path = fi.Directory.FullName; 

            // Exe target
            string exe = path + @"\CtiService.exe";

            Process[] pList = Process.GetProcessesByName(SERVICE_NAME);
            if (pList == null || pList.Length == 0)
            {
                ok = false;
            }
            else
            {
                for (int i = 0; i < pList.Length; i++)
                {
                    Process p = pList[i];
                    // Reading MainModule can throw for processes the caller cannot inspect, for
                    // example ones of another user or a different bitness. Such processes are
                    // skipped.
                    ProcessModule mod;
                    try
                    {
                        // Reading MainModule can throw for processes the caller cannot inspect, so
                        // those are passed over.
                        mod = p.MainModule;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // A case-insensitive compare of full paths, so a CtiService running from
                    // another folder does not count.
                    if (String.Compare(mod.FileName, exe, true) == 0)
                    {
                        ok = true;
                        break;
                    }
                }
            }

            if (!ok)
            {
                ok = SpawnService(exe);
            }

            return ok;
        }

        /// <summary>
        /// Returns false when the exe is missing. True only means the process had started and had
        /// not exited when checked, not that it keeps running.
        /// </summary>
        internal static bool SpawnService(string exe)
        {
            bool ok = false;
            ProcessStartInfo psi = new ProcessStartInfo(exe);
            psi.Arguments = "/nosvc";   // no install service
            if (File.Exists(exe))
            {
                Process p = Process.Start(psi);
                if (p != null && !p.HasExited)
                {
                    ok = true;
                }
            }
            return ok;
        }
        public static RmtMgr GetRemote()
        {
            RmtMgr remote = null;

            if (InitRemoting())
            {
                if (UseHttp)
                {
                    remote = (RmtMgr)Activator.GetObject(
                                     typeof(RmtMgr), "http://localhost:" + RmtMgr.Port + "/RmtMgr");
                }
                else
                {
                    remote = (RmtMgr)Activator.GetObject(
                                     typeof(RmtMgr), "tcp://localhost:" + RmtMgr.Port + "/RmtMgr");
                }
            }

            return remote;
        }

        /// <summary>
        /// Builds the URL the same way as GetRemote but for the "/CtiManager" endpoint; any
        /// exception is logged and null is returned.
        /// </summary>
        public static ICtiManager GetCtiManager()
        {
            ICtiManager manager = null;
            try
            {
                if (InitRemoting())
                {
                    if (UseHttp)
                    {
                        manager = (ICtiManager)Activator.GetObject(
                                       typeof(ICtiManager), "http://localhost:" + RmtMgr.Port + "/CtiManager");
                    }
                    else
                    {
                        manager = (ICtiManager)Activator.GetObject(
                                       typeof(ICtiManager), "tcp://localhost:" + RmtMgr.Port + "/CtiManager");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RmtMgr.GetCtiManager Error: {0}", ex.Message);
            }
            return manager;
        }

        #region Instance Creation and Methods

        ~RmtMgr()
        {
            Console.WriteLine("~RmtMgr: {0}", ClientCount);
        }

        public bool IsTrialMode { get { return TrialMode; } }
        /// <summary>
        /// Show the remote interface window if exists.
        /// </summary>
        public void ShowWindow()
        {
            // Given that The RmtMgr class exists in the GUI Server,
            // we'll just show the GUI if it's not already visible.
            LogUtil.Log("RmtMgr.ShowWindow");
            // Queued on a pool thread so the remote caller returns at once while the form work
            // happens elsewhere.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ShowForm), string.Empty);

        }

        public bool HasWindow { get { return (CurrentForm != null); } }

        /// <summary>
        /// Show the current form or create it if there isn't one
        /// </summary>
        /// <param name="state"></param>
        static void ShowForm(object state)
        {
            // With no form, or one not yet interactive, it raises flags and wakes the thread
            // waiting on Signal instead of touching the form here.
            if (CurrentForm == null || !Interactive)
            {
                LogUtil.Log("RmtMgr.ShowForm via Signal");
                StartGui = true;
                Interactive = true;
                Signal.Set();
                return;
            }

            if (CurrentForm.InvokeRequired)
            {
                LogUtil.Log("RmtMgr.ShowForm BeginInvoke");
                // Re-enters ShowForm on the form's UI thread, where InvokeRequired is false and
                // the else branch runs.
                CurrentForm.BeginInvoke(new WaitCallback(ShowForm), string.Empty);
            }
            else
            {
                LogUtil.Log("RmtMgr.ShowForm via Form.Show()");
                Hidden = false; // force to shown
                if (CurrentForm.WindowState == FormWindowState.Minimized)
                {
                    CurrentForm.WindowState = FormWindowState.Normal;
                }
                CurrentForm.Show();
            }
        }

        public int Register(string id, int process)
        {
            return RegisterClient(id, process);
        }

        public int Register(String id) { return Register(id, 0); }

        public MarshalByRefObject GetClient()
        {
            return RmtMgr.CurrentClient;
        }

        public LicenseMode GetCurrentLicense()
        {
            return RmtMgr.CurrentLicense;
        }


        public SelteLioDevice GetDevice()
        {
            return RmtMgr.CurrentDevice;
        }

        public ICtiManager GetManager()
        {
            return RmtMgr.CurrentManager;
        }

        /// <summary>
        /// Refreshes the stamp only for known ids; an unknown id is not added, so a client the
        /// watchdog dropped must Register again.
        /// </summary>
        public int KeepAlive(string id)
        {
            lock (SyncRoot)
            {
                if (ClientList.ContainsKey(id))
                {
                    ClientList[id] = DateTime.Now;
                }
            }
            return ClientCount;
        }

        /// <summary>
        /// Removes the id and its process entry under the lock, then signals and, once no clients
        /// are left, maybe closes the window outside the lock.
        /// </summary>
        internal static void Unregister(string id)
        {
            bool removed;
            lock (SyncRoot)
            {
                removed = ClientList.Remove(id);
                if (removed)
                {
                    // Find and remove process
                    Process pProc = null;
                    // A linear search by value; there is at most one entry per id, since
                    // RegisterClient adds a process only for a new id.
                    foreach (KeyValuePair<Process, string> pair in ProcessList)
                    {
                        if (pair.Value.Equals(id))
                        {
                            pProc = pair.Key;
                            break;
                        }
                    }
                    if (pProc != null)
                    {
                        ProcessList.Remove(pProc);
                    }
                }
            }
            if (removed)
            {
                // Closes remote cti if this is last client
                Signal.Set();
                if (ClientCount == 0)
                {
                    if (CurrentForm != null)
                    {
                        // Keeps an interactive, visible window open even with no clients left.
                        if (!Interactive || Hidden)
                        {
                            CloseWindow(null);
                        }
                    }
                }
            }
        }

        public void Release(string id)
        {
            Unregister(id);
        }

        /// <summary>
        /// Cancels a close while any remote client is registered and hides the form instead,
        /// marking it Hidden.
        /// </summary>
        static void OnFormClosing(Object sender,
                              FormClosingEventArgs e)
        {
            // if there is at least one remote client, do not close
            if (RmtMgr.ClientCount > 0)
            {
                Console.WriteLine("Not closing window, hiding...");
                e.Cancel = true;
                Hidden = true;
                LogUtil.Log("Cancel Close with clientCount = {0}", ClientCount);
                CurrentForm.Hide();
                return;
            }
            LogUtil.Log("RmtMgr.OnFormClosing currentForm");
        }

        static void CloseWindow(object state)
        {
            Console.WriteLine("CloseWindow");
            if (CurrentForm != null)
            {
                if (CurrentForm.InvokeRequired)
                {
                    // Invoke waits until the UI thread has run CloseWindow; the state argument is
                    // passed through and not used.
                    CurrentForm.Invoke(new WaitCallback(CloseWindow), new object[] { state });
                }
                else
                {
                    CurrentForm.Close();
                    CurrentForm = null;
                }
            }
        }

        /// <summary>
        /// Raised on a pool thread. Access to the dictionaries is guarded by SyncRoot. Errors are
        /// logged.
        /// </summary>
        static void ClientExited(object sender, EventArgs e)
        {
            try
            {
                // The sender is the same Process object stored as a key in ProcessList, so the
                // lookup matches it by reference.
                Process p = (Process)sender;
                string id = null;
                lock (SyncRoot)
                {
                    if (ProcessList.ContainsKey(p))
                    {
                        id = ProcessList[p];
                    }
                }
                if (id != null)
                {
                    // Unregister takes SyncRoot itself, so it is called after this lock is
                    // released.
                    Unregister(id);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RmtMgr.ClientExited Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Runs on a timer thread every 60 seconds, first after 60 seconds. A client last seen at
        /// t=0 is still kept at t=120 and is dropped at the first tick after t=150, so between 150
        /// and 210 seconds.
        /// </summary>
        internal static void WatchdogProc(object state)
        {
            try
            {
                List<string> removeList = new List<string>();
                lock (SyncRoot)
                {
                foreach (KeyValuePair<string, DateTime> pair in ClientList)
                {
                    if (DateTime.Now.Subtract(pair.Value) > TimeSpan.FromSeconds(150))
                    {
                        removeList.Add(pair.Key);
                    }
                }
                }

                // Remove outside the enumeration of the client list
                for (int i = 0; i < removeList.Count; i++)
                {
                    // Unregister takes the lock itself, so stale ids are gathered first and
                    // removed after the scan.
                    LogUtil.Log("RmtMgr.Watchdog Remove Client {0}", removeList[i]);
                    Unregister(removeList[i]);
                }

            }
            catch (Exception ex)
            {
                LogUtil.Log("RmtMgr.Watchdog Error: {0}", ex.Message);
            }
        }
        #endregion Intance Creation and Public Methods

    }
}
