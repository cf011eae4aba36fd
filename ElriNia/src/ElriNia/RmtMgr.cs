/*
 * Keeps a registry of remote clients for the GUI process and drives the current form from their
 * calls. Clients call Register, then KeepAlive at intervals, and Release when done. A process id
 * given at registration lets that process's Exited event unregister the client, and a one-minute
 * watchdog drops clients whose last check-in is too old. Unregister wakes the GUI main loop
 * through Signal and closes the form when the last client leaves, unless a user opened it and it
 * is still showing. Static helpers read the remoting port from the registry, start CtiService if
 * needed and build proxies to the RmtMgr and CtiManager endpoints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// Derives from MarshalByRefObject, so remote callers get a proxy. All state is static, so
	/// every proxy instance works on the same lists and form.
	/// </summary>
	public class RmtMgr : MarshalByRefObject, IRmtMgr
	{
        public const string APP_KEY = "Software\\TorvoTix\\RemoteManager";
        public const string SERVICE_NAME = "CtiService";
        /// <summary>
        /// Backing field. Assign through CurrentForm so the handlers get attached. CurForm_Disposed
        /// writes this field directly.
        /// </summary>
        internal static Form CurForm = null;
        public static MarshalByRefObject CurrentClient = null;
        public static SelteLioDevice CurrentDevice = null;
        public static ICtiManager CurrentManager = null;
        public static LicenseMode CurrentLicense = LicenseMode.None;
        /// <summary>
        /// Counts registered ids, not processes, and reads the dictionary without taking
        /// ClientLock.
        /// </summary>
        public static int ClientCount
        {
            get { return ClientList.Count; }
        }
        /// <summary>
        /// Each Set releases one waiting thread and then resets. Several Sets made before the main
        /// loop waits count as one wake-up.
        /// </summary>
        public static AutoResetEvent Signal = new AutoResetEvent(false);
        /// <summary>
        /// Flags read by the GUI main loop after it wakes. ShowForm sets StartGui and Interactive
        /// before calling Signal.Set.
        /// </summary>
        public static bool StartGui = false;
        public static bool Interactive = false;
        public static bool TrialMode = false;
        public static bool Hidden = false;
        public static bool UseHttp = false;

        internal static Dictionary<string, DateTime> ClientList = new Dictionary<string, DateTime>();
        internal static Dictionary<Process, string> ProcessList = new Dictionary<Process, string>();
        /// <summary>
        /// Guards both ClientList and ProcessList. It is held only around dictionary access, never
        /// while signalling or touching the form.
        /// </summary>
        private static readonly object ClientLock = new object();
        internal static string Port = string.Empty;
        /// <summary>
        /// Created during type initialization. It first fires after 60 seconds and then every 60
        /// seconds, on a pool thread.
        /// </summary>
        internal static System.Threading.Timer Watchdog = new System.Threading.Timer(new TimerCallback(WatchdogProc), string.Empty, 60000, 60000);

        public bool IsTrialMode
        {
            get { return TrialMode; }
        }

        /// <summary>
        /// Show the window if it exists, execute on its thread
        /// </summary>
        public void ShowWindow()
        {
            LogUtil.Log("RmtMgr.ShowWindow");
            // Queued so the remote caller returns at once. ShowForm then moves to the UI thread
            // itself.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ShowForm), string.Empty);
        }

        public bool HasWindow
        {
            get { return (CurrentForm != null); }
        }

        /// <summary>
        /// Only the id list is cleared. ProcessList entries and their Exited handlers stay, so a
        /// later process exit still reaches Unregister, which then drops only the process entry.
        /// </summary>
        public static void Shutdown()
        {
            lock (ClientLock)
            {
                ClientList.Clear();
            }
        }

        private static void ShowForm(object state)
        {
            // With no form, or with a form the main loop is not running interactively, the main
            // loop is woken to create the GUI instead of showing anything here.
            if (CurrentForm == null || !Interactive)
            {
                LogUtil.Log("RmtMgr.ShowForm via Signal");
                StartGui = true;
                Interactive = true;
                Signal.Set();
            }
            else if (CurrentForm.InvokeRequired)
            {
                LogUtil.Log("RmtMgr.ShowForm BeginInvoke");
                // Re-enters this method on the form's UI thread, where InvokeRequired is false and
                // the last branch runs.
                CurrentForm.BeginInvoke(new WaitCallback(ShowForm), string.Empty);
            }
            else
            {
                LogUtil.Log("RmtMgr.ShowForm via Form.Show()");
                // Set before Show, so an Unregister running meanwhile does not treat the form as
                // hidden and close it.
                Hidden = false;
                if (CurrentForm.WindowState == FormWindowState.Minimized)
                {
                    CurrentForm.WindowState = FormWindowState.Normal;
                }
                CurrentForm.Show();
            }
        }

		public static Form CurrentForm
		{
			get{ return CurForm; }
			// Each non-null assignment attaches another pair of handlers, so assigning the same
			// form twice makes them run twice.
			set
			{
				CurForm = value;
                if (CurForm != null)
                {
                    CurForm.Disposed += CurForm_Disposed;
                    CurForm.VisibleChanged += CurForm_VisibleChanged;
                }
			}
		}

		private static void CurForm_VisibleChanged(object sender, EventArgs e)
		{
            if (CurForm != null)
            {
                // Keeps Hidden in step with the form's real visibility. OnFormClosing and ShowForm
                // also set it directly.
                Hidden = !CurForm.Visible;
            }
		}

		private static void CurForm_Disposed(object sender, EventArgs e)
		{
			// After disposal, ShowForm sees no form and asks the main loop for a new GUI.
			CurForm = null;
			Interactive = false;
		}

        public int Register(string id, int process)
        {
            return RegisterClient(id, process);
        }

        public int Register(string id)
        {
            // A process id of 0 means no exit tracking. Such a client leaves only through Release
            // or the watchdog.
            return Register(id, 0);
        }

        public static int RegisterClient(string id, int process)
		{
			try
			{
                lock (ClientLock)
                {
                    // A duplicate id is ignored and keeps its first timestamp. Only KeepAlive
                    // refreshes it.
                    if (!ClientList.ContainsKey(id))
                    {
                        ClientList.Add(id, DateTime.Now);
                        if (process > 0)
                        {
                            // GetProcessById throws when no process has that id. The catch below
                            // logs it, and the id stays in ClientList with no process entry.
                            Process proc = Process.GetProcessById(process);
                            if (proc != null)
                            {
                                proc.Exited += ClientExited;
                                ProcessList.Add(proc, id);
                                // Exited is raised only once EnableRaisingEvents is true. The
                                // handler and the map entry are in place before that happens.
                                proc.EnableRaisingEvents = true;
                            }
                        }
                    }
                }

                LogUtil.Log(string.Format("RmtMgr Register: {0}", ClientCount));
			}
			catch(Exception exc)
			{
				LogUtil.Log("RmtMgr.Register Error: {0}", exc.Message);
			}
            // The count is returned after a failure too, so callers cannot tell the two cases
            // apart.
            return ClientCount;
		}

        public MarshalByRefObject GetClient()
        {
            return CurrentClient;
        }

        public static bool InitRemoting()
        {
            // The registry is read only while no port is cached. After a value is found, later
            // calls reuse it.
            if (string.IsNullOrEmpty(Port))
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(APP_KEY);
                if (rk != null)
                {
                    // A missing value gives an empty string, which leaves Port empty. The method
                    // then returns false, and GetRemote and GetCtiManager return null.
                    string port = (string)rk.GetValue("Port", string.Empty);
                    rk.Close();
                    if (port.Length > 0)
                    {
                        Port = port;
                    }
                }
            }
            return (!string.IsNullOrEmpty(Port));
        }

        public LicenseMode GetCurrentLicense()
        {
            return CurrentLicense;
        }

        public SelteLioDevice GetDevice()
        {
            return CurrentDevice;
        }

        public ICtiManager GetManager()
        {
            return CurrentManager;
        }

        internal static bool ServiceActive()
        {
            bool ret = false;

            Assembly local = Assembly.GetExecutingAssembly();
            FileInfo info = new FileInfo(local.Location);

            string path = info.Directory.FullName;
            // The service is expected in the same folder as this assembly.
            string exe = path + "\\CtiService.exe";

            Process[] list = Process.GetProcessesByName(SERVICE_NAME);
            if (list == null || list.Length == 0)
            {
                ret = false;
            }
            else
            {
                for (int i = 0; i < list.Length; i++)
                {
                    Process proc = list[i];
                    ProcessModule module;
                    try
                    {
                        module = proc.MainModule;
                    }
                    catch (Win32Exception)
                    {
                        // module not readable from this account, assume it is the running service
                        ret = true;
                        break;
                    }
                    // The third argument makes the comparison ignore case, matching Windows path
                    // rules.
                    if (string.Compare(module.FileName, exe, true) == 0)
                    {
                        ret = true;
                        break;
                    }
                }
            }

            if (!ret)
            {
                // Reached both when no process has the name and when none runs from the expected
                // path.
                ret = SpawnService(exe);
            }
            return ret;
        }

        internal static bool SpawnService(string exe)
        {
            bool ret = false;

            ProcessStartInfo psi = new ProcessStartInfo(exe);
            psi.Arguments = "/nosvc";

            if (File.Exists(exe))
            {
                Process proc = Process.Start(psi);
                // Success only means the process had not exited yet. It does not show that the
                // service answers remoting calls.
                if (proc != null && !proc.HasExited)
                {
                    ret = true;
                }
            }
            
            return ret;
        }

        public static RmtMgr GetRemote()
        {
            RmtMgr rm = null;

            if (InitRemoting())
            {
                if (UseHttp)
                {
                    rm = (RmtMgr)Activator.GetObject(typeof(RmtMgr), "http://localhost:" + Port + "/RmtMgr");
                }
                else
                {
                    rm = (RmtMgr)Activator.GetObject(typeof(RmtMgr), "tcp://localhost:" + Port + "/RmtMgr");
                }
            }

            return rm;
        }

        /// <summary>
        /// Uses the same URL scheme as GetRemote with the CtiManager endpoint. Errors, including a
        /// failing registry read, are logged and give null.
        /// </summary>
        public static ICtiManager GetCtiManager()
        {
            ICtiManager ret = null;
            try
            {
                if (InitRemoting())
                {
                    if (UseHttp)
                    {
                        ret = (ICtiManager)Activator.GetObject(typeof(ICtiManager), "http://localhost:" + Port + "/CtiManager");
                    }
                    else
                    {
                        ret = (ICtiManager)Activator.GetObject(typeof(ICtiManager), "tcp://localhost:" + Port + "/CtiManager");
                    }
                }
            }
            catch(Exception exc)
            {
                LogUtil.Log("RmtMgr.GetCtiManager Error: {0}", exc.Message);
            }
            return ret;
        }

        public int KeepAlive(string id)
        {
            // An unknown id is not re-added, so a client dropped by the watchdog must call
            // Register again.
            lock (ClientLock)
            {
                if (ClientList.ContainsKey(id))
                {
                    ClientList[id] = DateTime.Now;
                }
            }
            return ClientCount;
        }

		private static void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is turned into hiding while any client is registered, so remote callers keep
			// their form.
			if (ClientCount > 0)
			{
				Console.WriteLine("Not closing window, hiding...");
				e.Cancel = true;
				Hidden = true;
                LogUtil.Log("Cancel Close with clientCount = {0}", ClientCount);
				CurrentForm.Hide();
			}
			else
            {
                LogUtil.Log("RmtMgr.OnFormClosing currentForm");
			}
		}

		private static void CloseWindow(object state)
		{
            Console.WriteLine("CloseWindow");
			if (CurrentForm != null)
			{
				if (CurrentForm.InvokeRequired)
				{
                    // Invoke is synchronous, so the calling thread waits until the close has run
                    // on the UI thread.
                    CurrentForm.Invoke(new WaitCallback(CloseWindow), new object[]{ state });
				}
				else
				{
					// Closing a non-modal form disposes it, which raises Disposed and clears
					// CurForm and Interactive. The next line clears the form when Close does not
					// dispose it.
					CurrentForm.Close();
                    CurrentForm = null;
				}
			}
		}

        internal static void Unregister(string id)
        {
            bool removed;
            lock (ClientLock)
            {
                // The process lookup below runs whether or not the id was still in ClientList.
                removed = ClientList.Remove(id);

                //find process to remove later
                Process procToDel = null;
                foreach (KeyValuePair<Process, string> kvp in ProcessList)
                {
                    if (kvp.Value.Equals(id))
                    {
                        procToDel = kvp.Key; 
                        break; 
                    }
                }

                if (procToDel != null) { ProcessList.Remove(procToDel); }
            }
            if (removed)
            {
                // Wakes the main loop so it can re-check the client count.
                Signal.Set(); // see if ok to close
                if (ClientCount == 0)
                {
                    if (CurrentForm != null)
                    {
                        // The form closes with the last client when the GUI is not interactive or
                        // the user has hidden it. An interactive, visible form stays open.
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
        /// Runs on a pool thread for each tracked exit. The id is looked up under the lock, and
        /// Unregister runs after the lock is released, since it takes the lock itself and may wait
        /// on the UI thread.
        /// </summary>
        private static void ClientExited(object sender, EventArgs e)
        {
            try
            {
                Process proc = (Process)sender;
                string id;
                lock (ClientLock)
                {
                    if (!ProcessList.TryGetValue(proc, out id)) { id = null; }
                }
                if (id != null)
                {
                    Unregister(id);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RmtMgr.ClientExited Error: {0}", ex.Message);
            }
        }

        internal static void WatchdogProc(object state)
        {
            try
            {
                List<string> killList = new List<string>();
                lock (ClientLock)
                {
                    foreach (KeyValuePair<string, DateTime> kvp in ClientList)
                    {
                        // Example: with a last KeepAlive at t=0 and ticks at 60, 120 and 180
                        // seconds, the client is removed at 180 seconds. Removal therefore comes
                        // 150 to 210 seconds after the last check-in.
                        if (DateTime.Now.Subtract(kvp.Value) > TimeSpan.FromSeconds(150))
                        {
                            killList.Add(kvp.Key);  
                        }
                    }
                }

                // Removal happens outside the enumeration because Unregister changes ClientList.
                for (int i = 0; i < killList.Count; i++)
                {
                    LogUtil.Log("RmtMgr.Watchdog Remove Client {0}", killList[i]);
                    Unregister(killList[i]);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("RmtMgr.Watchdog Error: {0}", ex.Message);
            }
        }

        ~RmtMgr()
		{
			// A finalizer that logs the shared client count. The count reflects all clients, not
			// the instance being finalized.
			Console.WriteLine("~RmtMgr: {0}", ClientCount);
		}


	}

	/// <summary>
	/// Marked Serializable, so instances cross remoting boundaries by value, unlike RmtMgr, which
	/// is passed by reference.
	/// </summary>
	[Serializable]
	public class BelnetiaVmSettings
	{
		public string	BelnetiaAddress = string.Empty;
		public string	BelnetiaID = string.Empty;
		public string	BelnetiaPort = "1024";
	}
}
