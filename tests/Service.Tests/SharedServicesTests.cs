using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using ElriNia;
using Microsoft.Win32;
using PresenceCommon;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using Xunit;

// The Shared Services service (SELTELIO) run as a service by mono-service, from its program's
// start: after its start timer it hosts CtiManager, the directory, quick message and chat services
// and the presence server on its port, with the tapi32 stand-in as the PBX.
public class SharedServicesTests
{
    /// <summary>
    /// The service reads its port from this key under HKLM; both tests set Port and afterwards put
    /// the old value back.
    /// </summary>
    const string ServiceKey = @"Software\TorvoTix\CtiService";

    static string Root
    {
        // Walks up from the test's base directory to the folder holding CtiSuite.sln. The trailing
        // '/' is trimmed so that GetDirectoryName climbs one level instead of only removing the
        // slash.
        get
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "CtiSuite.sln"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused loopback port, which is released again so the
        // service can bind it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    static bool Listening(int port)
    {
        // A completed connection is the only sign used that the service has opened its port.
        try { using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return true; } }
        catch (SocketException) { return false; }
    }

    static string ReadFrom(string file, long offset)
    {
        // ReadWrite sharing lets the log be read while the service still has it open; seeking to
        // offset returns only the text appended since then.
        using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            fs.Seek(offset, SeekOrigin.Begin);
            return new StreamReader(fs).ReadToEnd();
        }
    }

    static T Get<T>(int port, string uri) => (T)Activator.GetObject(typeof(T), "tcp://127.0.0.1:" + port + "/" + uri);

    [Fact]
    public void TheServiceStartsPublishesItsObjectsAndStops()
    {
        int port = FreePort();
        // CreateSubKey opens the key or creates it; the previous Port is kept for the finally
        // block.
        RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceKey);
        object oldPort = key.GetValue("Port");
        key.SetValue("Port", port.ToString());
        string bin = Path.Combine(Root, "bin"), folder = Path.Combine(bin, "SharedServices");
        string lockFile = Path.Combine(Path.GetTempPath(), "draro-" + port + ".lock");
        // --no-daemon keeps the service in the foreground so the Process can be watched; -l names
        // the lock file and -d the folder it runs in.
        var psi = new ProcessStartInfo("mono-service", "--no-daemon -l:" + lockFile + " -d:" + folder + " DraroTix.exe")
        {
            UseShellExecute = false,
            WorkingDirectory = folder,
        };
        // MONO_IOMAP=all makes Mono match file paths without regard to case, and LD_LIBRARY_PATH
        // lets native libraries in bin be loaded. The stub extensions are the devices 301, 302 and
        // 303 checked below.
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        psi.EnvironmentVariables["LD_LIBRARY_PATH"] = bin;
        psi.EnvironmentVariables["TAPI_STUB_EXTENSIONS"] = "301,302,303";
        Process service = Process.Start(psi);
        // The channel is named so that a later test in the same process finds it instead of
        // registering it twice; port 0 with a loopback binding is enough for outgoing calls.
        if (ChannelServices.GetChannel("service-tests") == null)
            ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "port", 0 }, { "name", "service-tests" }, { "bindTo", "127.0.0.1" } }, null, null), false);
        try
        {
            // The start timer is 30 s, then the service waits 10 s for TAPI.
            for (int i = 0; i < 240 && !Listening(port); i++) Thread.Sleep(500);
            // Up to 240 tries of 500 ms, 120 s in all, cover the start timer and the wait for
            // TAPI.
            Assert.True(Listening(port), "the service did not open its port");

            var manager = Get<ICtiManager>(port, "CtiManager");
            DeviceDescriptorList devices = null;
            // Retries for up to 30 s until at least three devices are listed, ignoring errors
            // while CtiManager is not yet ready.
            for (int i = 0; i < 60; i++)
            {
                try { devices = manager.ListDevices(); if (devices != null && devices.Count >= 3) break; } catch (Exception) { }
                Thread.Sleep(500);
            }
            Assert.True(devices.FindByNumber("302") != null, "device 302 listed");
            // The same manager is also published as ElriNiaManagerURI and must list as many
            // devices.
            Assert.Equal(devices.Count, Get<ICtiManager>(port, "ElriNiaManagerURI").ListDevices().Count);

            // The devices are synchronised into the company directory (by the service's own thread, after they are listed).
            var directory = Get<DirectoryService>(port, "RPDirectoryURI");
            bool inDirectory = false;
            for (int i = 0; i < 60 && !inDirectory; i++)
            {
                inDirectory = directory.FetchDirectory("Internal").GetEntries().FindByPhone("301") != null;
                if (!inDirectory) Thread.Sleep(500);
            }
            Assert.True(inDirectory, "301 in the company directory");

            // Quick-message users follow the directory.
            var qmsg = Get<QMsgServiceImpl>(port, "RPQMsgSvc");
            Assert.NotNull(qmsg.MessageTemplates);
            bool qmsgUser = false;
            for (int i = 0; i < 60 && !qmsgUser; i++)
            {
                // Find by extension returns null until the directory has reached the quick-message
                // users.
                qmsgUser = qmsg.AllUsers.Find("301") != null;
                if (!qmsgUser) Thread.Sleep(500);
            }
            Assert.True(qmsgUser, "301 a quick-message user");
            Assert.True(Get<ChatService>(port, "RPChatSvc").AllUsers != null, "chat users");

            // The presence server shares the port and knows the directory's users.
            var presence = Get<PresenceSrvrGlu.IPresenceGlue>(port, "PresenceGlue.binary");
            PresenceContactItem user = null;
            for (int i = 0; i < 60 && user == null; i++)
            {
                try
                {
                    // Reading PresenceContactList throws RemotingException until the glue is
                    // published; each try scans all contacts for number 303.
                    foreach (PresenceContactItem item in presence.PresenceContactList.Values)
                        if (item.Number == "303") user = item;
                }
                catch (System.Runtime.Remoting.RemotingException) { } // not published yet
                if (user == null) Thread.Sleep(500);
            }
            Assert.True(user != null, "303 known to the presence server");
        }
        finally
        {
            // mono-service stops the service on SIGTERM: its OnStop shuts the servers down. Threads of
            // the TAPI layer keep the runtime itself alive afterwards, so the process is then ended.
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services", "logfiles", "log" + DateTime.Today.ToString("dd") + ".txt");
            // Only log text written after this length counts, so a CtiManager.Shutdown line from
            // an earlier run the same day is ignored.
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            // The service's process id is in its lock file.
            string pid = File.Exists(lockFile) ? File.ReadAllText(lockFile).Trim() : service.Id.ToString();
            // WaitForExit waits only for the kill command itself, not for the service.
            Process.Start("kill", "-TERM " + pid).WaitForExit();
            bool stopped = false;
            // Waits up to 30 s and ends early once the shutdown line appears or the process has
            // exited.
            for (int i = 0; i < 60 && !stopped && !service.HasExited; i++)
            {
                Thread.Sleep(500);
                stopped = ReadFrom(log, before).Contains("CtiManager.Shutdown");
            }
            // An exited process counts as stopped even without the log line.
            stopped = stopped || service.HasExited;
            if (!service.HasExited) { Process.Start("kill", "-KILL " + pid).WaitForExit(); service.WaitForExit(5000); }
            // DeleteValue with false does not throw when Port is absent; otherwise the old value
            // is put back.
            if (oldPort == null) key.DeleteValue("Port", false); else key.SetValue("Port", oldPort);
            key.Close();
            File.Delete(lockFile);
            Assert.True(stopped, "the service did not shut its servers down");
        }
    }
    // The service's own start and stop (as above), from its install folder.
    static Process StartService(string folder, int port, string lockFile)
    {
        // Uses extensions 101 to 103 instead of 301 to 303. It returns once the port is open and
        // three devices are listed, or when the retry limits run out, without asserting anything.
        var psi = new ProcessStartInfo("mono-service", "--no-daemon -l:" + lockFile + " -d:" + folder + " DraroTix.exe") { UseShellExecute = false, WorkingDirectory = folder };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        psi.EnvironmentVariables["LD_LIBRARY_PATH"] = Path.Combine(Root, "bin");
        psi.EnvironmentVariables["TAPI_STUB_EXTENSIONS"] = "101,102,103";
        Process service = Process.Start(psi);
        for (int i = 0; i < 240 && !Listening(port); i++) Thread.Sleep(500);
        // ready once the CTI manager lists the devices
        DeviceDescriptorList devices = null;
        for (int i = 0; i < 60 && (devices == null || devices.Count < 3); i++)
        {
            try { devices = Get<ICtiManager>(port, "CtiManager").ListDevices(); } catch (Exception) { }
            Thread.Sleep(500);
        }
        return service;
    }

    /// <summary>
    /// The same shutdown as the first test's finally block, except that it asserts nothing and
    /// leaves the registry alone.
    /// </summary>
    static void StopService(Process service, string lockFile)
    {
        string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services", "logfiles", "log" + DateTime.Today.ToString("dd") + ".txt");
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;
        string pid = File.Exists(lockFile) ? File.ReadAllText(lockFile).Trim() : service.Id.ToString();
        Process.Start("kill", "-TERM " + pid).WaitForExit();
        for (int i = 0; i < 60 && !service.HasExited && !ReadFrom(log, before).Contains("CtiManager.Shutdown"); i++) Thread.Sleep(500);
        if (!service.HasExited) { Process.Start("kill", "-KILL " + pid).WaitForExit(); service.WaitForExit(5000); }
        File.Delete(lockFile);
    }

    // Installed, the service's folder holds SvcConfig.ini and not the PC Phone's Config.ini. The
    // PBX address and XML port that ServiceConfig's OK saves and sends are what the next start
    // uses: the service reaches the PBX's XML interface (the stand-in with its data file) and its
    // chat service lists the PBX's users.
    [Fact]
    public void TheXmlPortSentByServiceConfigSurvivesARestart_ChatListsThePbxUsers()
    {
        // A fresh copy of the built service folder serves as the install folder for both starts.
        string install = Path.Combine(Path.GetTempPath(), "draro-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(install);
        foreach (string f in Directory.GetFiles(Path.Combine(Root, "bin", "SharedServices")))
            File.Copy(f, Path.Combine(install, Path.GetFileName(f)));
        var db = new PbxXml.PbxDatabase(null);
        db.Process(File.ReadAllText(Path.Combine(Root, "bin", "PbxXml.data.xml")));
        string settingsXml = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services", "Settings.xml");
        // The shared Settings.xml is kept, or noted as absent, so finally can restore it or delete
        // it.
        string oldSettings = File.Exists(settingsXml) ? File.ReadAllText(settingsXml) : null;
        int port = FreePort();
        string lockFile = Path.Combine(Path.GetTempPath(), "draro-" + port + ".lock");
        RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceKey);
        object oldPort = key.GetValue("Port");
        key.SetValue("Port", port.ToString());
        if (ChannelServices.GetChannel("service-tests") == null)
            ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "port", 0 }, { "name", "service-tests" }, { "bindTo", "127.0.0.1" } }, null, null), false);
        Process service = null;
        // The using covers the whole try and finally, so the PBX server is disposed only after the
        // service has been stopped.
        using (var pbx = new PbxXml.PbxXmlServer(0, "PBX_USER_PLACEHOLDER", "PBX_PASSWORD_PLACEHOLDER", db))
        try
        {
            service = StartService(install, port, lockFile);
            // The settings are fetched, changed, saved to Settings.xml and then assigned back to
            // CtiManager.
            CygSettings settings = Get<ICtiManager>(port, "CtiManager").CygnusSettings;
            settings.ServerIP = "127.0.0.1";
            settings.XmlPort = pbx.Port;
            settings.Save(settingsXml);
            Get<ICtiManager>(port, "CtiManager").CygnusSettings = settings;
            // Stopping and starting again shows that the XML port comes from saved settings and
            // not from the running process.
            StopService(service, lockFile);

            service = StartService(install, port, lockFile);
            Assert.Equal(pbx.Port, Get<ICtiManager>(port, "CtiManager").CygnusSettings.XmlPort);
            var chat = Get<ChatService>(port, "RPChatSvc");
            bool listed = false;
            for (int i = 0; i < 60 && !listed; i++)
            {
                // Both users must appear; Find returns null until the chat service has read them
                // from the PBX.
                listed = chat.AllUsers.Find("101") != null && chat.AllUsers.Find("103") != null;
                if (!listed) Thread.Sleep(500);
            }
            Assert.True(listed, "the PBX's users 101 and 103 are chat users");
        }
        finally
        {
            if (service != null) StopService(service, lockFile);
            if (oldPort == null) key.DeleteValue("Port", false); else key.SetValue("Port", oldPort);
            key.Close();
            // The test leaves no Settings.xml behind if there was none before.
            if (oldSettings == null) File.Delete(settingsXml); else File.WriteAllText(settingsXml, oldSettings);
            Directory.Delete(install, true);
        }
    }
}
