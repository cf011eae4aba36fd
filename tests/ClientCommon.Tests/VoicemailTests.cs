using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using Moq;
using Xunit;
using Server = VoicemailServer.VoicemailServer;

namespace ClientCommon.Tests
{
    /// <summary>
    /// VoicemailHandler over the client's BelnetiaDevice against the voicemail server stand-in,
    /// with its window frmMessages.
    /// </summary>
    public sealed class VoicemailTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives every test instance its own mailbox tree, so tests never see
        /// each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "c1vm-" + Guid.NewGuid().ToString("N"));
        private readonly Server _server;

        public VoicemailTests()
        {
            // Playback goes through the sound system; an existing ALSA_CONFIG_PATH is left alone,
            // otherwise it points at the asound.conf beside the test binaries.
            if (Environment.GetEnvironmentVariable("ALSA_CONFIG_PATH") == null)
                Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
            // Mailbox 100 with password 1234 is the account both tests sign in to; the device is
            // expected to report the greeting names Day and Night in file order.
            string box = Path.Combine(_folder, "100");
            Directory.CreateDirectory(Path.Combine(box, "messages"));
            File.WriteAllLines(Path.Combine(box, "mailbox.txt"), new[] { "password=1234", "name=Ann Lee", "phone=2100" });
            File.WriteAllLines(Path.Combine(box, "greetings.txt"), new[] { "Day|100\\day.vox|1", "Night|100\\night.vox|0" });
            // Message 7 from Bob Ray and message 8 from Cy Doe; the list later shows them in this
            // order.
            Message(box, 7, "Bob Ray", "5551234", "1");
            Message(box, 8, "Cy Doe", "5559876", "9");
            // Port 0 is passed, and Device takes the port to use from _server.Port rather than
            // from a fixed number.
            _server = Server.Start(_folder, 0);
        }

        /// <summary>
        /// Writes n.txt with the header lines and an 800-byte zero-filled n.vox; the attributes
        /// value is stored as given and later checked as raw text.
        /// </summary>
        private static void Message(string box, int n, string from, string phone, string attributes)
        {
            File.WriteAllLines(Path.Combine(box, "messages", n + ".txt"),
                new[] { "from=" + from, "phone=" + phone, "subject=Call back", "time=2026-03-04 05:06:07", "attributes=" + attributes });
            File.WriteAllBytes(Path.Combine(box, "messages", n + ".vox"), new byte[800]);
        }

        public void Dispose()
        {
            // The server is stopped before the recursive delete of the whole mailbox tree.
            _server.Stop();
            Directory.Delete(_folder, true);
        }

        private BelnetiaDevice Device(string box)
        {
            var device = new BelnetiaDevice();
            device.Settings.BelnetiaAddress = "127.0.0.1";
            device.Settings.BelnetiaPort = _server.Port.ToString();
            device.Settings.BelnetiaID = box;
            return device;
        }

        [Fact]
        public void HandlerSignsInListsPlaysDeletesAndChangesGreeting()
        {
            var client = new Mock<ICtiClient>();
            client.Setup(c => c.BelnetiaVM).Returns(true);
            BelnetiaDevice device = Device("100");
            // The mocked client reports BelnetiaVM as true; ShowAlert calls on it are read back
            // later from its recorded invocations.
            var handler = new VoicemailHandler(device, 60, client.Object);
            handler.Enabled = true;
            handler.Startup("100", "1234");

            // Both stored messages count as new, so the count must reach 2 once Startup has signed
            // in.
            Assert.True(OnDialog.WaitFor(() => handler.NewMessagesCount == 2));
            // the alert follows the count on the handler's thread
            Assert.True(OnDialog.WaitFor(() => client.Invocations.Any(i => i.Method.Name == "ShowAlert" && Equals(i.Arguments[0], global::Constants.NotifyType.VOICEMAIL))));
            Assert.True(((IVoiceMail)device).VmIsSignedIn);
            Assert.Equal(new[] { "Day", "Night" }, ((IVoiceMail)device).VmGreetingNames);

            handler.ShowForm();
            var form = (frmMessages)handler.MsgForm;
            Assert.True(OnDialog.WaitFor(() => form.Messages.Length == 2));
            // Find searches nested controls too and the first match is taken; a renamed control
            // makes the [0] index throw.
            var list = (ListView)form.Controls.Find("lvMessages", true)[0];
            Assert.True(OnDialog.WaitFor(() => list.Items.Count == 2));
            Assert.Equal("Bob Ray", list.Items[0].SubItems[1].Text);
            Assert.Equal("New", list.Items[0].Text);
            Assert.Equal("5559876", list.Items[1].SubItems[2].Text);
            var counts = (Label)form.Controls.Find("lblCounts", true)[0];
            Assert.True(OnDialog.WaitFor(() => counts.Text.StartsWith("New: 2   Urgent: ")), counts.Text);

            // play message 7: when playback ends the device marks it read on the server
            bool played = false;
            handler.MsgPlayed += () => played = true;
            list.Items[0].Selected = true;
            ((Button)form.Controls.Find("btnPlay", true)[0]).PerformClick();
            string seven = Path.Combine(_folder, "100", "messages", "7.txt");
            // Waits up to 15 s because playback must end first, re-reading 7.txt on each round
            // until the server has rewritten its attributes line to 130.
            Assert.True(OnDialog.WaitFor(() => File.ReadAllLines(seven).Contains("attributes=130"), 15000));
            Assert.True(played);

            // delete message 8
            handler.PendingToDelete = 8;
            // The disappearance of 8.txt on the server side is the sign that the handler acted on
            // PendingToDelete.
            Assert.True(OnDialog.WaitFor(() => !File.Exists(Path.Combine(_folder, "100", "messages", "8.txt"))));

            // choose the second greeting
            var greeting = (ComboBox)form.Controls.Find("cbGreeting", true)[0];
            // Combo index 2 must end up as greeting 1 on the device, the second line of
            // greetings.txt.
            greeting.SelectedIndex = 2;
            ((Button)form.Controls.Find("btnGreeting", true)[0]).PerformClick();
            Assert.True(OnDialog.WaitFor(() => ((IVoiceMail)device).VmGetActiveGreeting() == 1));

            handler.Shutdown();
            // Asserted without waiting, so Shutdown must have signed out by the time it returns.
            Assert.False(((IVoiceMail)device).VmIsSignedIn);

            // started again on a new device, as the console does when the voicemail settings change
            handler.VMDevice = device = Device("100");
            // Signing in on the replacement device happens after Startup returns, hence the wait.
            handler.Startup("100", "1234");
            Assert.True(OnDialog.WaitFor(() => ((IVoiceMail)device).VmIsSignedIn));
            handler.Shutdown();
        }

        [Fact]
        public void WrongPasswordIsNotSignedIn()
        {
            BelnetiaDevice device = Device("100");
            // A wrong password must fail and leave the device signed out, while the right one then
            // succeeds.
            Assert.False(((IVoiceMail)device).VmOpen("100", "9999"));
            Assert.False(((IVoiceMail)device).VmIsSignedIn);
            Assert.True(((IVoiceMail)device).VmOpen("100", "1234"));
            // Only two greetings are on file, so greeting 3 is refused even while signed in.
            Assert.False(((IVoiceMail)device).VmSetActiveGreeting(3));
            ((IVoiceMail)device).VmClose();
        }
    }
}
