/* 
 * UcWebSettings 
 * 
 * Start/Stop Windows service "UcWebService"
 * Invoke UCWebServerSetup for web port updates
 */

using System;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using WinUtils;

using TorvoTix.Directory;
using TorvoTix.UdpEvent;

namespace ServiceConfig
{
    public partial class UcWebSettings : UserControl
    {
        /// <summary>
        /// Matched, ignoring case, against both the service name and the display name in
        /// GetWebService.
        /// </summary>
        private const string WEB_SERVICE_NAME = @"UcWebService";	// Service Name / Display Name
        /// <summary>
        /// Compared, ignoring case, with each DisplayName under the registry Uninstall key to find
        /// the install location.
        /// </summary>
        private const string INSTALL_NAME = @"CALTETIX UC Web Suite";
        /// <summary>
        /// Set as a side effect of GetInstallFolder; when it is null or empty, the ini lookups fall
        /// back to the folder of the running assembly.
        /// </summary>
        internal static string WebFolder = null;
        /// <summary>
        /// Controller for the web service, cached and shared by all instances; it is found once and
        /// refreshed on each GetWebService call.
        /// </summary>
        internal static ServiceController WebService = null;
        /// <summary>
        /// Runs the registry scan at construction, which also fills WebFolder. The setup executable
        /// name is appended by plain concatenation, so the stored location needs a trailing
        /// separator.
        /// </summary>
        private string uwssPath = GetInstallFolder();

        /// <summary>
        /// One Process object is reused for every launch of the setup tool.
        /// </summary>
        System.Diagnostics.Process P = new System.Diagnostics.Process();

        /// <summary>
        /// Last-write times of UCSuite.ini, taken before the setup tool starts and after it exits;
        /// a difference means the tool changed the settings.
        /// </summary>
        DateTime startTime = new DateTime();
        DateTime stopTime = new DateTime();

        public UcWebSettings()
        {
            InitializeComponent();
        }

        #region Service Control 
        /**
         *	Stop service
         *	If the Main Service is already stopped, don't report an error
         *		Same for starting.
         */
        private void btnSvcStop_Click(object sender, EventArgs e)
        {
            btnSvcStop_ClickAction();   
            }

        /// <summary>
        /// Returns 0 when the service was found, even if stopping failed or timed out, since those
        /// cases are only logged. Returns 1 when no service exists. UI work goes through Invoke
        /// because P_Exited calls this off the UI thread.
        /// </summary>
        private int btnSvcStop_ClickAction()
        {
            int retval = 1;

            // Launching is turned off before the stop; btnSvcStart_ClickAction turns it back on.
            Invoke((MethodInvoker)delegate { frmSvcConfig2.disableLaunch(); });

            GetWebService();
            if (WebService != null)
            {
                // A paused service is left alone, just like a stopped one.
                if ((WebService.Status != ServiceControllerStatus.Stopped) &&
                    (WebService.Status != ServiceControllerStatus.Paused))
                {
                    try
                    {
                        WebService.Stop();
                        // Waits up to 30 seconds; on timeout WaitForStatus throws, so the failure
                        // ends up in the catch and the log.
                        WebService.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                        if (WebService.Status != ServiceControllerStatus.Stopped)
                        {
                            LogUtil.Log("StopService incomplete with final status " + WebService.Status.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("StopService Error: {0}", ex.Message);
                    }
                }
                // Shows the status after the attempt, whatever its outcome.
                Invoke((MethodInvoker)delegate { txtStatus.Text = WebService.Status.ToString(); });
               
                retval = 0;
            }
            return retval;
        }
        private void btnSvcStart_Click(object sender, EventArgs e)
        {
            btnSvcStart_ClickAction();
        }

        /// <summary>
        /// Same contract as the stop action: 0 when the service exists, 1 otherwise. Any state
        /// other than Running, Paused included, triggers Start.
        /// </summary>
        private int btnSvcStart_ClickAction()
        {
            int retval = 1;

            GetWebService();
            if (WebService != null)
            {
                if (WebService.Status != ServiceControllerStatus.Running)
                {
                    try
                    {
                        WebService.Start();
                        WebService.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                        if (WebService.Status != ServiceControllerStatus.Running)
                        {
                            LogUtil.Log("StartService incomplete with final status " + WebService.Status.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("StartService Error: {0}", ex.Message);
                    }
                }
                Invoke((MethodInvoker)delegate { txtStatus.Text = WebService.Status.ToString(); });

                retval = 0;
                // Launching is re-enabled only when the service was found.
                Invoke((MethodInvoker)delegate { frmSvcConfig2.enableLaunch(); });
            }
            return retval;
        }
        #endregion

        #region Support Functions 
        /*
         * Retrieve the install folder for the web suite
         * Root folder of the product installation
         */
        internal static string GetInstallFolder()
        {
            // Scans each subkey of the machine-wide Uninstall key and stops at the first whose
            // DisplayName equals INSTALL_NAME, ignoring case. That entry's InstallLocation becomes
            // both the result and WebFolder, or null if it has none. No match, or a missing
            // Uninstall key, also yields null.
            string value = null;

            RegistryKey sk = null;
            string registryKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            sk = Registry.LocalMachine.OpenSubKey(registryKey, false);
            if (sk != null)
            {
                RegistryKey sk2;
                string s;
                string[] nameList = sk.GetSubKeyNames();
                foreach (string name in nameList)
                {
                    sk2 = sk.OpenSubKey(name, false);
                    if (sk2 != null)
                    {
                        object val = sk2.GetValue("DisplayName", null);
                        if (val != null)
                        {
                            s = val.ToString();
                            if (String.Compare(s, INSTALL_NAME, true) == 0)
                            {
                                val = sk2.GetValue("InstallLocation", null);
                                if (val != null)
                                {
                                    value = val.ToString();
                                }
                                sk2.Close();
                                break;
                            }
                        }
                        sk2.Close();
                    }
                }
                sk.Close();
            }
            WebFolder = value;
            return value;
        }

        internal static ServiceController GetWebService()
        {
            // The service list is searched only while nothing is cached, and the first service
            // matching by name or display name is kept.
            if (WebService == null)
            {
                ServiceController[] scServices;
                try
                {
                    scServices = ServiceController.GetServices();
                }
                catch (Exception ex)
                {
                    // Mono has no service manager to list: there is no web service to find.
                    LogUtil.Log("GetWebService Error: {0}", ex.Message);
                    scServices = new ServiceController[0];
                }
                foreach (ServiceController scTemp in scServices)
                {
                    if ((String.Compare(scTemp.ServiceName, WEB_SERVICE_NAME, true) == 0) ||
                        (String.Compare(scTemp.DisplayName, WEB_SERVICE_NAME, true) == 0))
                    {
                        WebService = scTemp;
                        break;
                    }
                }
            }
            if (WebService != null)
            {
                // Refresh makes Status current for every caller, cached or not.
                WebService.Refresh();
            }
            return WebService;
        }
        internal static bool UseSsl
        {
            get
            {
                // Reads WebOptions/UseSsl from UCSuite.ini as a boolean, defaulting to false when
                // the file or key is missing.
                bool ssl = false;

                string folder = WebFolder;
                if (string.IsNullOrEmpty(folder))
                {
                    Assembly thisExe = Assembly.GetExecutingAssembly();
                    string path = thisExe.CodeBase;
                    if (!string.IsNullOrEmpty(path) &&
                        path.StartsWith("file:") &&
                        path.Length > 8)
                    {
                        path = path.Substring(8);
                    }
                    FileInfo finfo = new FileInfo(path);
                    folder = finfo.Directory.FullName;
                }
                string iniPath = Path.Combine(folder, "UCSuite.ini");
                if (File.Exists(iniPath))
                {
                    IniFile iniDict = new IniFile(iniPath);
                    ssl = iniDict.ReadBoolean("WebOptions", "UseSsl", false);
                }
                return ssl;
            }
        }
        internal static int WebPort
        {
            get
            {
                // Stays 80 without the ini. SslPort is read only when the UseSSL value is exactly
                // the string "true"; otherwise WebPort is read, and each defaults to 80.
                int port = 80;

                string folder = WebFolder;
                string ssl = @"false";
                if (string.IsNullOrEmpty(folder))
                {
                    Assembly thisExe = Assembly.GetExecutingAssembly();
                    string path = thisExe.CodeBase;
                    if (!string.IsNullOrEmpty(path) &&
                        path.StartsWith("file:") &&
                        path.Length > 8)
                    {
                        path = path.Substring(8);
                    }
                    FileInfo finfo = new FileInfo(path);
                    folder = finfo.Directory.FullName;
                }
                string iniPath = Path.Combine(folder, "UCSuite.ini");
                if (File.Exists(iniPath))
                {
                    IniFile iniDict = new IniFile(iniPath);
                    ssl = iniDict.ReadString("WebOptions", "UseSSL");
                    if (ssl == @"true")
                    {
                        port = iniDict.ReadInteger("WebOptions", "SslPort", 80);
                    }
                    else
                    {
                        port = iniDict.ReadInteger("WebOptions", "WebPort", 80);
                    }
                }
                return port;
            }
        }
        internal static string WebHost
        {
            get
            {
                string host = "0.0.0.0";

                string folder = WebFolder;
                if (string.IsNullOrEmpty(folder))
                {
                    Assembly thisExe = Assembly.GetExecutingAssembly();
                    string path = thisExe.CodeBase;
                    if (!string.IsNullOrEmpty(path) &&
                        path.StartsWith("file:") &&
                        path.Length > 8)
                    {
                        path = path.Substring(8);
                    }
                    FileInfo finfo = new FileInfo(path);
                    folder = finfo.Directory.FullName;
                }
                string iniPath = Path.Combine(folder, "UCSuite.ini");
                if (File.Exists(iniPath))
                {   
                    IniFile iniDict = new IniFile(iniPath);

                    bool useNames = iniDict.ReadBoolean("WebOptions", "UseName", false);

                    host = iniDict.ReadString("WebOptions", "IPAddress", string.Empty);
                    if (useNames || string.IsNullOrEmpty(host))
                    {
                        host = iniDict.ReadString("WebOptions", "HostName", Dns.GetHostName());
                    }
                }
                return host;
            }
        }
        internal static string WebUrl
        {
            get
            {
                int port = WebPort;
                string host = WebHost;
                bool ssl = UseSsl;
                string url = string.Empty;
 
                if (ssl)
                {
                    if (port == 443)
                    {
                        url = string.Format("https://{0}", host);
                    }
                    else
                    {
                        url = string.Format("https://{0}:{1}", host, port);
                    }
                }
                else
                {
                    if (port == 80)
                    {
                        url = string.Format("http://{0}", host);
                    }
                    else
                    {
                        url = string.Format("http://{0}:{1}", host, port);
                    }
                }
                return url;
            }
        }
        #endregion

        #region Control events 
        private void UcWebSettings_Load(object sender, EventArgs e)
        {
            UcWebSettings_LoadAction();
        }

        /// <summary>
        /// Fills the port, status and URL labels and returns 0 only when the service exists.
        /// Otherwise the labels keep their designer text and 1 is returned. Invoke lets P_Exited
        /// call this from a non-UI thread.
        /// </summary>
        private int UcWebSettings_LoadAction()
        {
            int retval = 1;

            GetWebService();           
            if (WebService != null)
            {
                MethodInvoker meth = delegate
                {
                    lblWebPortValue.Text = WebPort.ToString();
                    txtStatus.Text = WebService.Status.ToString();
                    lblURLValue.Text =  WebUrl + @"/ucsuite";
                };
                Invoke(meth);

                retval = 0;
            }
            return retval;
        }

        /// <summary>
        /// Raised when the setup tool exits, on a thread-pool thread because no SynchronizingObject
        /// is set. If the write time of UCSuite.ini changed since launch, the labels are refreshed
        /// and the service restarted, each step running only if the previous one returned 0. A
        /// missing ini gives the same placeholder time before and after, so nothing restarts.
        /// Buttons are re-enabled in every case.
        /// </summary>
        void P_Exited(object sender, EventArgs e)
        {
            string folder = WebFolder;
            if (string.IsNullOrEmpty(folder))
            {
                Assembly thisExe = Assembly.GetExecutingAssembly();
                string path = thisExe.CodeBase;
                if (!string.IsNullOrEmpty(path) &&
                    path.StartsWith("file:") &&
                    path.Length > 8)
                {
                    path = path.Substring(8);
                }
                FileInfo finfo = new FileInfo(path);
                folder = finfo.Directory.FullName;
            }
            string iniPath = Path.Combine(folder, "UCSuite.ini");
            FileInfo theFile = new FileInfo(iniPath);
            stopTime = theFile.LastWriteTime;

            int retval = 1;
            if (stopTime != startTime)
            {
                retval = UcWebSettings_LoadAction();
                if (retval == 0)
                {
                    retval = btnSvcStop_ClickAction();
                    if (retval == 0)
                    {
                        retval = btnSvcStart_ClickAction();
                    }
                }
            }

            onOffBtns(1);
        }

        void onOffBtns(int which)
        {
            // 0 disables and 1 enables the service buttons, the update button and the parent
            // form's tsLeft toolbar; other values change nothing. Expects this control to sit two
            // levels below a Form that holds a ToolStrip named tsLeft.
            ToolStrip tsl = ((this.Parent.Parent as Form).Controls["tsLeft"] as ToolStrip);
            this.Invoke((MethodInvoker)delegate
            {
                if (which == 0)
                {
                        btnSvcStart.Enabled = false;
                        btnSvcStop.Enabled = false;

                        btnWebUpdate.Enabled = false;

                        tsl.Enabled = false;
                    }
                    if (which == 1)
                    {
                        btnSvcStart.Enabled = true;
                        btnSvcStop.Enabled = true;

                        btnWebUpdate.Enabled = true;

                        tsl.Enabled = true;
                    }

                });

        }

        private void btnWebUpdate_Click(object sender, EventArgs e)
        {
            // Records the write time of UCSuite.ini, disables the controls and launches the setup
            // tool. P_Exited re-enables them when the tool ends, and a failed launch re-enables
            // them at once.
            string folder = WebFolder;
            if (string.IsNullOrEmpty(folder))
            {
                Assembly thisExe = Assembly.GetExecutingAssembly();
                string path = thisExe.CodeBase;
                if (!string.IsNullOrEmpty(path) &&
                    path.StartsWith("file:") &&
                    path.Length > 8)
                {
                    path = path.Substring(8);
                }
                FileInfo finfo = new FileInfo(path);
                folder = finfo.Directory.FullName;
            }
            string iniPath = Path.Combine(folder, "UCSuite.ini");

            FileInfo theFile = new FileInfo(iniPath);
            startTime = theFile.LastWriteTime;

            
            onOffBtns(0);

            P.EnableRaisingEvents = true;
            // Removing before adding keeps exactly one handler attached across repeated clicks, so
            // P_Exited runs once per exit.
            P.Exited -= new EventHandler(P_Exited);
            P.Exited += new EventHandler(P_Exited);
            P.StartInfo.FileName = uwssPath + "UcWebServerSetup.exe";
            try
            {
                P.Start();
            }
            catch (Exception ex)
            {
                LogUtil.Log("Setup launch Error: {0}", ex.Message);
                onOffBtns(1);
            }
        }
        #endregion
    }
}
