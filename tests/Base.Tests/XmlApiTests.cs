using System.Threading;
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
}
