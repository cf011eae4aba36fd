/*
 * Dials from device 106 and checks that a CtiEventMonitor, fed by a UDP receiver, reports the
 * Ringback state. The test points CtiManager's static EventSender at a loopback port and restores
 * the previous sender in finally. That way the other tests in the collection keep their own
 * events.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>
    /// A remote client watches a device through a monitor over UDP events, as the clients'
    /// CtiEventMonitor does against the service.
    /// </summary>
    [Collection("Cti")]
    public class MonitorTests
    {
        public MonitorTests(CtiFixture cti) { }

        [Fact]
        public void ARemoteMonitorIsSentTheCallStatesOfItsDevice()
        {
            int port;
            // A throwaway UdpClient bound to port 0 finds a free loopback port, then releases it
            // so the sender and receiver can use it.
            using (var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                port = ((IPEndPoint)u.Client.LocalEndPoint).Port;
            UdpEventSender sender = new UdpEventSender(port), before = CtiManager.EventSender;
            var receiver = new UdpEventReceiver("127.0.0.1", port, 0);
            Assert.True(sender.Initialize() && receiver.Initialize());
            CtiManager.EventSender = sender;
            var monitor = new CtiEventMonitor(new CtiManager(), receiver);
            var states = new List<CallStates>();
            var devs = CtiManager.CurrentDevices.Cast<SelteLioDevice>();
            SelteLioDevice a = devs.First(d => d.Descriptor.Number == "106");
            try
            {
                monitor.CallStateChange += d => { lock (states) states.Add(d.State); };
                Assert.True(monitor.MonitorDevice(a.Descriptor.ID, false));
                a.dial("107");
                // The state arrives asynchronously, so this polls up to 100 times at 50 ms, about
                // five seconds, before the locked assertion.
                for (int i = 0; i < 100 && !states.Contains(CallStates.Ringback); i++) Thread.Sleep(50);
                lock (states) Assert.Contains(CallStates.Ringback, states);
            }
            finally
            {
                a.drop();
                monitor.Release();
                receiver.Shutdown();
                sender.Shutdown();
                CtiManager.EventSender = before;
            }
        }
    }
}
