/*
 * Exercises XmlApiServer and XmlApiClient over loopback TCP. It covers a full MakeCall round trip
 * and framing where one message arrives together with the head of the next, whose tail comes in a
 * later packet. Raw sockets play one side in the framing tests so bytes go out exactly as chosen,
 * with messages serialized by the Xml helper. Events raised on network threads are awaited through
 * ManualResetEvent or BlockingCollection with 10-second limits.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using BranoTia;
using Xunit;
using static BranoTia.XmlApiCommon;

public class XmlApiTests
{
    [Fact]
    public void MakeCallRequestResponseAndEventReachBothSides()
    {
        int port = Paths.FreePort();
        var server = new XmlApiServer(port);
        MakeCall received = null;
        // The handler answers on the clientId it was given, first with a response and then with an
        // event, so the client must dispatch both message types.
        server.MakeCallEvent += (msg, clientId) =>
        {
            received = msg;
            var resp = new MakeCallResponse();
            resp.callingDevice.callID = "7";
            resp.callingDevice.deviceID = msg.callingDevice;
            server.SendMsg(resp, clientId);
            var ev = new DeliveredEvent();
            ev.connection.callID = "7";
            ev.alertingDevice.deviceIdentifier = msg.calledDirectoryNumber;
            server.SendMsg(ev, clientId);
        };

        // Connected is asserted right after construction, so the constructor itself connects.
        var client = new XmlApiClient(port);
        var gotResponse = new ManualResetEvent(false);
        var gotEvent = new ManualResetEvent(false);
        MakeCallResponse response = null;
        DeliveredEvent delivered = null;
        client.MakeCallResponse += m => { response = m; gotResponse.Set(); };
        client.DeliveredEvent += m => { delivered = m; gotEvent.Set(); };
        try
        {
            Assert.True(client.Connected);
            Assert.True(client.MakeCall("201", "202", AUTO_ORIGINATE.doNotPrompt));
            Assert.True(gotResponse.WaitOne(10000));
            Assert.True(gotEvent.WaitOne(10000));
            Assert.Equal("201", received.callingDevice);
            Assert.Equal("202", received.calledDirectoryNumber);
            Assert.Equal("7", response.callingDevice.callID);
            Assert.Equal("201", response.callingDevice.deviceID);
            Assert.Equal("202", delivered.alertingDevice.deviceIdentifier);
        }
        finally
        {
            client.Shutdown();
            server.Shutdown();
        }
    }

    [Fact]
    public void ClientReadsAMessageSplitAfterLineBreaksAndReportsTheServerClosing()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The client connects in its constructor; AcceptSocket below picks up that pending
        // connection.
        var client = new XmlApiClient(((IPEndPoint)listener.LocalEndpoint).Port);
        var events = new System.Collections.Concurrent.BlockingCollection<string>();
        var disconnected = new ManualResetEvent(false);
        client.DeliveredEvent += m => events.Add(m.alertingDevice.deviceIdentifier);
        client.DisconnectedEvent += () => disconnected.Set();
        try
        {
            string one = null;
            // Disposing the peer closes the connection, which the client must report through
            // DisconnectedEvent.
            using (var peer = listener.AcceptSocket())
            {
                byte[] first = Delivered("301"), second = Delivered("302");
                // The callback waits for the first event to be parsed before the tail is sent,
                // proving it was delivered without the rest of the stream.
                SendSplitAfterLineBreak(peer, first, second, () => events.TryTake(out one, 10000));
                Assert.Equal("301", one);
                Assert.True(events.TryTake(out string two, 10000));
                Assert.Equal("302", two);
            }
            Assert.True(disconnected.WaitOne(10000));
        }
        finally
        {
            client.Shutdown();
            listener.Stop();
        }
    }

    [Fact]
    public void ServerOnAPortInUseFails()
    {
        // Binding on IPAddress.Any holds the port for every interface, so the server cannot listen
        // on it.
        var listener = new TcpListener(IPAddress.Any, 0);
        listener.Start();
        try
        {
            Assert.ThrowsAny<SocketException>(() => new XmlApiServer(((IPEndPoint)listener.LocalEndpoint).Port));
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void ServerReadsARequestSplitAfterLineBreaks()
    {
        int port = Paths.FreePort();
        var server = new XmlApiServer(port);
        var called = new System.Collections.Concurrent.BlockingCollection<string>();
        server.MakeCallEvent += (msg, clientId) => called.Add(msg.calledDirectoryNumber);
        try
        {
            using (var peer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                peer.Connect(IPAddress.Loopback, port);
                string first = null;
                // The same split as in the client test, sent in the other direction.
                SendSplitAfterLineBreak(peer, Xml(new MakeCall { callingDevice = "201", calledDirectoryNumber = "301" }),
                    Xml(new MakeCall { callingDevice = "201", calledDirectoryNumber = "302" }), () => called.TryTake(out first, 10000));
                Assert.Equal("301", first);
                Assert.True(called.TryTake(out string second, 10000));
                Assert.Equal("302", second);
            }
        }
        finally
        {
            server.Shutdown();
        }
    }

    // Sends the first message, a line break and the head of the second; once the first has been
    // read, the rest of the second.
    static void SendSplitAfterLineBreak(Socket peer, byte[] first, byte[] second, System.Func<bool> firstRead)
    {
        var chunk = new MemoryStream();
        chunk.Write(first, 0, first.Length);
        // Bytes 13 and 10 are CR and LF.
        chunk.Write(new byte[] { 13, 10 }, 0, 2);
        // Only 40 bytes of the second message go out here, so every message passed in must be
        // longer than 40 bytes.
        chunk.Write(second, 0, 40);
        peer.Send(chunk.ToArray());
        Assert.True(firstRead());
        // The pause lets the reader consume the first chunk so the tail arrives in a separate
        // read.
        Thread.Sleep(300);
        peer.Send(second, 40, second.Length - 40, SocketFlags.None);
    }

    static byte[] Delivered(string device)
    {
        var ev = new DeliveredEvent();
        ev.connection.callID = "7";
        ev.alertingDevice.deviceIdentifier = device;
        return Xml(ev);
    }

    static byte[] Xml(object message)
    {
        var text = new MemoryStream();
        // Written as Send and SendMsg write it.
        var writer = new NonXsiTextWriter(text, new UTF8Encoding(false)) { Formatting = System.Xml.Formatting.Indented };
        new XmlSerializer(message.GetType(), "http://www.ecma.ch/standards/ecma-323/csta/ed2").Serialize(writer, message);
        return text.ToArray();
    }
}
