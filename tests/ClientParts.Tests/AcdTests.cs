using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting.Channels;
using AcdClient;
using CtiClientCommon;
using Moq;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>
    /// The ACD agent and queue monitors (016 AcdConnection) fed by the MIS server stand-in
    /// (stubs/VisionService), started here on 127.0.0.1 as the README starts it, with the client's
    /// ACD server address and port pointing at it.
    /// </summary>
    public class AcdTests : IDisposable
    {
        /// <summary>
        /// The monitors keep their layout as AgentMonitor.xml and QueueMonitor.xml in this shared
        /// folder, which Dispose deletes after each test.
        /// </summary>
        static readonly string layoutDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "PC Phone");
        /// <summary>
        /// Records whether the folder was missing before the test, so Dispose removes the folder
        /// itself only when the test created it.
        /// </summary>
        readonly bool made = !System.IO.Directory.Exists(layoutDir);
        /// <summary>
        /// A temporary copy of the shipped data file, which the first test rewrites. VisionServer
        /// re-reads it whenever its last write time changes.
        /// </summary>
        readonly string data = Path.GetTempFileName();
        readonly Process server;
        readonly int port;
        AcdConnection started;

        public AcdTests()
        {
            System.IO.Directory.CreateDirectory(layoutDir);
            // Walks up from the test binaries to the folder holding CtiSuite.sln; its bin folder
            // supplies VisionService.exe and its data file.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(bin, "CtiSuite.sln"))) bin = Path.GetDirectoryName(bin.TrimEnd('/'));
            bin = Path.Combine(bin, "bin");
            File.Copy(Path.Combine(bin, "VisionService.data.xml"), data, true);
            port = OpenApiTests.FreePort();
            // Started with --type http; standard output is redirected so the constructor can read
            // the server's first line.
            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --type http --data \"{2}\"", Path.Combine(bin, "VisionService.exe"), port, data))
                { UseShellExecute = false, RedirectStandardOutput = true });
            // The server names its URL once it listens.
            var listening = server.StandardOutput.ReadLineAsync();
            // VisionService prints its URL only after Serve has registered the channel, so a line
            // containing /VisionService means it is listening; the wait is limited to 20 s.
            Assert.True(listening.Wait(20000) && listening.Result.Contains("/VisionService"), "the MIS server listens");
        }

        public void Dispose()
        {
            // Only the first test sets started; the other tests leave their connections to
            // CloseMonitors or to nothing.
            if (started != null) started.Stop();
            if (!server.HasExited) server.Kill();
            server.WaitForExit(5000);
            // Removes a remoting channel named AcdClient if one is registered in this process, so
            // the next test's connection starts without it.
            IChannel acd = ChannelServices.GetChannel("AcdClient");
            if (acd != null) ChannelServices.UnregisterChannel(acd);
            File.Delete(data);
            File.Delete(Path.Combine(layoutDir, "AgentMonitor.xml"));
            File.Delete(Path.Combine(layoutDir, "QueueMonitor.xml"));
            if (made && System.IO.Directory.Exists(layoutDir)) System.IO.Directory.Delete(layoutDir, true);
        }

        AcdConnection NewConnection()
        {
            Mock<ICtiClient> client = new Mock<ICtiClient>();
            // CurSettings returns fresh UserSettings on every call, and AcdSettings points the
            // connection at this test's server port.
            client.Setup(c => c.CurSettings).Returns(new UserSettings());
            return new AcdConnection(client.Object, new AcdSettings { IsEnabled = true, ServerIp = "127.0.0.1", ServerPort = port.ToString() });
        }

        static T Field<T>(object o, string name)
        {
            // Reads a private instance field by name; a renamed field makes GetField return null
            // and this line throw.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static bool WaitFor(Func<bool> done)
        {
            // At most 200 rounds of pumping messages and sleeping 50 ms, about 10 s, and the
            // result is one last check, so a condition met on the final round still counts.
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>Picks the named row through the monitor's menu and its check list.</summary>
        static DataGridView Choose(Form monitor, string name)
        {
            DataGridView grid = Dialogs.Find<DataGridView>(monitor);
            using (new Dialogs(f =>
            {
                // Other modal forms are left alone. For frmChkList, only the item whose text
                // equals the name is checked, and the dialog closes with OK.
                if (!(f is frmChkList)) return false;
                CheckedListBox list = ((frmChkList)f).CheckedList;
                for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, list.Items[i].ToString() == name);
                f.DialogResult = DialogResult.OK;
                return true;
            }))
                grid.ContextMenuStrip.Items[0].PerformClick();
            return grid;
        }

        [Fact]
        public void AgentMonitorShowsTheChosenAgentRefreshesAndKeepsTheChoice()
        {
            // The client starts the connection, which reaches the MIS server over http.
            AcdConnection acd = started = NewConnection();
            // Start connects in the background, so the test waits for the private m_init flag
            // instead of a return value.
            acd.Start();
            Assert.True(WaitFor(() => Field<bool>(acd, "m_init")), "connected to the MIS server");
            // The shipped data file holds three agent rows and two queue rows.
            Assert.Equal(3, acd.AgentStateTable.Rows.Count);
            Assert.Equal(2, acd.QueueStateTable.Rows.Count);
            acd.ShowAgentMonitor();
            Form monitor = Field<Form>(acd, "m_agentWindow");
            DataGridView grid = Dialogs.Find<DataGridView>(monitor);
            // No agent is chosen yet: the monitor is empty.
            Assert.Empty(grid.Rows.Cast<DataGridViewRow>());

            grid = Choose(monitor, "Bob");
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single();
            // Name, state (busy for queue 3, red) and the time in state as mm:ss.
            Assert.Equal("Bob", row.Cells[0].Value);
            // The state text for an agent busy with queue 3 ends in " - 3".
            Assert.EndsWith(" - 3", (string)row.Cells[1].Value);
            Assert.Equal(Color.Red.ToArgb(), row.Cells[1].Style.BackColor.ToArgb());
            Assert.Matches(@"^\d\d:\d\d$", (string)row.Cells[2].Value);

            // The MIS server's agent becomes available: the open monitor refreshes to it.
            File.WriteAllText(data, File.ReadAllText(data).Replace("AgentBusy - 3", "AgentAvailable"));
            // No user action refreshes the grid. The server's reload of the rewritten file must
            // reach the open monitor, turning the state cell from red to lime.
            Assert.True(WaitFor(() => grid.Rows.Count == 1 && grid.Rows[0].Cells[1].Style.BackColor.ToArgb() == Color.Lime.ToArgb()), "the monitor refreshes");
            acd.CloseMonitors();

            // A new connection loads the saved layout with the same agent.
            AcdConnection again = NewConnection();
            // Connect runs synchronously and returns whether the MIS server answered.
            Assert.True(again.Connect(), "reconnect");
            again.ShowAgentMonitor();
            grid = Dialogs.Find<DataGridView>(Field<Form>(again, "m_agentWindow"));
            // The layout saved by CloseMonitors above must bring back Bob without choosing again.
            Assert.True(WaitFor(() => grid.Rows.Count == 1), "saved layout " + grid.Rows.Count);
            Assert.Equal("Bob", grid.Rows[0].Cells[0].Value);
            again.CloseMonitors();
        }

        [Fact]
        public void AnAgentInEmergencyCanEndIt()
        {
            // No server is involved here: the device is a mock in Emergency state offering the
            // Emergency command.
            Mock<ElriNia.SelteLioDevice> dev = new Mock<ElriNia.SelteLioDevice>();
            dev.Setup(d => d.AcdState).Returns(ElriNia.AcdAgentStates.Emergency);
            dev.Setup(d => d.AcdCommands).Returns(ElriNia.AcdButtons.Emergency);
            Mock<ICtiClient> client = new Mock<ICtiClient>();
            client.Setup(c => c.Provider).Returns(dev.Object);
            AcdConnection acd = new AcdConnection(client.Object, new AcdSettings { IsEnabled = true });
            Assert.True(acd.CanEmergency);
            acd.PushEmergency();
            // PushEmergency must call the device with terminateEmergency and an empty string
            // exactly.
            dev.Verify(d => d.AcdEmergencyCall(ElriNia.AcdEmergencyModes.terminateEmergency, string.Empty));
        }

        [Fact]
        public void QueueMonitorShowsTheChosenQueue()
        {
            AcdConnection acd = NewConnection();
            Assert.True(acd.Connect());
            acd.ShowQueueMonitor();
            // Choose opens the queue monitor's check list and picks Sales only.
            DataGridView grid = Choose(Field<Form>(acd, "m_queueWindow"), "Sales");
            Assert.True(WaitFor(() => grid.Rows.Count == 1));
            // Name, calls waiting, agents and the longest wait of the chosen queue.
            Assert.Equal(new[] { "Sales", "2", "2" }, grid.Rows[0].Cells.Cast<DataGridViewCell>().Take(3).Select(c => c.Value));
            acd.CloseMonitors();
        }

        [Fact]
        public void AnMisServerOnTcpIsReachedWhenHttpFails()
        {
            // The refresh loop tries http first and then tcp, on the same address and port.
            int tcpPort = OpenApiTests.FreePort();
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(bin, "CtiSuite.sln"))) bin = Path.GetDirectoryName(bin.TrimEnd('/'));
            // The tcp server gets its own copy of this test's data file.
            string tcpData = Path.GetTempFileName();
            File.Copy(data, tcpData, true);
            Process tcp = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --type tcp --data \"{2}\"",
                Path.Combine(bin, "bin", "VisionService.exe"), tcpPort, tcpData)) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Any first line counts as the sign that the tcp server is listening.
                Assert.True(tcp.StandardOutput.ReadLineAsync().Wait(20000), "the MIS server listens");
                Mock<ICtiClient> client = new Mock<ICtiClient>();
                client.Setup(c => c.CurSettings).Returns(new UserSettings());
                AcdConnection acd = new AcdConnection(client.Object, new AcdSettings { IsEnabled = true, ServerIp = "127.0.0.1", ServerPort = tcpPort.ToString() });
                // An http request to a tcp listener must fail, and the same address and port then
                // work with tcp.
                Assert.False(acd.Connect("http"));
                Assert.True(acd.Connect("tcp"));
                Assert.Equal(3, acd.AgentStateTable.Rows.Count);
            }
            finally
            {
                // Runs in finally, so the second server is stopped and its data copy removed even
                // when an assertion fails.
                if (!tcp.HasExited) tcp.Kill();
                tcp.WaitForExit(5000);
                File.Delete(tcpData);
            }
        }
    }
}
