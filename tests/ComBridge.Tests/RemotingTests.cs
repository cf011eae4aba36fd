using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization;
using RemoteObject;
using Xunit;

// The remoting programs of the softphone engine bridge, run from bin/ under Mono on the fixed
// local ports the code names (38632 RemoteObjectServer, 8002 TorriNex).
public class RemotingTests
{
    static readonly string Bin = FindBin();

    static string FindBin()
    {
        string d = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "CtiSuite.sln"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
        return Path.Combine(d, "bin");
    }

    static Process Start(string runner, string exe)
    {
        var psi = new ProcessStartInfo(runner, "\"" + Path.Combine(Bin, exe) + "\"")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        return Process.Start(psi);
    }

    static void WaitForPort(int port)
    {
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", port)) return; }
            catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
        throw new TimeoutException("nothing listens on " + port);
    }

    static void Stop(Process p)
    {
        if (!p.HasExited) p.Kill();
        p.WaitForExit(5000);
    }

    [Fact]
    public void ServerPublishesTheObjectAndACallReachesItUpToTheComEngine()
    {
        Process server = Start("mono", "RemoteObjectServer.exe");
        try
        {
            WaitForPort(38632);
            lock (typeof(ChannelServices))
            {
                if (ChannelServices.GetChannel("ComBridgeTestClient") == null)
                {
                    IDictionary props = new Hashtable { ["name"] = "ComBridgeTestClient" };
                    ChannelServices.RegisterChannel(new TcpClientChannel(props, new SoapClientFormatterSinkProvider()), false);
                }
            }
            var remote = (RemoteObjectClass)Activator.GetObject(typeof(RemoteObjectClass), "tcp://localhost:38632/CygnusClientRemoteBus");

            Exception ex = Record.Exception(() => remote.CoreCygCmnInitialize(0, out int rv));

            // The singleton is built on this first call: its constructor gets as far as creating the
            // engine's COM objects, which Mono cannot do (no ole32).
            Assert.NotNull(ex);
            Assert.Contains("RemoteObjectClass..ctor", ex.ToString());
            Assert.Contains("ole32", ex.ToString());
        }
        finally { Stop(server); }
    }

    [Fact]
    public void ARecordCallThatThrowsLeavesItsMethodFreeForTheNextCall()
    {
        // Built as far as the constructor gets before the COM objects; the record component has no
        // coclass, so the constructor leaves it null and each record call throws.
        var server = (RemoteObjectClass)FormatterServices.GetUninitializedObject(typeof(RemoteObjectClass));
        server.thisLock = new object();
        typeof(RemoteObjectClass).GetField("methodsIsStateCygRecord", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(server, new int[23][]);
        typeof(RemoteObjectClass).GetMethod("InitializeMethodExclusionCygRecord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(server, null);

        Assert.Throws<NullReferenceException>(() => server.CoreCygRecordStartRec(out int track, out int rv));
        // The second call reaches the component again instead of being refused as busy.
        Assert.Throws<NullReferenceException>(() => server.CoreCygRecordStartRec(out int track, out int rv));
    }

    [Fact]
    public void TorriNexServesUntilRemoteObjectServerExitsThenEndsTheQosSetting()
    {
        // TorriNex finds the server by its process name, so the server runs under a link to mono
        // named RemoteObjectServer.
        string dir = Path.Combine(Path.GetTempPath(), "combridge-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string runner = Path.Combine(dir, "RemoteObjectServer");
        Process.Start("sh", "-c \"ln /usr/bin/mono-sgen '" + runner + "' 2>/dev/null || cp /usr/bin/mono-sgen '" + runner + "'\"").WaitForExit();
        Process server = Start(runner, "RemoteObjectServer.exe");
        Process torriNex = null;
        try
        {
            WaitForPort(38632);
            torriNex = Start("mono", "TorriNex.exe");
            WaitForPort(8002);
            Assert.False(torriNex.WaitForExit(1500));

            Stop(server);

            Assert.True(torriNex.WaitForExit(10000));
            Assert.Contains("QoS setting ended", torriNex.StandardOutput.ReadToEnd());
        }
        finally
        {
            Stop(server);
            if (torriNex != null) Stop(torriNex);
            Directory.Delete(dir, true);
        }
    }
}
