/*
 * Plays the PBX side of the Open API against DSApi. A free loopback port is found, and the XML API
 * server is started on it. The handlers answer the monitor start and each call-control request
 * with the events the PBX reports, while the requests are recorded. Each test writes OpenAPI.ini
 * with that port and an EnhancedCrm flag before calling Start. Requests, call events and
 * connection states are read from blocking collections with a 5 s timeout. Dispose deletes the
 * ini, and deletes the folder too if the test created it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BranoTia;
using CrmPlugin;
using Xunit;
using static BranoTia.XmlApiCommon;

namespace CrmPlugins.Tests
{
    /// <summary>The phone client's side of the Open API (054 CRMMapper) played on an
    /// 083 XmlApiServer: device 201 is monitored, and each call-control request is answered with the
    /// CSTA event the PBX reports for it. Its OpenAPI.ini is written by the test's own setup.</summary>
    public class DSApiTests : IDisposable
    {
        static readonly string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALTETIX-i", "PC Phone");
        readonly string ini = Path.Combine(dir, "OpenAPI.ini");
        /// <summary>
        /// Notes whether the folder existed before the tests, so Dispose removes only a folder it
        /// made.
        /// </summary>
        readonly bool made = !Directory.Exists(dir);
        readonly int port;
        readonly XmlApiServer server;
        readonly DSApi api = new DSApi();
        readonly BlockingCollection<object> requests = new BlockingCollection<object>();
        readonly BlockingCollection<CallEventArgs> calls = new BlockingCollection<CallEventArgs>();
        readonly BlockingCollection<ConnectionStateArgs> states = new BlockingCollection<ConnectionStateArgs>();
        string client;

        public DSApiTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "recordings"));
            // Binding port 0 and stopping at once yields a free port number for the server to
            // take.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new XmlApiServer(port);
            // The id of the client that connected last is kept, and every event sent by Reply goes
            // to that id.
            server.ClientAddedEvent += id => client = id;
            server.MonitorStartEvent += (m, id) =>
            {
                // Monitoring reports device 201 first, then the cross-reference id that comes back
                // as MonitorID.
                server.SendMsg(new MonitorStatus { monitorObject = new MonitorObject { deviceObject = "201" } }, id);
                server.SendMsg(new MonitorStartResponse { monitorCrossRefID = "mon1" }, id);
            };
            server.MakeCallEvent += (m, id) => Reply(m, new OriginatedEvent { originatedConnection = new Call { callID = "c1", deviceID = m.callingDevice }, calledDevice = new Device { deviceIdentifier = m.calledDirectoryNumber } });
            server.AnswerCallEvent += (m, id) => Reply(m, new EstablishedEvent { establishedConnection = m.callToBeAnswered });
            server.HoldCallEvent += (m, id) => Reply(m, new HeldEvent { heldConnection = m.callToBeHeld });
            // Clearing a connection sends two events, and the client reports them as Disconnected
            // and then Idle.
            server.ClearConnectionEvent += (m, id) => Reply(m, new ConnectionClearedEvent { droppedConnection = m.connectionToBeCleared }, new CallClearedEvent { clearedCall = m.connectionToBeCleared });
            server.SingleStepTransferCallEvent += (m, id) => Reply(m, new TransferredEvent { primaryOldCall = m.activeCall, transferredToDevice = new Device { deviceIdentifier = m.transferredTo } });
            api.OnCallEvent += e => calls.Add(e);
            api.OnConnectionStateChanged += e => states.Add(e);
        }

        /// <summary>
        /// Records the request for the test to inspect, then sends each event in the order given.
        /// </summary>
        void Reply(object request, params object[] events)
        {
            requests.Add(request);
            foreach (object e in events)
                server.SendMsg(e, client);
        }

        public void Dispose()
        {
            api.Shutdown();
            server.Shutdown();
            File.Delete(ini);
            // Only a folder created by this run is deleted, together with the recordings folder
            // inside it.
            if (made)
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// Waits up to 5 s for the next item and fails the test if none arrives.
        /// </summary>
        static T Next<T>(BlockingCollection<T> c)
        {
            T item;
            Assert.True(c.TryTake(out item, 5000));
            return item;
        }

        void AssertCall(CallStates state, string handle)
        {
            CallEventArgs e = Next(calls);
            Assert.Equal(state, e.State);
            Assert.Equal(handle, e.CallHandle);
        }

        [Fact]
        public void StartMonitorsTheDevice_AndCallControlReachesIt()
        {
            File.WriteAllText(ini, "[Settings]\r\nPort=" + port + "\r\nEnhancedCrm=1\r\n");
            Assert.True(api.Start());
            ConnectionStateArgs s = Next(states);
            Assert.True(s.IsConnected);
            Assert.Equal("mon1", s.MonitorID);

            api.MakeCall("5550100");
            // Each request is checked before the events it causes, so this also verifies that the
            // client fills in the monitored device as the calling side.
            MakeCall mc = (MakeCall)Next(requests);
            Assert.Equal(new[] { "201", "5550100" }, new[] { mc.callingDevice, mc.calledDirectoryNumber });
            CallEventArgs e = Next(calls);
            Assert.Equal(CallStates.Dialtone, e.State);
            Assert.True(e.IsOutbound);
            Assert.Equal("5550100", e.CalledID);

            api.HoldCall("c1");
            Assert.Equal("201", ((HoldCall)Next(requests)).callToBeHeld.deviceID);
            AssertCall(CallStates.OnHold, "c1");

            api.DropCall("c1");
            Assert.Equal("c1", ((ClearConnection)Next(requests)).connectionToBeCleared.callID);
            AssertCall(CallStates.Disconnected, "c1");
            AssertCall(CallStates.Idle, "c1");

            // An unsolicited DeliveredEvent for a new call on 201 stands for an incoming call. It
            // has to be reported as an inbound call that is Offering.
            server.SendMsg(new DeliveredEvent { connection = new Call { callID = "c2", deviceID = "201" }, callingDevice = new Device { deviceIdentifier = "5550199" }, cause = CAUSE.newCall }, client);
            e = Next(calls);
            Assert.Equal(CallStates.Offering, e.State);
            Assert.False(e.IsOutbound);
            Assert.Equal("5550199", e.CallerID);

            api.AnswerCall("c2");
            Assert.Equal("c2", ((AnswerCall)Next(requests)).callToBeAnswered.callID);
            AssertCall(CallStates.Connected, "c2");

            api.TransferCall("c2", "300");
            Assert.Equal("300", ((SingleStepTransferCall)Next(requests)).transferredTo);
            // After a single-step transfer the call is reported as Disconnected.
            AssertCall(CallStates.Disconnected, "c2");
        }

        [Fact]
        public void StartWithoutARecordingsFolderStillConnects()
        {
            // The constructor created recordings, so this test removes it again before Start.
            Directory.Delete(Path.Combine(dir, "recordings"));
            File.WriteAllText(ini, "[Settings]\r\nPort=" + port + "\r\nEnhancedCrm=1\r\n");
            Assert.True(api.Start());
            Assert.True(Next(states).IsConnected);
        }

        [Fact]
        public void WithoutEnhancedCrmStartDoesNotConnect()
        {
            File.WriteAllText(ini, "[Settings]\r\nPort=" + port + "\r\nEnhancedCrm=0\r\n");
            Assert.False(api.Start());
            Assert.False(api.IsConnected);
            // The pause gives a connection time to arrive. client stays null only if none was
            // made.
            System.Threading.Thread.Sleep(200);
            Assert.Null(client);
        }
    }
}
