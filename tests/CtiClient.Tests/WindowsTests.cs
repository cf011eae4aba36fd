/*
 * Opens the client's windows through the client's own entry points and drives them against the
 * test server's extensions. StartServer and Dev come from C4Session, and WaitFor polls each
 * asynchronous outcome. ClientWithWindow gives each test a client on one device with a shown main
 * form and default settings, and DirectoryKeyFor102 adds a function window holding a single
 * company-directory key. Every test that places a call ends it with HandleDrop before its windows
 * close, so the extensions are idle again afterwards.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.CtiClient;
using TorvoTix.CtiServer;
using TorvoTix.Directory;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>The playback, function and video windows, each opened the way the client opens it.</summary>
    public class WindowsTests
    {
        /// <summary>
        /// The caller owns main and disposes it; the form is shown before it becomes MainForm, and
        /// new UserSettings gives the client default settings rather than any left from an earlier
        /// test.
        /// </summary>
        private static TorvoTix.CtiClient.CtiClient ClientWithWindow(SelteLioDevice dev, Form main)
        {
            var client = NewClient(dev);
            main.Show();
            client.MainForm = main;
            Set(client, "currentSettings", new UserSettings());
            return client;
        }

        [Fact]
        public void RingMembersWindowTakesSevenExternalMembersBesideAnInternalOne()
        {
            // Seven mobile members whose speed-dial numbers are "0901234567" followed by 1 to 7,
            // then one internal member "102": eight members in all, the same count as the string
            // array passed to Setup.
            UcRingMember[] members = Enumerable.Range(1, 7).Select(n => new UcRingMember { IsMobile = true, SpeedDial = new UcSpeedDial(n, "0901234567" + n) })
                .Concat(new[] { new UcRingMember("102") }).ToArray();
            using (frmRingMembers w = new frmRingMembers())
            {
                // Setup is reached by reflection with C4Session's Any flags; its first argument is
                // null.
                typeof(frmRingMembers).GetMethod("Setup", Any).Invoke(w, new object[] { null, new UcMultiRing { Members = members }, new string[8] });
                // The seventh external member, n = 7, lands in the seventh external box:
                // "0901234567" + "7" gives "09012345677".
                Assert.Equal("09012345677", Get<TextBox>(w, "txtExt7").Text);
                // The internal member goes to the first internal box, apart from the seven
                // external ones.
                Assert.Equal("102", Get<TextBox>(w, "txtInt1").Text);
            }
        }

        [Fact]
        public void PlaybackWindowPlaysTheRecordingThroughToItsEnd()
        {
            string work = StartServer("101,102");
            using (Form main = new Form())
            {
                var client = ClientWithWindow(Dev("101"), main);
                Set(client, "m_Playback", new WaveLib.WavePlayer(0)); // as LoadPreferences sets it up for the playback device
                // Half a second of 8 kHz 16-bit mono silence.
                string wave = Path.Combine(work, "call.wav");
                using (BinaryWriter w = new BinaryWriter(File.Create(wave)))
                {
                    // The RIFF size counts everything after this field: 4 bytes of "WAVE", 24 of
                    // the fmt chunk and 8 of the data header make 36, plus 8000 data bytes.
                    w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 8000);
                    w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
                    // PCM format 1, one channel, 8000 samples per second, a byte rate of 16000
                    // (8000 × 2 bytes), a block of 2 bytes and 16 bits; 8000 data bytes at 16000
                    // bytes per second is half a second.
                    w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                    w.Write(System.Text.Encoding.ASCII.GetBytes("data")); w.Write(8000); w.Write(new byte[8000]);
                }

                Assert.True(client.PlaybackShow(wave, "Call with 102"));
                Assert.True(client.PlaybackWindow.Visible);
                Assert.True(client.PlaybackInProgress && client.Playback.Started);
                // The player is expected to stop by itself once the data runs out, with no call
                // from the test.
                Assert.True(WaitFor(() => !client.Playback.Started), "the recording plays to its end");
                // Closing the window is what clears both the window reference and the in-progress
                // flag checked next.
                client.PlaybackWindow.Close();
                Assert.Null(client.PlaybackWindow);
                Assert.False(client.PlaybackInProgress);
            }
        }

        [Fact]
        public void FunctionWindowKeyDialsItsPersonalContact()
        {
            StartServer("101,102");
            SelteLioDevice b = Dev("102");
            bool bRings = false;
            // The handler is attached before anything dials, so an Offering state on 102 cannot be
            // missed.
            b.CallStateChange += d => { if (d.State == CallStates.Offering) bRings = true; };
            using (Form main = new Form())
            {
                var client = ClientWithWindow(Dev("101"), main);
                Set(client, "m_manager", new CtiManager());
                Set(client, "m_devList", client.GetDevices());
                DirectoryService dirs = new DirectoryService(); // the client's local directories, as InitProc and LoadPreferences fetch them
                Set(client, "m_companyDir", dirs.FetchDirectory("Internal"));
                Set(client, "m_contactDir", dirs.FetchDirectory("External"));
                // A directory name that is new on every run holds only Bob, so exactly one key can
                // match him.
                ContactDirectory personal = dirs.FetchDirectory("c4-" + System.Guid.NewGuid().ToString("N"));
                Set(client, "m_privateDir", personal);
                ContactItem bob = new ContactItem(new FullName("Bob", "Lane"), "102");
                personal.AddEntry(bob);
                client.CurSettings.CustomWindowSettings.Reset(); // as LoadPreferences starts a user's settings
                client.CurSettings.CustomWindowSettings.Paged = true;
                // A group 1 key of the localized "Personal" type points at Bob by his UniqueID,
                // not by his number.
                client.CurSettings.CustomWindowSettings.AddFunction(new CustomFunction
                {
                    Group = 1, TypeName = Constants.Strings.GetString("Personal"), ContactID = bob.UniqueID, KeyText = "Bob"
                });

                client.ToggleCustomWindow();
                frmFunctionWindow win = Get<frmFunctionWindow>(client, "m_CustomWindow");
                Assert.True(win.Visible);
                // Single fails unless exactly one link label in the window carries Bob's text.
                LinkLabel key = All(win).OfType<LinkLabel>().Single(l => l.Text.Contains("Bob"));
                // OnMouseClick is protected, so reflection raises the same left click at (5,5)
                // that the user's mouse would.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(key, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });

                Assert.True(WaitFor(() => bRings), "the key dials 102");
                // Dropping the call leaves 101 and 102 idle once the test ends.
                client.HandleDrop();
                win.Close();
            }
        }

        /// <summary>The client's function window with one company-directory key, for 102, as LoadPreferences and ToggleCustomWindow set it up.</summary>
        private static LinkLabel DirectoryKeyFor102(TorvoTix.CtiClient.CtiClient client)
        {
            Set(client, "m_manager", new CtiManager());
            Set(client, "m_devList", client.GetDevices());
            DirectoryService dirs = new DirectoryService();
            // A fresh company directory keeps any other entries out of the window, so only Bob's
            // key appears.
            ContactDirectory company = dirs.FetchDirectory("c4-" + System.Guid.NewGuid().ToString("N"));
            Set(client, "m_companyDir", company);
            Set(client, "m_contactDir", dirs.FetchDirectory("External"));
            Set(client, "m_privateDir", dirs.FetchDirectory("c4-" + System.Guid.NewGuid().ToString("N")));
            ContactItem bob = new ContactItem(new FullName("Bob", "Lane"), "102");
            company.AddEntry(bob);
            client.CurSettings.CustomWindowSettings.Reset();
            client.CurSettings.CustomWindowSettings.Paged = true;
            client.CurSettings.CustomWindowSettings.AddFunction(new CustomFunction
            {
                Group = 1, TypeName = Constants.Strings.GetString("Directory"), ContactID = bob.UniqueID, KeyText = "Bob"
            });
            client.ToggleCustomWindow();
            // The caller reaches the window through the label's FindForm and closes it there.
            return All(Get<frmFunctionWindow>(client, "m_CustomWindow")).OfType<LinkLabel>().Single(l => l.Text.Contains("Bob"));
        }

        [Fact]
        public void FunctionWindowKeyTransfersTheActiveCallToItsContact()
        {
            StartServer("101,102,103");
            SelteLioDevice b = Dev("102"), c = Dev("103");
            bool bRings = false, cRings = false;
            b.CallStateChange += d => { if (d.State == CallStates.Offering) bRings = true; };
            c.CallStateChange += d => { if (d.State == CallStates.Offering) cRings = true; };
            using (Form main = new Form())
            {
                var client = ClientWithWindow(Dev("101"), main);
                LinkLabel key = DirectoryKeyFor102(client);
                // An active call is needed first: with 101 connected to 103, the same kind of key
                // click transfers instead of dialling.
                client.InitiateDial("103");
                Assert.True(WaitFor(() => cRings));
                c.answer();
                // The click only comes after the client lists exactly one call and that call is
                // connected.
                Assert.True(WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));

                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(key, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });

                Assert.True(WaitFor(() => bRings), "the key transfers the call to 102");
                client.HandleDrop();
                key.FindForm().Close();
            }
        }

        [Fact]
        public void FunctionWindowKeyShowsItsExtensionRinging()
        {
            StartServer("101,102");
            SelteLioDevice b = Dev("102");
            using (Form main = new Form())
            {
                var client = ClientWithWindow(Dev("101"), main);
                // The listener is in place before 102's state events begin reaching DeviceChange.
                Set(client, "m_dirListener", new DirectoryListener());
                // The server's state events of 102, handed to the client as its event monitor hands them.
                b.StateChanged += (DeviceStateChangeEvent)System.Delegate.CreateDelegate(typeof(DeviceStateChangeEvent), client, "DeviceChange");
                LinkLabel key = DirectoryKeyFor102(client);
                System.Collections.ArrayList images = Get<System.Collections.ArrayList>(key.FindForm(), "blfImages"); // idle, busy, ringing, dnd, forward
                // 102 is idle at the start, so the key shows the first image.
                Assert.Same(images[0], key.Image);

                client.InitiateDial("102");

                // Ringing is index 2 in the list order noted above.
                Assert.True(WaitFor(() => key.Image == images[2]), "102's key shows the ringing image");
                client.HandleDrop();
                key.FindForm().Close();
            }
        }

        [Fact]
        public void VideoWindowOpensAndLeavesNoPanelWithoutAVideoEngine()
        {
            StartServer("101,102");
            using (Form main = new Form())
            {
                var client = ClientWithWindow(Dev("101"), main);
                client.ShowVideoWindow("102", false);
                frmVideo win = (frmVideo)client.VidWindow;
                Assert.True(win.Visible);
                // The TAPI device has no video engine: the invite starts no session and its panel is hidden again.
                Assert.Equal(0, win.SessionCount);
                Assert.False(Get<Control>(win, "rpVideo1").Visible);
                // The number just called is recorded first in the shared most-recently-used list.
                Assert.Equal("102", client.CurSettings.SharedMru[0]);
                win.ShutdownVideo();
            }
        }

        [Fact]
        public void PopupOnCallRaisesTheMainWindowAndTheCallIsAnswered()
        {
            StartServer("201,202");
            using (Form main = new Form())
            {
                var client = ClientWithWindow(Dev("201"), main);
                client.PopupOnCall = true; // the General page's "Popup on call"
                // The window is both minimized and hidden, so the wait below proves the call
                // restored both its visibility and its normal state.
                main.WindowState = FormWindowState.Minimized;
                main.Hide();
                // The incoming call comes from 202, not from the client, so only PopupOnCall can
                // raise the window.
                Dev("202").dial("201");
                Assert.True(WaitFor(() => main.Visible && main.WindowState == FormWindowState.Normal), "the ringing call raises the window");
                // HandleAnswer answers the offering call now listed by the client.
                client.HandleAnswer();
                Assert.True(WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected), "the call is answered");
                client.HandleDrop();
            }
        }
    }
}
