using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.ServiceProcess;
using System.Configuration;
using System.Configuration.Install;
using System.ComponentModel;
using Microsoft.VisualBasic;

namespace DraroTix
{
    /// <summary>
    /// Installed by InstallUtil or a setup project through RunInstaller(true). The ServiceName set
    /// below must stay equal to SELTELIO.SVCNAME and to the name searched for in Uninstall. Otherwise
    /// the installed service will not match the one the process runs.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {

        public ProjectInstaller()
            : base()
        {

            //This call is required by the Designer.
            InitializeComponent();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller _ServiceProcessInstaller1;

        internal virtual System.ServiceProcess.ServiceProcessInstaller ServiceProcessInstaller1
        {
            get
            {
                return _ServiceProcessInstaller1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ServiceProcessInstaller1 = value;
            }
        }

        private System.ServiceProcess.ServiceInstaller _ServiceInstaller1;

        internal virtual System.ServiceProcess.ServiceInstaller ServiceInstaller1
        {
            get
            {
                return _ServiceInstaller1;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _ServiceInstaller1 = value;
            }
        }

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ServiceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.ServiceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // ServiceProcessInstaller1
            // 
            this.ServiceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.ServiceProcessInstaller1.Password = null;
            this.ServiceProcessInstaller1.Username = null;
            // 
            // ServiceInstaller1
            // 
            this.ServiceInstaller1.Description = "Northwind UC Advanced Services";
            this.ServiceInstaller1.ServiceName = "SELTELIO";
            this.ServiceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.ServiceProcessInstaller1,
            this.ServiceInstaller1});

        }

        #endregion

        /// <summary>
        /// An ArgumentException returns silently. Anything else is shown in a message box and
        /// thrown on, so that the setup fails and rolls back.
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            try
            {
                base.Install(stateSaver);
            }
            catch (Exception ex)
            {
                if ((ex is ArgumentException))
                {
                    return;
                }
                Interaction.MsgBox("An exception was thrown during service installation:\r\n" + ex.ToString());
                throw;
            }
        }

        public override void Commit(IDictionary savedState)
        {
            try
            {
                this.Log(string.Format("{0} DraroTix Install Commit", DateTime.Now.ToLongDateString()));
                base.Commit(savedState);

                // The firewall rule is added only after base.Commit, for the program at this
                // assembly's location. netsh's exit code is only logged, so a failed rule never
                // fails the install.
                ProcessStartInfo startInfo = new ProcessStartInfo();
                Assembly exeAssembly = Assembly.GetExecutingAssembly();
                startInfo.FileName = "netsh.exe";
                startInfo.Arguments = "firewall set allowedprogram \"" + exeAssembly.Location + "\" \"Northwind UC Services\" ENABLE";
                Process proc = new Process();
                proc.StartInfo = startInfo;
                this.Log(string.Format("{0} SELTELIO Process Start [{1} {2}]", DateTime.Now.ToLongTimeString(), startInfo.FileName, startInfo.Arguments));
                proc.Start();
                proc.WaitForExit();
                this.Log(string.Format("{0} SELTELIO Commit netsh response = {1}", DateTime.Now.ToLongTimeString(), proc.ExitCode));
            }
            catch (Exception ex)
            {
                this.Log(string.Format("Exception starting service: {0}", ex.Message));
            }
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            try
            {
                Log("DraroTix Uninstall");
                // The service is stopped before base.Uninstall removes it. The match on "SELTELIO"
                // ignores case, and only the first match is handled.
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController service in services)
                {
                    if (string.Compare(service.ServiceName, "SELTELIO", true) == 0 && service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        Log("Stopping DraroTix");
                        // At most 60 one-second sleeps, then the last status seen is logged.
                        for (int i = 60; i > 0 && service.Status != ServiceControllerStatus.Stopped; i--)
                        {
                            Thread.Sleep(1000);
                            service.Refresh();
                        }
                        if (service.Status != ServiceControllerStatus.Stopped)
                        {
                            Log(string.Format("SELTELIO Uninstall unable to stop service with status = {0}", service.Status));
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Exception removing DraroTix: " + ex.Message);
            }
            // Runs even when stopping the service failed, since the exceptions above are only
            // logged.
            base.Uninstall(savedState);
        }

        public void Log(string msg)
        {
            try
            {
                string buf = string.Format("{0} {1}{2}", DateTime.Now.ToLongTimeString(), msg, "\r\n");
                // The TorvoTix folder must already exist. With no catch, a failed write reaches the
                // caller.
                System.IO.File.AppendAllText(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TorvoTix\\RPInstallLog.txt", buf);
            }
            finally
            {
            }
        }
    }
}
