using System;
using System.Diagnostics;
using System.IO;
using ElriNia;
using Microsoft.Win32;
using Xunit;

namespace OutlookAddin.Tests
{
    /// <summary>
    /// The PC Phone as the README starts it: CtiPhone.exe run by a link to mono named CtiPhone, so that
    /// its process carries the name the add-in looks for (Mono names the others mono-sgen).
    /// </summary>
    public class RunningPhoneTests
    {
        private const string CTI = "<CtiEnabled>true</CtiEnabled><AutoStart>true</AutoStart><PopExternal>false</PopExternal><UseSharedServices>false</UseSharedServices>";

        private static string PhoneValue(string key, string name)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\" + key))
                return k == null ? null : k.GetValue(name) as string;
        }

        [Fact]
        public void AddinReachesTheRunningPhonesRmtMgrInsteadOfStartingAnother()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(bin, "CtiSuite.sln"))) bin = Path.GetDirectoryName(bin.TrimEnd('/'));
            bin = Path.Combine(bin, "bin");
            string work = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALTETIX-i", "PC Phone");
            bool made = !Directory.Exists(work);
            string dir = Path.Combine(Path.GetTempPath(), "ctiphone-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string runner = Path.Combine(dir, "CtiPhone");
            Process.Start("sh", "-c \"ln /usr/bin/mono-sgen '" + runner + "' 2>/dev/null || cp /usr/bin/mono-sgen '" + runner + "'\"").WaitForExit();
            // what an earlier phone published goes first: its port, and its program path, from which the add-in
            // takes the process name it looks for
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager"))
                k.DeleteValue("Port", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorvoTix\CtiPhone", false);
            Process phone = Process.Start(new ProcessStartInfo(runner, "\"" + Path.Combine(bin, "CtiPhone.exe") + "\"") { UseShellExecute = false });
            try
            {
                // the phone publishes its remoting port, then its program path, before its first-start wizard waits
                // for the user; an add-in that comes between the two looks for a process of another name
                Assert.True(Util.PumpUntil(() => !string.IsNullOrEmpty(PhoneValue("RemoteManager", "Port")) && PhoneValue("CtiPhone", "Exe") != null, 60000));
                string port = PhoneValue("RemoteManager", "Port");
                using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n", false))
                {
                    Assert.True((bool)Util.Call(o.Client, "ApplicationActive"));
                    // The phone hands out its CtiManager only behind the seat licence, which is refused,
                    // so Initialize reports no connection; it registered with the phone's RmtMgr.
                    Assert.False((bool)Util.Call(o.Client, "Initialize"));
                    Assert.Equal(port, PhoneValue("RemoteManager", "Port"));      // not blanked for another copy to start
                    RmtMgr remote = (RmtMgr)Util.Field(o.Client, "m_remote");
                    Assert.Equal(1, remote.KeepAlive((string)Util.Field(o.Client, "m_guid")));
                }
            }
            finally
            {
                phone.Kill();
                phone.WaitForExit(5000);
                // the phone's program path, left for no other run
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\TorvoTix\CtiPhone", false);
                Directory.Delete(dir, true);
                if (made && Directory.Exists(work))
                    Directory.Delete(work, true);
            }
        }
    }
}
