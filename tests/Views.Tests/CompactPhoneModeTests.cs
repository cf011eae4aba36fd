/*
 * Opens the compact phone through a real CtiClient, built with a mocked device, a Basic licence
 * and compact window mode. The client's company and private directories and its call log are
 * passed to Pbx.Set under the client's field names. The test then opens the view that SwitchView
 * returns and steps through its panels, lists and skin sizes by calling private handlers. List
 * counts are read only after pending window messages have run.
 */
using System;
using System.Windows.Forms;
using CompactPhone;
using ElriNia;
using Moq;
using TorvoTix.Directory;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The compact phone as the client opens it for the Compact view, with the directories and the
    /// call log that the client holds: its list and size modes switch.
    /// </summary>
    public class CompactPhoneModeTests
    {
        /// <summary>
        /// The sender is optional because the tab handlers are given the tool strip item that was
        /// clicked.
        /// </summary>
        private static void Click(frmCPhoneBot f, string handler, object sender = null)
        {
            typeof(frmCPhoneBot).GetMethod(handler, Pbx.Any).Invoke(f, new object[] { sender, EventArgs.Empty });
        }

        private static ContactDirectoryImpl Directory(params string[] numbers)
        {
            // Each number becomes one entry, with that number as both the last name and the
            // number.
            ContactDirectoryImpl dir = new ContactDirectoryImpl(null);
            foreach (string n in numbers)
                dir.Entries.Add(new ContactItem(new FullName("Name", n), n));
            return dir;
        }

        [Fact]
        public void ListAndSizeModesSwitch()
        {
            Client client = Pbx.NewClient(new Mock<SelteLioDevice>().Object, LicenseMode.Basic, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Compact });
            Pbx.Set(client, "m_companyDir", Directory("201", "202"));
            Pbx.Set(client, "m_privateDir", Directory("301"));
            CallLog log = new CallLog(null, null);
            // The test expects all three entries in the full log, but only one each in the missed
            // and outbound views.
            log.addEntry(new LogEntry { Number = "201", Outbound = true, Duration = 30 });
            log.addEntry(new LogEntry { Number = "202", Outbound = false, Duration = 0 });
            log.addEntry(new LogEntry { Number = "203", Outbound = false, Duration = 12 });
            Pbx.Set(client, "m_callLog", log);

            using (frmCPhoneBot f = (frmCPhoneBot)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                ListBox list = Pbx.Find<ListBox>(f, "lbTop");
                // Runs pending window messages before counting, so the list shows the last switch.
                Func<int> shown = () => { Application.DoEvents(); return list.Items.Count; };

                // closed, open at the dial pad, the feature buttons, closed again
                System.Drawing.Size closed = f.ClientSize;
                Assert.True(Pbx.Find<Panel>(f, "pnlClosed").Visible);
                Click(f, "mnuOpen_Click");
                Assert.True(Pbx.Find<Panel>(f, "pnlDial").Visible);
                Assert.True(f.ClientSize.Height > closed.Height);
                Click(f, "btnMenu_Click");
                Assert.True(Pbx.Find<Panel>(f, "pnlMenu").Visible && !Pbx.Find<Panel>(f, "pnlDial").Visible);
                Click(f, "mnuClose_Click");
                Assert.Equal(closed, f.ClientSize);

                // the call log, all and missed and outbound; the directories; the calls again
                Click(f, "mnuOpen_Click");
                Click(f, "btnCallLog_Click");
                Assert.Equal(3, shown());
                Click(f, "tbLog_Click", Pbx.Find<ToolStrip>(f, "tsTop").Items["tbMissed"]);
                Assert.Equal(1, shown());
                Click(f, "tbLog_Click", Pbx.Find<ToolStrip>(f, "tsTop").Items["tbOutbound"]);
                Assert.Equal(1, shown());
                Click(f, "btnDir_Click");
                // The company directory shows its two entries and the personal tab its one entry.
                // Pressing btnDir_Click again returns to the calls, and since no call is up the
                // list is empty.
                Assert.Equal(2, shown());
                Click(f, "tbDir_Click", Pbx.Find<ToolStrip>(f, "tsTop").Items["tbPersonal"]);
                Assert.Equal(1, shown());
                Click(f, "btnDir_Click");
                Assert.Equal(0, shown());

                // the video skins: four panes, then two
                Panel back = Pbx.Find<Panel>(f, "pnlBack");
                Click(f, "mnuLarge_Click");
                // The large skin's width is saved, so the small skin can be checked to be
                // narrower.
                int large = back.Width;
                Click(f, "mnuSmall_Click");
                Assert.True(back.Width < large);
            }
        }
    }
}
