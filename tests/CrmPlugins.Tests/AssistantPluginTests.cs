using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CrmPlugin;
using Xunit;

namespace CrmPlugins.Tests
{
    /// <summary>The phone application's end of the CRM link: a loopback listener that the plug-in
    /// connects to, reading what the plug-in sends and writing the phone's messages.</summary>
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

        CallEventArgs NextEvent()
        {
            CallEventArgs e;
            Assert.True(events.TryTake(out e, 5000));
            return e;
        }

        [Fact]
        public void DialAndHangupReachThePhone_AndItsMessagesRaiseTelephonyEvent()
        {
            Assert.Equal(0, plugin.Connect());
            using (TcpClient c = Accept())
            {
                plugin.Dial("5550100");
                Assert.Equal("<CRMMessageToKTS><DIALOUT>5550100</DIALOUT></CRMMessageToKTS>", Read(c, "</CRMMessageToKTS>"));
                plugin.Hangup();
                Assert.Equal("<CRMMessageToKTS><HANGUP /></CRMMessageToKTS>", Read(c, "</CRMMessageToKTS>"));

                string msg = "<KTSToCRMMessage><extension_number>201</extension_number><TrunkNumber>3</TrunkNumber>"
                    + "<CallerID>5550100</CallerID><CallerName>Jane Smith</CallerName><Status>OFFERING</Status>"
                    + "<ChangeTime>10:00</ChangeTime><Misc>7</Misc></KTSToCRMMessage>";
                Write(c, msg);
                CallEventArgs e = NextEvent();
                Assert.Equal(msg, e.Xml);
                Assert.Equal(new[] { "201", "3", "5550100", "Jane Smith", "OFFERING", "10:00", "7" },
                    new[] { e.CalledID, e.TrunkNumber, e.CallerID, e.CallerName, e.Status, e.ChangeTime, e.CallHandle });
                Assert.False(e.IsOutbound);
                string d;
                Assert.True(raw.TryTake(out d, 1000));
                Assert.Equal(msg, d);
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
                Assert.False(events.TryTake(out _, 300));
                Write(c, "Name></KTSToCRMMessage>");
                CallEventArgs e = NextEvent();
                Assert.Equal("<KTSToCRMMessage><DIALOUT>5550101</DIALOUT><CallerName>NULL</CallerName></KTSToCRMMessage>", e.Xml);
                Assert.Equal("5550101", e.CallerID);
                Assert.True(e.IsOutbound);
                Assert.Equal("", e.CallerName);
            }
        }

        [Fact]
        public void AClosedLinkIsReconnected()
        {
            plugin.Connect();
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
            phone.Stop();
            Assert.Equal(-1, plugin.Connect());
        }
    }
}
