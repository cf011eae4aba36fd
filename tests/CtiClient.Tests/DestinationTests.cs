/*
 * Connects calls between extensions on a freshly started server, then opens the client's
 * destination window in transfer or forward mode and clicks the panel's button, checking the
 * effect on the devices. The transfer test connects 101 to 102 and sends the call blind to 103.
 * The forward test replaces the server's static feature codes with a forwarding code and watches
 * 101's calls for the dialled digits. StartServer, Dev, NewClient, Get and WaitFor come from
 * C4Session through the static using.
 */
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.CtiClient;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>
    /// Call destinations: the panel shown in the destination window sends its command to the
    /// device (the TAPI stand-in's extensions 101-103).
    /// </summary>
    public class DestinationTests
    {
        [Fact]
        public void BlindTransferFromTheTransferPanelRingsTheDestination()
        {
            // Each test starts the server with its own extension list, given as a comma-separated
            // string.
            StartServer("101,102,103");
            SelteLioDevice a = Dev("101"), b = Dev("102"), c = Dev("103");
            var client = NewClient(a);
            bool bRings = false, cRings = false;
            // Ringing is taken from the Offering state on each device's own event, so a flag turns
            // true only once the call reaches that extension.
            b.CallStateChange += d => { if (d.State == CallStates.Offering) bRings = true; };
            c.CallStateChange += d => { if (d.State == CallStates.Offering) cRings = true; };

            client.InitiateDial("102");
            Assert.True(WaitFor(() => bRings));
            b.answer();
            // The transfer begins only once 101's single call entry is Connected.
            Assert.True(WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));

            client.EnableDestination(DestinationStates.Transfer);
            TransferPanel panel = Get<TransferPanel>(client, "transferPanel");
            Assert.True(Get<Form>(client, "fDest").Visible, "the destination window shows the transfer panel");
            Get<ComboBox>(panel, "txtDest").Text = "103";
            Get<Button>(panel, "btnBlind").PerformClick();

            Assert.True(WaitFor(() => cRings), "103 rings with the transferred call");
            // After a blind transfer the call no longer belongs to 101, so its call table must
            // empty.
            Assert.True(WaitFor(() => client.CallEntries.Count == 0), "the transferred call leaves 101's table");
        }
    
        [Fact]
        public void ForwardFromTheForwardPanelDialsTheForwardCodeWithTheDestination()
        {
            StartServer("101,102,103");
            SelteLioDevice a = Dev("101");
            // The PBX's change-forwarding code, as its programming hands it to the server.
            FeatureCode change = new FeatureCode(FeatureCodes.CallForward, "Forward", true) { AccessCode = "77" };
            FeatureCode all = new FeatureCode(FeatureCodes.CallForwardAll, "Forward all", true) { AccessCode = "77" };
            // The static feature codes are kept so the finally block can put them back; otherwise
            // later tests would see the replaced codes.
            FeatureCode[] before = TorvoTix.CtiServer.CtiManager.TelephonySettings.AllFeatureCodes;
            TorvoTix.CtiServer.CtiManager.TelephonySettings.AllFeatureCodes = new[] { change, all };
            var client = NewClient(a);
            // The call's number may be filled in after its first state event, so the calls are kept and read later.
            var calls = new System.Collections.Generic.List<CallDescriptor>();
            a.CallStateChange += d => { lock (calls) calls.Add(d); };
            // The list is filled on the event's thread and read by WaitFor, so both sides lock it;
            // only the digits of CalledID are compared, so formatting in the number does not
            // matter.
            System.Func<bool> dialled = () => { lock (calls) return calls.Any(d => d.CalledID != null && new string(d.CalledID.Where(char.IsDigit).ToArray()).StartsWith("774102")); };

            client.EnableDestination(DestinationStates.Forward);
            ForwardPanel panel = Get<ForwardPanel>(client, "forwardPanel");
            Get<ComboBox>(panel, "cbForward").SelectedIndex = 0;
            Get<ComboBox>(panel, "cbDest").Text = "102";
            Get<Button>(panel, "btnOK").PerformClick();

            try
            {
                // The forwarding code, condition 4 (all calls), then the destination.
                Assert.True(WaitFor(dialled), "101 dials 77 4 102");
            }
            finally
            {
                TorvoTix.CtiServer.CtiManager.TelephonySettings.AllFeatureCodes = before;
            }
        }
    }
}
