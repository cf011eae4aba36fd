/*
 * Tests the assistant plug-in's TCP link to the phone application. One test talks to a CrmPort.
 * The others accept the plug-in's connection on a loopback listener and write raw text to it.
 * Every event the plug-in raises and every raw message it receives are queued in blocking
 * collections, so each test can wait for them with a timeout. The fixture points the plug-in at
 * the listener's ephemeral port, and Dispose disconnects the plug-in before stopping the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using AssistantCrmPort;
using CrmPlugin;
using Xunit;

namespace CrmPlugins.Tests
{
    /// <summary>The plug-in against the phone application's CRM port (the AssistantCrmPort stand-in), and
    /// its framing and reconnection against a loopback listener that writes the messages as given.</summary>
    public class AssistantPluginTests : IDisposable
    {
        readonly TcpListener phone = new TcpListener(IPAddress.Loopback, 0);
        readonly AssistantPlugin plugin = new AssistantPlugin();
        readonly BlockingCollection<CallEventArgs> events = new BlockingCollection<CallEventArgs>();
        readonly BlockingCollection<string> raw = new BlockingCollection<string>();

        public AssistantPluginTests()
        {
            phone.Start();
            plugin.AssistantPort = ((IPEndPoint)phone.LocalEndpoint).Port;
            plugin.TelephonyEvent += e => events.Add(e);
            plugin.DataReceived += d => raw.Add(d);
        }

        public void Dispose()
        {
            plugin.Disconnect();
            phone.Stop();
        }

        TcpClient Accept()
        {
            // Socket.Poll takes microseconds, so this waits up to 5 s for the plug-in to connect.
            Assert.True(phone.Server.Poll(5000000, SelectMode.SelectRead));
            TcpClient c = phone.AcceptTcpClient();
            c.ReceiveTimeout = 5000;
            return c;
        }

        static string Read(TcpClient c, string end)
        {
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[1024];
            while (!sb.ToString().EndsWith(end))
                sb.Append(Encoding.UTF8.GetString(buf, 0, c.GetStream().Read(buf, 0, buf.Length)));
            return sb.ToString();
        }

        static void Write(TcpClient c, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            c.GetStream().Write(b, 0, b.Length);
        }

        /// <summary>
        /// Fails the test if no call event arrives within 5 s.
        /// </summary>
        CallEventArgs NextEvent()
        {
            CallEventArgs e;
            Assert.True(events.TryTake(out e, 5000));
            return e;
        }

        [Fact]
        public void DialAndHangupGiveTheirCallEventsBackFromThePhone()
        {
            // This test replaces the listener port with the CrmPort's. Connect returns 0 on
            // success.
            using (CrmPort phone = new CrmPort(0, "201"))
            {
                plugin.AssistantPort = phone.Port;
                Assert.Equal(0, plugin.Connect());
                plugin.Dial("5550100");
                CallEventArgs e = NextEvent();
                // For an outbound dial, CalledID holds the own extension, 201, and CallerID holds
                // the dialled number.
                Assert.Equal(new[] { "201", "5550100", "OFFERING" }, new[] { e.CalledID, e.CallerID, e.Status });
                Assert.True(e.IsOutbound);
                string d;
                Assert.True(raw.TryTake(out d, 1000));
                // The raw DataReceived text and the event's Xml are expected to be the same
                // message.
                Assert.Equal(e.Xml, d);

                plugin.Dial("5550101");         // a call is up: the second dial fails
                CallEventArgs f = NextEvent();
                Assert.Equal(new[] { "5550101", "FAIL" }, new[] { f.CallerID, f.Status });
                plugin.Hangup();
                CallEventArgs h = NextEvent();
                // The hang-up event carries the handle of the first call, which ties it back to
                // that call.
                Assert.Equal(new[] { "5550100", "DISCONNECTED", e.CallHandle }, new[] { h.CallerID, h.Status, h.CallHandle });
            }
        }

        [Fact]
        public void AMessageIsFramedOnItsRootTag_AndDialoutMarksItOutbound()
        {
            plugin.Connect();
            using (TcpClient c = Accept())
            {
                // Text before the root tag is dropped; a message split over two reads is joined.
                Write(c, "noise<KTSToCRMMessage><DIALOUT>5550101</DIALOUT><CallerName>NULL</Caller");
                // After the first half no event may appear within 300 ms, because the message is
                // not yet complete.
                Assert.False(events.TryTake(out _, 300));
                Write(c, "Name></KTSToCRMMessage>");
                CallEventArgs e = NextEvent();
                Assert.Equal("<KTSToCRMMessage><DIALOUT>5550101</DIALOUT><CallerName>NULL</CallerName></KTSToCRMMessage>", e.Xml);
                Assert.Equal("5550101", e.CallerID);
                Assert.True(e.IsOutbound);
                // The literal text NULL in CallerName comes out as an empty string.
                Assert.Equal("", e.CallerName);
            }
        }

        [Fact]
        public void TwoMessagesInOneReadAreBothDispatched()
        {
            plugin.Connect();
            using (TcpClient c = Accept())
            {
                Write(c, "<KTSToCRMMessage><CallerID>5550103</CallerID></KTSToCRMMessage><KTSToCRMMessage><CallerID>5550104</CallerID></KTSToCRMMessage>");
                Assert.Equal("5550103", NextEvent().CallerID);
                Assert.Equal("5550104", NextEvent().CallerID);
            }
        }

        [Fact]
        public void AClosedLinkIsReconnected()
        {
            plugin.Connect();
            // The first connection is accepted and closed at once, and the plug-in is expected to
            // connect a second time.
            Accept().Close();
            using (TcpClient c = Accept())
            {
                Write(c, "<KTSToCRMMessage><CallerID>5550102</CallerID></KTSToCRMMessage>");
                Assert.Equal("5550102", NextEvent().CallerID);
            }
        }

        [Fact]
        public void ConnectWithoutThePhoneApplicationReturnsMinusOne()
        {
            // With the listener stopped, nothing accepts the connection, so Connect reports -1.
            phone.Stop();
            Assert.Equal(-1, plugin.Connect());
            // Mono's runtime aborts the process when a thread is aborted before it has begun to run;
            // Dispose aborts the receive thread once it waits to reconnect, as the host's later Disconnect does.
            Thread receiver = (Thread)typeof(AssistantPlugin).GetField("m_rcvThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
            // The receive thread is private, so it is fetched by reflection and watched until it
            // is blocked in a wait.
            Assert.True(SpinWait.SpinUntil(() => (receiver.ThreadState & ThreadState.WaitSleepJoin) != 0, 5000));
        }
    }
}
