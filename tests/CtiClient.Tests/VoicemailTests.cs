using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using Xunit;
using static CtiClient.Tests.C4Session;
using Client = TorvoTix.CtiClient.CtiClient;
using Server = VoicemailServer.VoicemailServer;

namespace CtiClient.Tests
{
    /// <summary>
    /// The client's voicemail as it joins it with BELNETIA voicemail: the CTI server's BelnetiaDevice
    /// with the client as its player, under the VoicemailHandler and its window, against the
    /// voicemail server stand-in.
    /// </summary>
    public class VoicemailTests
    {
        [Fact]
        public void WrongPasswordIsToldPlayedMessageShowsReadAndTheGreetingIsTheMailboxs()
        {
            if (Environment.GetEnvironmentVariable("ALSA_CONFIG_PATH") == null)
                Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
            string folder = Path.Combine(Path.GetTempPath(), "c5vm-" + Guid.NewGuid().ToString("N"));
            string box = Path.Combine(folder, "100");
            System.IO.Directory.CreateDirectory(Path.Combine(box, "messages"));
            File.WriteAllLines(Path.Combine(box, "mailbox.txt"), new[] { "password=1234", "name=Ann Lee", "phone=2100", "greeting=2" });
            string seven = Path.Combine(box, "messages", "7.txt");
            File.WriteAllLines(seven, new[] { "from=Bob Ray", "phone=5551234", "subject=Call back", "time=2026-03-04 05:06:07", "attributes=1" });
            File.WriteAllBytes(Path.Combine(box, "messages", "7.vox"), new byte[4000]);
            Server server = Server.Start(folder, 0);
            Form main = new Form();
            try
            {
                Client client = new Client(null);
                UserSettings settings = new UserSettings();
                settings.BelnetiaVmSettings.BelnetiaAddress = "127.0.0.1";
                settings.BelnetiaVmSettings.BelnetiaPort = server.Port.ToString();
                settings.BelnetiaVmSettings.BelnetiaID = "100";
                Set(client, "currentSettings", settings);
                main.Show();
                Set(client, "mainForm", main);
                Call(client, "CreateWavePlayer", 0);
                VoicemailHandler handler = new VoicemailHandler(new TorvoTix.CtiServer.BelnetiaDevice(client), 60, client);
                handler.Enabled = true;

                // A wrong password is refused, and the open window tells the reason the handler hands on.
                handler.ShowForm();
                Func<string> told = CatchMessageBox();
                handler.Startup("100", "9999");
                Assert.True(WaitFor(() => told() != null));
                Assert.Equal(Constants.Strings.GetString("VM_InvalidCredentials"), told());
                handler.CloseForm();

                // The right password as the preferences apply it.
                handler.Password = "1234";
                handler.Enabled = true;
                // The count comes first and the message list after it, from the device's own thread; the window is
                // opened once both are in, as the user opens it after the alert (opened between the two, it was
                // left without the message in about 1 of 25 runs).
                Assert.True(WaitFor(() => handler.NewMessagesCount == 1 && Get<VmMessageInfo[]>(handler, "_messages")?.Length == 1));

                // The greeting choice is the device's list, "Do Not Change" first, on the mailbox's greeting (server 2 = entry 3).
                handler.ShowForm();
                frmMessages form = (frmMessages)handler.MsgForm;
                ComboBox greeting = (ComboBox)form.Controls.Find("cbGreeting", true)[0];
                Assert.Equal(handler.VMDevice.VmGreetingNames, greeting.Items.Cast<string>());
                Assert.Equal(3, greeting.SelectedIndex);

                // Played out in the client's player window (left open): the device marks the message opened, and the window shows it no longer new.
                ListView list = (ListView)form.Controls.Find("lvMessages", true)[0];
                Assert.True(WaitFor(() => list.Items.Count == 1));
                list.Items[0].Selected = true;
                ((Button)form.Controls.Find("btnPlay", true)[0]).PerformClick();
                Assert.True(WaitFor(() => File.ReadAllLines(seven).Contains("attributes=128")));
                Assert.NotNull(client.PlaybackWindow);
                Label counts = (Label)form.Controls.Find("lblCounts", true)[0];
                Assert.True(WaitFor(() => list.Items.Count == 1 && list.Items[0].Text == "Open" && counts.Text.StartsWith("New: 0")), counts.Text);

                greeting.SelectedIndex = 1;
                ((Button)form.Controls.Find("btnGreeting", true)[0]).PerformClick();
                Assert.True(WaitFor(() => File.ReadAllLines(Path.Combine(box, "mailbox.txt")).Contains("greeting=0")));
                handler.Shutdown();
                client.PlaybackWindow.Close();
                form.Close();
            }
            finally
            {
                main.Dispose();
                server.Stop();
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
