using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using AcdClient;
using CtiClientCommon;
using Moq;
using Vision.Data;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>
    /// The ACD agent monitor (016 AcdConnection) fed by an MIS server: the test serves
    /// IVisionService on 127.0.0.1 over remoting, as the MIS server does at tcp://ip:port/VisionService.
    /// </summary>
    public class AcdTests : IDisposable
    {
        public class Vision : MarshalByRefObject, IVisionService
        {
            public DataTable Agents = Table("Agent State", "Name", "ID", "Login", "State", "Time", "Caller");
            public DataTable Queues = Table("Queue State", "Name", "ID", "State", "Agents", "Idle", "Busy", "Calls", "Longest");
            public int CurrentClientCount { get { return 1; } }
            public DataTable[] GetDataTables(string clientId, string[] tableNames)
            {
                return tableNames.Select(n => n == Agents.TableName ? Agents : n == Queues.TableName ? Queues : null).Where(t => t != null).ToArray();
            }
            public override object InitializeLifetimeService() { return null; }
        }

        static DataTable Table(string name, params string[] cols)
        {
            DataTable t = new DataTable(name);
            foreach (string c in cols) t.Columns.Add(c, typeof(string));
            return t;
        }

        static readonly string layoutDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "PC Phone");
        readonly bool made = !System.IO.Directory.Exists(layoutDir);
        readonly TcpChannel channel;
        readonly Vision vision = new Vision();
        readonly int port;

        public AcdTests()
        {
            System.IO.Directory.CreateDirectory(layoutDir);
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Hashtable props = new Hashtable { { "port", port }, { "name", "VisionTest" }, { "bindTo", "127.0.0.1" } };
            channel = new TcpChannel(props, new SoapClientFormatterSinkProvider(), new SoapServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(vision, "VisionService");
            vision.Agents.Rows.Add("Ann", "1001", "201", "AgentBusy - 3", "75", "");
            vision.Agents.Rows.Add("Bob", "1002", "202", "AgentOut", "0", "");
            vision.Queues.Rows.Add("Sales", "3", "Open", "2", "0", "1", "4", "30");
        }

        public void Dispose()
        {
            RemotingServices.Disconnect(vision);
            ChannelServices.UnregisterChannel(channel);
            IChannel acd = ChannelServices.GetChannel("AcdClient");
            if (acd != null) ChannelServices.UnregisterChannel(acd);
            File.Delete(Path.Combine(layoutDir, "AgentMonitor.xml"));
            File.Delete(Path.Combine(layoutDir, "QueueMonitor.xml"));
            if (made) System.IO.Directory.Delete(layoutDir, true);
        }

        AcdConnection Connect()
        {
            Mock<ICtiClient> client = new Mock<ICtiClient>();
            client.Setup(c => c.CurSettings).Returns(new UserSettings());
            AcdSettings settings = new AcdSettings { IsEnabled = true, ServerIp = "127.0.0.1", ServerPort = port.ToString() };
            AcdConnection acd = new AcdConnection(client.Object, settings);
            Assert.True(acd.Connect("tcp"));
            return acd;
        }

        static T Field<T>(AcdConnection acd, string name)
        {
            return (T)typeof(AcdConnection).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(acd);
        }

        static DataMessage AgentData(AcdConnection acd)
        {
            return (DataMessage)typeof(AcdConnection).GetMethod("BuildAgentMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(acd, null);
        }

        [Fact]
        public void AgentMonitorShowsTheChosenAgentsAndKeepsTheChoice()
        {
            AcdConnection acd = Connect();
            Assert.Equal(2, acd.AgentStateTable.Rows.Count);
            Assert.Equal(1, acd.QueueStateTable.Rows.Count);
            DisplayMessage agents = Field<DisplayMessage>(acd, "m_agentMsg");
            // No agent is chosen yet: the monitor is empty.
            Assert.Empty(AgentData(acd).Rows.Cast<MsgRow>());

            agents.RowKeys.Add(new RowKey { ID = "1001", Name = "Ann" });
            typeof(AcdConnection).GetMethod("SaveMessages", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(acd, null);
            DataMessage data = AgentData(acd);
            MsgRow row = data.Rows.Cast<MsgRow>().Single();
            // Name, state (busy for group 3, red) and the time in state as mm:ss.
            Assert.Equal("Ann", row.Cells[0].Text);
            Assert.EndsWith(" - 3", row.Cells[1].Text);
            Assert.Equal("Red", row.Cells[1].Color);
            Assert.Equal("01:15", row.Cells[2].Text);

            // The agent monitor window shows the same row.
            acd.ShowAgentMonitor();
            Form monitor = Field<Form>(acd, "m_agentWindow");
            DataGridView grid = monitor.Controls.OfType<DataGridView>().Single();
            Assert.Equal("Ann", grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);
            acd.CloseMonitors();

            // A new connection loads the saved layout with the same agent.
            AcdConnection again = Connect();
            Assert.Equal("Ann", AgentData(again).Rows.Cast<MsgRow>().Single().Cells[0].Text);
        }
    }
}
