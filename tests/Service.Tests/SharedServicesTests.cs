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
    const string ServiceKey = @"Software\TorvoTix\CtiService";

    static string Root
    {
        get
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "CtiSuite.sln"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    static bool Listening(int port)
    {
        try { using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return true; } }
        catch (SocketException) { return false; }
    }

    static T Get<T>(int port, string uri) => (T)Activator.GetObject(typeof(T), "tcp://127.0.0.1:" + port + "/" + uri);

    [Fact]
    public void TheServiceStartsPublishesItsObjectsAndStops()
    {
        int port = FreePort();
        RegistryKey key = Registry.LocalMachine.CreateSubKey(ServiceKey);
        object oldPort = key.GetValue("Port");
        key.SetValue("Port", port.ToString());
        string bin = Path.Combine(Root, "bin");
        string lockFile = Path.Combine(Path.GetTempPath(), "draro-" + port + ".lock");
        var psi = new ProcessStartInfo("mono-service", "-l:" + lockFile + " -d:" + bin + " DraroTix.exe")
        {
            UseShellExecute = false,
            WorkingDirectory = bin,
        };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        psi.EnvironmentVariables["LD_LIBRARY_PATH"] = bin;
        psi.EnvironmentVariables["TAPI_STUB_EXTENSIONS"] = "301,302,303";
        Process service = Process.Start(psi);
        if (ChannelServices.GetChannel("service-tests") == null)
            ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "port", 0 }, { "name", "service-tests" }, { "bindTo", "127.0.0.1" } }, null, null), false);
        try
        {
            // The start timer is 30 s, then the service waits 10 s for TAPI.
            for (int i = 0; i < 240 && !Listening(port); i++) Thread.Sleep(500);
            Assert.True(Listening(port), "the service did not open its port");

            var manager = Get<ICtiManager>(port, "CtiManager");
            DeviceDescriptorList devices = null;
            for (int i = 0; i < 60; i++)
            {
                try { devices = manager.ListDevices(); if (devices != null && devices.Count >= 3) break; } catch (Exception) { }
                Thread.Sleep(500);
            }
            Assert.NotNull(devices.FindByNumber("302"));
            Assert.Equal(devices.Count, Get<ICtiManager>(port, "ElriNiaManagerURI").ListDevices().Count);

            // The devices are synchronised into the company directory.
            ContactList internalDir = Get<DirectoryService>(port, "RPDirectoryURI").FetchDirectory("Internal").GetEntries();
            Assert.NotNull(internalDir.FindByPhone("301"));

            // Quick-message users follow the directory.
            var qmsg = Get<QMsgServiceImpl>(port, "RPQMsgSvc");
            Assert.NotNull(qmsg.MessageTemplates);
            Assert.NotNull(qmsg.AllUsers.Find("301"));
            Assert.NotNull(Get<ChatService>(port, "RPChatSvc").AllUsers);

            // The presence server shares the port and knows the directory's users.
            var presence = Get<PresenceSrvrGlu.IPresenceGlue>(port, "PresenceGlue.binary");
            PresenceContactItem user = null;
            for (int i = 0; i < 60 && user == null; i++)
            {
                try
                {
                    foreach (PresenceContactItem item in presence.PresenceContactList.Values)
                        if (item.Number == "303") user = item;
                }
                catch (System.Runtime.Remoting.RemotingException) { } // not published yet
                if (user == null) Thread.Sleep(500);
            }
            Assert.NotNull(user);
        }
        finally
        {
            // mono-service stops the service on SIGTERM.
            Process.Start("kill", "-TERM " + service.Id).WaitForExit();
            bool stopped = service.WaitForExit(30000);
            if (!stopped) service.Kill();
            if (oldPort == null) key.DeleteValue("Port", false); else key.SetValue("Port", oldPort);
            key.Close();
            File.Delete(lockFile);
            Assert.True(stopped, "the service did not stop");
        }
    }
}
