/*
 * Connects the CRM plug-in's DSApi to a CRMMapper built by CrmFactory on a free port and checks
 * both directions. DSApi requests reach the mocked client and device, which record them as strings
 * in requests. Call states fed into the mapper reach DSApi's events, which are queued in calls and
 * states. Next waits on those queues, so the test can follow work done on other threads in order.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CrmIntegration;
using CrmPlugin;
using CtiClientCommon;
using ElriNia;
using Moq;
using Xunit;
using CallStates = ElriNia.CallStates;

namespace ClientParts.Tests
{
    /// <summary>
    /// The client's Open API (054 CRMMapper) with the CRM plug-in's DSApi (044) connected to it over
    /// CSTA XML, as a CRM program uses it: the plug-in finds the port and the enhanced flag in the
    /// OpenAPI.ini that the mapper writes. The phone client is a mock of ICtiClient and its device.
    /// </summary>
    public class OpenApiTests : IDisposable
    {
        /// <summary>
        /// The settings folder and its recordings subfolder; made and madeRecordings remember
        /// whether each was absent so Dispose removes only what the test made.
        /// </summary>
        static readonly string dir = Path.GetDirectoryName(CRMMapper.SettingsFile);
        static readonly string recordings = Path.Combine(dir, "recordings");
        readonly bool made = !System.IO.Directory.Exists(dir);
        readonly bool madeRecordings = !System.IO.Directory.Exists(recordings);
        readonly Mock<ICtiClient> client = new Mock<ICtiClient>();
        readonly Mock<SelteLioDevice> phone = new Mock<SelteLioDevice>();
        readonly DSApi api = new DSApi();
        /// <summary>
        /// Blocking queues let handlers and callbacks add items from any thread while the test
        /// takes them one by one with a timeout.
        /// </summary>
        readonly BlockingCollection<CallEventArgs> calls = new BlockingCollection<CallEventArgs>();
        readonly BlockingCollection<ConnectionStateArgs> states = new BlockingCollection<ConnectionStateArgs>();
        readonly BlockingCollection<string> requests = new BlockingCollection<string>();
        CRMMapper mapper;

        public OpenApiTests()
        {
            // DSApi.Start lists the recordings folder beside OpenAPI.ini.
            System.IO.Directory.CreateDirectory(recordings);
            client.Setup(c => c.CurrentExtension).Returns("201");
            client.Setup(c => c.Provider).Returns(phone.Object);
            // Dialing is recorded on the client and hold and drop on the device, each as a word
            // and its argument, e.g. "hold 7".
            client.Setup(c => c.InitiateDial(It.IsAny<string>())).Callback<string>(n => requests.Add("dial " + n));
            phone.Setup(p => p.hold(It.IsAny<int>())).Callback<int>(h => requests.Add("hold " + h));
            phone.Setup(p => p.drop(It.IsAny<int>())).Callback<int>(h => requests.Add("drop " + h));
            api.OnCallEvent += e => calls.Add(e);
            api.OnConnectionStateChanged += e => states.Add(e);
        }

        public void Dispose()
        {
            // The plug-in is shut down before the mapper it is connected to. The settings file is
            // deleted, then the whole folder if the test made it, otherwise only the recordings
            // folder.
            api.Shutdown();
            if (mapper != null)
                mapper.Shutdown();
            File.Delete(CRMMapper.SettingsFile);
            if (made)
                System.IO.Directory.Delete(dir, true);
            else if (madeRecordings)
                System.IO.Directory.Delete(recordings, true);
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free loopback port, which is read and then released
        /// for the mapper to listen on.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Takes the next item within five seconds or fails the test with "timed out".
        /// </summary>
        static T Next<T>(BlockingCollection<T> c)
        {
            T item;
            Assert.True(c.TryTake(out item, 5000), "timed out");
            return item;
        }

        /// <summary>
        /// Fills CalledID for an outbound call and CallerID for an inbound one.
        /// </summary>
        CallDescriptor Call(int handle, bool outbound, string other, CallStates state)
        {
            CallDescriptor cd = new CallDescriptor();
            cd.Handle = handle;
            cd.Outbound = outbound;
            if (outbound) cd.CalledID = other; else cd.CallerID = other;
            cd.State = state;
            return cd;
        }

        /// <summary>
        /// The enhanced flag and port go to the factory, and Initialize must succeed before DSApi
        /// can connect.
        /// </summary>
        void Start(bool enhanced)
        {
            mapper = (CRMMapper)CrmFactory.CreateOpenApi(client.Object, enhanced, FreePort());
            Assert.True(mapper.Initialize());
        }

        [Fact]
        public void CrmMakesAndHoldsCallsAndSeesTheirStates()
        {
            Start(true);
            Assert.True(api.Start());
            // The first state event reports the connection with a monitor id, and the mapper
            // counts one monitor.
            ConnectionStateArgs s = Next(states);
            Assert.True(s.IsConnected);
            Assert.False(string.IsNullOrEmpty(s.MonitorID));
            Assert.Equal(1, mapper.MonitorCount);

            api.MakeCall("5550100");
            Assert.Equal("dial 5550100", Next(requests));
            // The client's handle 7 reaches the plug-in as the string "7", the form HoldCall and
            // DropCall take.
            CallDescriptor call = Call(7, true, "5550100", CallStates.Dialtone);
            mapper.CallStateChanged(call);
            CallEventArgs e = Next(calls);
            Assert.Equal(CrmPlugin.CallStates.Dialtone, e.State);
            Assert.True(e.IsOutbound);
            Assert.Equal("5550100", e.CalledID);
            Assert.Equal("7", e.CallHandle);

            call.State = CallStates.Connected;
            mapper.CallStateChanged(call);
            Assert.Equal(CrmPlugin.CallStates.Connected, Next(calls).State);

            api.HoldCall("7");
            Assert.Equal("hold 7", Next(requests));
            call.State = CallStates.OnHold;
            mapper.CallStateChanged(call);
            Assert.Equal(CrmPlugin.CallStates.OnHold, Next(calls).State);
            // Back from hold is a retrieve, which the plug-in reports as connected again.
            call.State = CallStates.Connected;
            mapper.CallStateChanged(call);
            Assert.Equal(CrmPlugin.CallStates.Connected, Next(calls).State);

            api.DropCall("7");
            Assert.Equal("drop 7", Next(requests));
            call.State = CallStates.Disconnected;
            mapper.CallStateChanged(call);
            Assert.Equal(CrmPlugin.CallStates.Disconnected, Next(calls).State);
            // Removing the call is reported as Idle after Disconnected.
            mapper.RemoveCall(7);
            Assert.Equal(CrmPlugin.CallStates.Idle, Next(calls).State);
            // A call the client no longer holds is cleared once only.
            mapper.RemoveCall(7);
            CallEventArgs extra;
            // A second removal produces no event within 300 ms.
            Assert.False(calls.TryTake(out extra, 300));

            // An inbound call carries CallerID and is reported as not outbound.
            mapper.CallStateChanged(Call(8, false, "5550199", CallStates.Offering));
            e = Next(calls);
            Assert.Equal(CrmPlugin.CallStates.Offering, e.State);
            Assert.False(e.IsOutbound);
            Assert.Equal("5550199", e.CallerID);
        }

        /// <summary>
        /// Without the enhanced flag, DSApi.Start returns false and stays disconnected, and the
        /// mapper has no monitor.
        /// </summary>
        [Fact]
        public void WithoutEnhancedCrmThePluginStaysOff()
        {
            Start(false);
            Assert.False(api.Start());
            Assert.False(api.IsConnected);
            Assert.Equal(0, mapper.MonitorCount);
        }
    }
}
