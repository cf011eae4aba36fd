/*
 * Prepares a shared data folder under the machine-wide application data directory, points OMHelper
 * and LogUtil at it and starts logging. It then picks a UI culture from the startup folder, loads
 * the string resources and runs frmSvcConfig2 as the main window. Folder setup comes first so that
 * LogUtil is initialized before the culture lines are logged.
 */
using System;
using System.Windows.Forms;

using TorvoTix.UdpEvent;
using Constants;

namespace ServiceConfig
{
    static class Program
    {
        private const string COMPANY = "LorvoNix";
        private const string PRODUCT = "Shared Services";
        private const string LOG_DIR = "ConfigLogs";

        [STAThread]
        static void Main()
        {
            string logDir;

            try 
            {
                // Builds CommonApplicationData\LorvoNix\Shared Services one level at a time.
                // OMHelper data and the LogUtil working folder use that folder, and logs go into
                // its ConfigLogs subfolder.
                logDir = System.IO.Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData), COMPANY);
                // Each level is created only if missing, so a repeat start reuses the existing
                // folders.
                if (!System.IO.Directory.Exists(logDir))
                {
                    System.IO.Directory.CreateDirectory(logDir);
                }
                logDir = System.IO.Path.Combine(logDir, PRODUCT);
                if (!System.IO.Directory.Exists(logDir))
                {
                    System.IO.Directory.CreateDirectory(logDir);
                }

                // OMHelper gets the product folder itself, not the log subfolder.
                OMHelper.DataPath = logDir;

                LogUtil.WorkingFolder = logDir;
                logDir = System.IO.Path.Combine(logDir, LOG_DIR);
                if (!System.IO.Directory.Exists(logDir))
                {
                    System.IO.Directory.CreateDirectory(logDir);
                }
                LogUtil.LogPath = logDir;
                
                LogUtil.Initialize();
            }
            catch (Exception oEx )
            {
                // A failure here is logged and startup goes on; any paths set before the exception
                // keep their values.
                LogUtil.Log("ServiceConfig set log path error: {0}", new object[] { oEx.Message });
            }
            string path = Application.StartupPath;
            string path2 = Strings.SetCulture(path);
            // A null or empty culture name from SetCulture is logged as the neutral culture.
            if (string.IsNullOrEmpty(path2))
            {
                LogUtil.Log("Using neutral culture");
            }
            else
            {
                LogUtil.Log("Using culture {0}", new object[] { path2 });
            }
            Strings.Initialize("Strings", path);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmSvcConfig2());
        }
    }
}
