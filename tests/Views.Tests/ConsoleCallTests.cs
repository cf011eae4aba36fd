using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CtiConsole;
using ElriNia;
using PresenceClient;
using TorvoTix.Directory;
using Moq;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The attendant console on the client engine and the PBX of the TAPI stand-in: the console
    /// sits on extension 101, 102 calls it, and the busy-lamp tab holds 102 and 103.
    /// </summary>
    public class ConsoleCallTests
    {
        private static T Field<T>(object o, string name)
        {
            return (T)typeof(Form1).GetField(name, Pbx.Any).GetValue(o);
        }

        [Fact]
        public void IncomingCallIsAnsweredHeldAndTransferredFromABusyLampTab()
        {
            SelteLioDevice console = Pbx.Dev("101"), caller = Pbx.Dev("102"), target = Pbx.Dev("103");
            Client client = Pbx.NewClient(console, LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            Pbx.Set(client, "m_oneTouch", true);
            DeviceDescriptorList devices = new DeviceDescriptorList();
            BlfGroup front = new BlfGroup { Name = "Front", UniqueID = "FRONT" };
            foreach (SelteLioDevice d in new[] { console, caller, target })
            {
                d.Descriptor.BlfEnabled = true;
                devices.Add(d.Descriptor);
                if (d != console)
                    front.DeviceNames.Add(d.Descriptor.Name);
            }
            Pbx.Set(client, "m_devList", devices);
            BlfGroupList groups = new BlfGroupList();
            groups.Add(front);
            Pbx.Set(client, "m_groups", groups);
            CallDescriptor offered = null;
            target.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            using (Form1 f = (Form1)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                // the trial timer runs from the start, so an expired trial is caught
                Assert.True(Field<Timer>(f, "tmrTrialPeriod").Enabled);
                Assert.False(Field<ToolStripButton>(f, "btnTransfer").Enabled);

                caller.dial("101");
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && Field<ToolStripButton>(f, "btnAns").Enabled), "the console rings");

                Field<ToolStripButton>(f, "btnAns").PerformClick();
                Assert.True(Pbx.WaitFor(() => client.ActiveCall != null && client.ActiveCall.State == CallStates.Connected), "answered");

                Assert.True(Pbx.WaitFor(() => Field<ToolStripButton>(f, "btnHold").Enabled));
                Field<ToolStripButton>(f, "btnHold").PerformClick();
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.OnHold), "held");

                // a double click on its call panel takes the held call back, then a click on 103's lamp transfers it there
                Assert.True(Pbx.WaitFor(() => !Field<Timer>(f, "tmrDelay").Enabled));
                object callPanel = typeof(Form1).GetMethod("FindCallPanel", Pbx.Any).Invoke(f, new object[] { client.CallEntries[0] });
                typeof(Form1).GetMethod("CallPanelDoubleClick", Pbx.Any).Invoke(f, new object[] { callPanel, EventArgs.Empty });
                Assert.True(Pbx.WaitFor(() => client.ActiveCall != null && client.ActiveCall.State == CallStates.Connected && Field<ToolStripButton>(f, "btnTransfer").Enabled), "retrieved");
                BLFPanel panel = (BLFPanel)Field<ArrayList>(f, "m_blfPanels")[0];
                Assert.Equal(2, panel.Lamps.Count);
                var lamp = ((DeviceDescriptor)panel.Lamps[0].Tag).Number == "103" ? panel.Lamps[0] : panel.Lamps[1];
                typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(lamp.lbl, new object[] { EventArgs.Empty });

                Assert.True(Pbx.WaitFor(() => offered != null), "103 rings");
                Assert.Equal("102", offered.CallerID);
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0), "the console is free again");
                target.drop();
            }
        }

        [Fact]
        public void SpeedDialPanelDialsTheContact()
        {
            SelteLioDevice console = Pbx.Dev("107"), other = Pbx.Dev("108");
            Client client = Pbx.NewClient(console, LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            ContactItem carol = new ContactItem(new FullName("Carol", "Jones"), "108");
            carol.UniqueID = "C108";
            ContactList extensions = new ContactList();
            extensions.Add(carol);
            Pbx.Set(client, "m_extensions", extensions);
            Pbx.Set(client, "m_speedList", new StringCollection { "C108" });
            BlfGroupList groups = new BlfGroupList();
            groups.Add(new BlfGroup { Name = "Speed", UniqueID = "SPEED" });
            Pbx.Set(client, "m_groups", groups);
            CallDescriptor offered = null;
            other.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            using (Form1 f = (Form1)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                SpeedPanel panel = (SpeedPanel)Field<ArrayList>(f, "m_blfPanels")[0];
                ElLabelEx key = panel.Controls.Find("panel1", false)[0].Controls.OfType<ElLabelEx>().Single();
                Assert.True(Pbx.WaitFor(() => Field<ToolStripButton>(f, "btnDial").Enabled), "idle: dialling allowed");

                typeof(Control).GetMethod("OnMouseDown", Pbx.Any).Invoke(key, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(key, new object[] { EventArgs.Empty });

                Assert.True(Pbx.WaitFor(() => offered != null), "108 rings");
                Assert.Equal("107", offered.CallerID);
                console.drop();
            }
        }

        [Fact]
        public void DialpadKeysReachThePhone()
        {
            // keys are pressed on the desk phone, which the TAPI stand-in lacks: a test double stands in
            Mock<SelteLioDevice> device = new Mock<SelteLioDevice>();
            Client client = Pbx.NewClient(device.Object, LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            using (Form1 f = (Form1)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                typeof(Form1).GetMethod("mnuDialpad_Click", Pbx.Any).Invoke(f, new object[] { null, EventArgs.Empty });
                using (Form pad = Application.OpenForms.OfType<CtiClientCommon.frmDialpad>().Single())
                {
                    foreach (string key in new[] { "5", "#" })
                        pad.Controls.OfType<Button>().Single(b => b.Text == key).PerformClick();
                }
                device.Verify(d => d.KeyPress(ButtonIds.Dialpad5), Times.Once());
                device.Verify(d => d.KeyPress(ButtonIds.Pound), Times.Once());
            }
        }
    }
}
