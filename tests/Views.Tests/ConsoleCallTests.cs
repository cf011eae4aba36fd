/*
 * Drives the attendant console window end to end against the PBX that Pbx sets up. Each test
 * builds a client on a device, seeds its private lists and settings through Pbx.Set, and opens the
 * console with SwitchView. It then clicks buttons, lamps and panels, waiting on the client's call
 * entries and call states after each step. Field reads private frmConsole members so the
 * assertions can see button and timer state. Parking wraps the park tests: it joins a loopback UDP
 * event sender and receiver to the client through a CtiEventMonitor, answers an incoming call,
 * runs the test body, then hangs up every device and restores the server's static event sender.
 */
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
        /// <summary>
        /// Reads a private member of frmConsole by name with the Pbx.Any flags. A misspelt name
        /// gives a null FieldInfo and so a NullReferenceException, and a wrong T gives an
        /// InvalidCastException; either fails the test at once.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)typeof(frmConsole).GetField(name, Pbx.Any).GetValue(o);
        }

        [Fact]
        public void IncomingCallIsAnsweredHeldAndTransferredFromABusyLampTab()
        {
            SelteLioDevice console = Pbx.Dev("101"), caller = Pbx.Dev("102"), target = Pbx.Dev("103");
            Client client = Pbx.NewClient(console, LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            // The client's private state is set before SwitchView, so the console finds it when it
            // builds its panels.
            Pbx.Set(client, "m_oneTouch", true);
            DeviceDescriptorList devices = new DeviceDescriptorList();
            BlfGroup front = new BlfGroup { Name = "Front", UniqueID = "FRONT" };
            // All three devices get lamps in the device list, but only 102 and 103 join the Front
            // tab, so its panel holds exactly the two lamps asserted after retrieval.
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
            // Captures the call that reaches 103 so the transfer can be checked by its caller ID;
            // every state but Offering is ignored.
            target.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            // Disposing the form at the end of the block closes the console even when an assertion
            // throws.
            using (frmConsole f = (frmConsole)client.SwitchView())
            {
                f.Show();
                // Processes pending window messages so the form's load and first layout have run
                // before anything is read.
                Application.DoEvents();
                // the trial timer runs from the start, so an expired trial is caught
                Assert.True(Field<Timer>(f, "tmrTrialPeriod").Enabled);
                // With no call, transfer starts disabled; it is expected to become enabled only
                // once a connected call is retrieved later.
                Assert.False(Field<ToolStripButton>(f, "btnTransfer").Enabled);

                caller.dial("101");
                // One call entry and an enabled answer button together show that the ring reached
                // both the client and the window.
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && Field<ToolStripButton>(f, "btnAns").Enabled), "the console rings");

                Field<ToolStripButton>(f, "btnAns").PerformClick();
                Assert.True(Pbx.WaitFor(() => client.ActiveCall != null && client.ActiveCall.State == CallStates.Connected), "answered");

                // Hold becomes clickable only after the connected state has reached the window, so
                // the click waits for it.
                Assert.True(Pbx.WaitFor(() => Field<ToolStripButton>(f, "btnHold").Enabled));
                Field<ToolStripButton>(f, "btnHold").PerformClick();
                // The entry count stays one, because holding keeps the same entry with its first
                // call now OnHold.
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.OnHold), "held");

                // a double click on its call panel takes the held call back, then a click on 103's lamp transfers it there
                Assert.True(Pbx.WaitFor(() => !Field<Timer>(f, "tmrDelay").Enabled));
                // FindCallPanel and CallPanelDoubleClick are private, so the held entry's panel is
                // looked up and passed as the sender of the double-click handler through
                // reflection.
                object callPanel = typeof(frmConsole).GetMethod("FindCallPanel", Pbx.Any).Invoke(f, new object[] { client.CallEntries[0] });
                typeof(frmConsole).GetMethod("CallPanelDoubleClick", Pbx.Any).Invoke(f, new object[] { callPanel, EventArgs.Empty });
                // Retrieval must both reconnect the call and enable transfer before the lamp is
                // clicked.
                Assert.True(Pbx.WaitFor(() => client.ActiveCall != null && client.ActiveCall.State == CallStates.Connected && Field<ToolStripButton>(f, "btnTransfer").Enabled), "retrieved");
                BLFPanel panel = (BLFPanel)Field<ArrayList>(f, "m_blfPanels")[0];
                Assert.Equal(2, panel.Lamps.Count);
                // This test does not fix the lamps' order, so the lamp for 103 is chosen by the
                // number in its Tag descriptor.
                var lamp = ((DeviceDescriptor)panel.Lamps[0].Tag).Number == "103" ? panel.Lamps[0] : panel.Lamps[1];
                // OnClick is protected on Control, so the lamp's label is clicked through
                // reflection, which raises its Click event as a user's click would.
                typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(lamp.lbl, new object[] { EventArgs.Empty });

                Assert.True(Pbx.WaitFor(() => offered != null), "103 rings");
                // 103 sees 102 as the caller rather than the console on 101, which shows the call
                // was transferred and not newly placed.
                Assert.Equal("102", offered.CallerID);
                // The transfer leaves no entry on the console.
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0), "the console is free again");
                // Both remaining parties hang up so no call outlives the test.
                target.drop();
                caller.drop();
            }
        }

        /// <summary>
        /// The console on 101 with 102 calling it, its busy-lamp tab holding 102 and 104; the busy
        /// lamps and the orbits' states come through the server's UDP event monitor, as the
        /// service's InitService and the client's CompleteStartup join it. The call is answered.
        /// </summary>
        private static void Parking(Client client, Action<frmConsole, Func<string, bool>, System.Collections.Generic.List<ParkChangeArgs>> body)
        {
            // 104 is the extension that takes a parked call out; like 102, it gets a lamp on the
            // Front tab.
            SelteLioDevice console = Pbx.Dev("101"), caller = Pbx.Dev("102"), picker = Pbx.Dev("104");
            Pbx.Set(client, "m_oneTouch", true);
            BlfGroup front = new BlfGroup { Name = "Front", UniqueID = "FRONT" };
            DeviceDescriptorList devices = new DeviceDescriptorList();
            foreach (SelteLioDevice d in new[] { console, caller, picker })
            {
                d.Descriptor.BlfEnabled = true;
                devices.Add(d.Descriptor);
                if (d != console)
                    front.DeviceNames.Add(d.Descriptor.Name);
            }
            // the client's own copy of the server's list, as remoting hands it over
            var copier = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (var mem = new System.IO.MemoryStream())
            {
                // Serializing and reading the list back gives the client descriptor objects
                // separate from the devices' own. Later lamp states can then reach it only through
                // the monitor's events, not through shared objects.
                copier.Serialize(mem, devices);
                mem.Position = 0;
                Pbx.Set(client, "m_devList", copier.Deserialize(mem));
            }
            BlfGroupList groups = new BlfGroupList();
            groups.Add(front);
            Pbx.Set(client, "m_groups", groups);

            // Binding to port 0 on loopback lets the system pick a free port. The socket is closed
            // straight away, and the port number is reused by the sender and receiver below.
            int port;
            using (var u = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0)))
                port = ((System.Net.IPEndPoint)u.Client.LocalEndPoint).Port;
            // The server's static event sender is kept in before and put back in the finally
            // block, so other tests keep theirs.
            TorvoTix.UdpEvent.UdpEventSender sender = new TorvoTix.UdpEvent.UdpEventSender(port), before = TorvoTix.CtiServer.CtiManager.EventSender;
            TorvoTix.UdpEvent.UdpEventReceiver receiver = new TorvoTix.UdpEvent.UdpEventReceiver("127.0.0.1", port, 0);
            // Both ends must initialize before the monitor is built on the receiver.
            Assert.True(sender.Initialize() && receiver.Initialize());
            TorvoTix.CtiServer.CtiManager.EventSender = sender;
            // The monitor joins server events to the client here: device changes and orbit states
            // arrive on the receiver and are passed to the client's handlers.
            CtiEventMonitor monitor = new CtiEventMonitor(new TorvoTix.CtiServer.CtiManager(), receiver);
            var orbit = new System.Collections.Generic.List<ParkChangeArgs>();
            try
            {
                // The client's DeviceChange and ParkOrbitChanged methods are bound by name. A name
                // or signature that does not match the delegate type throws ArgumentException
                // here.
                monitor.DeviceChange += (DeviceStateChangeEvent)Delegate.CreateDelegate(typeof(DeviceStateChangeEvent), client, "DeviceChange");
                monitor.OnParkOrbitState += (ParkStateEvent)Delegate.CreateDelegate(typeof(ParkStateEvent), client, "ParkOrbitChanged");
                // Each orbit change is recorded in arrival order. The lock guards the list against
                // adds from whatever thread raises the event while the test reads it.
                client.OrbitChanged += p => { lock (orbit) orbit.Add(p); };
                // All devices are monitored so the lamps can follow them, and then the console's
                // own device by its ID.
                Assert.True(monitor.MonitorAllDevices());
                Assert.True(monitor.MonitorDevice(console.Descriptor.ID, false));
                using (frmConsole f = (frmConsole)client.SwitchView())
                {
                    f.Show();
                    Application.DoEvents();
                    BLFPanel panel = (BLFPanel)Field<ArrayList>(f, "m_blfPanels")[0];
                    // A lamp counts as busy when its solid colour is red. Single throws unless
                    // exactly one lamp on the tab has that number.
                    Func<string, bool> busy = n => panel.Lamps.Single(l => ((DeviceDescriptor)l.Tag).Number == n).SolidBackColor == System.Drawing.Color.Red;

                    caller.dial("101");
                    Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && Field<ToolStripButton>(f, "btnAns").Enabled), "the console rings");
                    Field<ToolStripButton>(f, "btnAns").PerformClick();
                    // 102's lamp turning red shows that device events travel through the UDP
                    // monitor to the window before the test body runs.
                    Assert.True(Pbx.WaitFor(() => client.ActiveCall != null && client.ActiveCall.State == CallStates.Connected && busy("102")), "answered; 102's lamp is busy");
                    try
                    {
                        // The body gets the window, the busy check and the shared list of orbit
                        // changes.
                        body(f, busy, orbit);
                    }
                    finally
                    {
                        // Every device hangs up even when the body fails, so no call or parked
                        // orbit is left for the next test.
                        foreach (SelteLioDevice d in new[] { caller, console, picker })
                            d.drop();
                    }
                }
            }
            finally
            {
                // Teardown runs in reverse: first the monitor, then the receiver and sender, and
                // last the restored static sender.
                monitor.Release();
                receiver.Shutdown();
                sender.Shutdown();
                TorvoTix.CtiServer.CtiManager.EventSender = before;
            }
        }

        /// <summary>The console parks its call in orbit 01 from its Call menu, and 104 takes it out at its phone.</summary>
        [Fact]
        public void ConsoleParksACallThatAnotherExtensionTakesOutWhileTheLampsFollow()
        {
            Client client = Pbx.NewClient(Pbx.Dev("101"), LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            // Parking has already answered 102's call when this body runs.
            Parking(client, (f, busy, orbit) =>
            {
                Field<ToolStripMenuItem>(f, "mnuPark").PerformClick(); // Call menu, Park: the orbit is asked for
                // The park prompt belongs to the client, not the console. Its private parkPanel is
                // fetched and its nudLoc set to orbit 1 before Initiate is called.
                object park = typeof(Client).GetField("parkPanel", Pbx.Any).GetValue(client);
                ((NumericUpDown)park.GetType().GetField("nudLoc", Pbx.Any).GetValue(park)).Value = 1;
                park.GetType().GetMethod("Initiate").Invoke(park, null);
                // Parking must both free the console and produce at least one orbit event.
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0 && orbit.Count > 0), "the console is free and orbit 1 is used");
                // The first orbit event names orbit 1 as used, 101 as the parker and 102 as
                // parked. Comparing them as one array reports all four values on a failure.
                Assert.Equal(new object[] { 1, ParkOrbitState.Used, "101", "102" }, new object[] { orbit[0].Orbit, orbit[0].State, orbit[0].Parker, orbit[0].Parked });

                // 104 takes the call out at its own phone, outside the console.
                Pbx.Dev("104").unpark("1");
                // 104's lamp goes busy with the call, and a second orbit event arrives.
                Assert.True(Pbx.WaitFor(() => busy("104") && orbit.Count > 1), "104 has the call and orbit 1 is free");
                // The second event frees the orbit and names 104 as the extension that took the
                // call.
                Assert.Equal(new object[] { ParkOrbitState.Disconnected, "104" }, new object[] { orbit[1].State, orbit[1].Unparker });
                Pbx.Dev("102").drop();
                // After 102 hangs up, its lamp must leave red.
                Assert.True(Pbx.WaitFor(() => !busy("102")), "102 hung up");
            });
        }

        /// <summary>
        /// With enhanced park (the Config.ini switch beside the program and the TapiPark licence)
        /// the console shows its monitored orbit 01: a click on it parks the connected call there,
        /// and a second click takes the call back to the console.
        /// </summary>
        [Fact]
        public void ConsoleParksInItsOrbitStripAndTakesTheCallBack()
        {
            // The switch file goes beside the program. The test refuses to run over an existing
            // file and deletes its own in the finally block.
            string ini = System.IO.Path.Combine(Application.StartupPath, "Config.ini");
            Assert.False(System.IO.File.Exists(ini));
            System.IO.File.WriteAllText(ini, "[Features]\nEnhancedPark=True\n");
            try
            {
                // Both licence flags are combined into one mask.
                Client client = Pbx.NewClient(Pbx.Dev("101"), LicenseMode.Superior | LicenseMode.TapiPark, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
                CtiClientCommon.UserSettings settings = new CtiClientCommon.UserSettings();
                // Orbit 1 is monitored, and the orbit strip is set to show.
                settings.EnhancedParkSettings.DisplayParkMonitoring = true;
                settings.EnhancedParkSettings.MonitoredOrbits.Add(1);
                // Settings and licence mask are placed on the client before Parking opens the
                // view.
                Pbx.Set(client, "currentSettings", settings);
                Pbx.Set(client, "m_licMask", Pbx.Dev("101").SupportedFeatures); // an attendant's, as OpenDevice sets it
                Parking(client, (f, busy, orbit) =>
                {
                    // monitoredOrbits is a SortedList keyed by orbit number, so [1] looks up orbit
                    // 1 by key, not the second entry.
                    Button orbit1 = ((CtiClientCommon.OrbitData)Field<SortedList>(f, "monitoredOrbits")[1]).Button;
                    Assert.True(Field<Panel>(f, "pnlOrbits").Visible && Pbx.WaitFor(() => Field<ToolStripButton>(f, "btnPark").Enabled), "the strip shows; a connected call can be parked");
                    orbit1.PerformClick();
                    // A non-null Tag on the orbit button marks it as holding the parked call.
                    Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0 && orbit1.Tag != null), "the console is free and its orbit 1 shows the parked call");
                    // The orbit event matches a park from the menu: orbit 1 used, parked by 101,
                    // holding 102.
                    Assert.Equal(new object[] { 1, ParkOrbitState.Used, "101", "102" }, new object[] { orbit[0].Orbit, orbit[0].State, orbit[0].Parker, orbit[0].Parked });

                    // The second click is made only once the idle console can unpark, shown both
                    // by btnUnpark and by the Unpark bit in CurrentMask.
                    Assert.True(Pbx.WaitFor(() => Field<ToolStripButton>(f, "btnUnpark").Enabled && (client.CurrentMask & TelephonyFeatures.Unpark) != 0), "an idle console can take a call out");
                    orbit1.PerformClick();
                    // The same button now takes the call back: the console is connected again and
                    // the Tag is cleared.
                    Assert.True(Pbx.WaitFor(() => client.ActiveCall != null && client.ActiveCall.State == CallStates.Connected && orbit1.Tag == null), "the console has the call again and orbit 1 is free");
                    // This time the console itself is named as the unparker.
                    Assert.Equal(new object[] { ParkOrbitState.Disconnected, "101" }, new object[] { orbit[1].State, orbit[1].Unparker });
                    // 102 is still on the call, now with the console.
                    Assert.True(busy("102"));
                });
            }
            finally
            {
                System.IO.File.Delete(ini);
            }
        }

        [Fact]
        public void SpeedDialPanelDialsTheContact()
        {
            SelteLioDevice console = Pbx.Dev("107"), other = Pbx.Dev("108");
            Client client = Pbx.NewClient(console, LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            // The contact is linked to the speed list by its UniqueID C108, not by its number.
            ContactItem carol = new ContactItem(new FullName("Carol", "Jones"), "108");
            carol.UniqueID = "C108";
            ContactList extensions = new ContactList();
            extensions.Add(carol);
            Pbx.Set(client, "m_extensions", extensions);
            Pbx.Set(client, "m_speedList", new StringCollection { "C108" });
            BlfGroupList groups = new BlfGroupList();
            // The only group is named Speed, and the test expects the console's first panel to be
            // a SpeedPanel, casting it so.
            groups.Add(new BlfGroup { Name = "Speed", UniqueID = "SPEED" });
            Pbx.Set(client, "m_groups", groups);
            CallDescriptor offered = null;
            other.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            using (frmConsole f = (frmConsole)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                SpeedPanel panel = (SpeedPanel)Field<ArrayList>(f, "m_blfPanels")[0];
                // panel1 is searched without recursion, and it must hold exactly one ElLabelEx
                // key.
                ElLabelEx key = panel.Controls.Find("panel1", false)[0].Controls.OfType<ElLabelEx>().Single();
                // Dialling is allowed only while idle, so the key is pressed once btnDial is
                // enabled.
                Assert.True(Pbx.WaitFor(() => Field<ToolStripButton>(f, "btnDial").Enabled), "idle: dialling allowed");

                // Mouse down and then click, both through reflection because they are protected,
                // as a real left click at (2, 2) delivers them.
                typeof(Control).GetMethod("OnMouseDown", Pbx.Any).Invoke(key, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(key, new object[] { EventArgs.Empty });

                Assert.True(Pbx.WaitFor(() => offered != null), "108 rings");
                // The call reaches 108 with the console's extension as caller.
                Assert.Equal("107", offered.CallerID);
                console.drop();
            }
        }

        // In the custom-layout sort mode a saved layout of another panel leaves this one's keys in
        // their own order.
        [Fact]
        public void SpeedDialsStayWhenOnlyAnotherPanelHasASavedLayout()
        {
            Client client = Pbx.NewClient(Pbx.Dev("109"), LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            ContactItem dave = new ContactItem(new FullName("Dave", "Smith"), "110") { UniqueID = "D110" };
            ContactList extensions = new ContactList();
            extensions.Add(dave);
            Pbx.Set(client, "m_extensions", extensions);
            Pbx.Set(client, "m_speedList", new StringCollection { "D110" });
            BlfGroupList groups = new BlfGroupList();
            groups.Add(new BlfGroup { Name = "Speed", UniqueID = "SPEED" });
            Pbx.Set(client, "m_groups", groups);
            CtiClientCommon.UserSettings settings = new CtiClientCommon.UserSettings();
            // The saved layout belongs to the group Other, even though it lists D110; the Speed
            // group has no layout of its own.
            CtiClientCommon.PanelLayout other = new CtiClientCommon.PanelLayout { GroupName = "Other" };
            other.UniqueIDs.Add("D110");
            settings.PanelLayouts.Layouts.Add(other);
            Pbx.Set(client, "currentSettings", settings);
            // Manual is the custom-layout sort mode named in the comment above.
            client.SpeedSort = NameDisplayModes.Manual;

            using (frmConsole f = (frmConsole)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                SpeedPanel panel = (SpeedPanel)Field<ArrayList>(f, "m_blfPanels")[0];
                // The Speed panel still shows Dave's key for 110.
                Assert.Equal("110", panel.Controls.Find("panel1", false)[0].Controls.OfType<ElLabelEx>().Single().Contact.Number);
            }
        }

        [Fact]
        public void DialpadKeysReachThePhone()
        {
            // keys are pressed on the desk phone, which the TAPI stand-in lacks: a test double stands in
            Mock<SelteLioDevice> device = new Mock<SelteLioDevice>();
            // The mocked device takes a real device's place; KeyPress must be overridable for Moq
            // to record and verify calls to it.
            Client client = Pbx.NewClient(device.Object, LicenseMode.Superior, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window });
            using (frmConsole f = (frmConsole)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                // The menu handler is called directly with a null sender.
                typeof(frmConsole).GetMethod("mnuDialpad_Click", Pbx.Any).Invoke(f, new object[] { null, EventArgs.Empty });
                // Exactly one dialpad window must be open, and the using block disposes it.
                using (Form pad = Application.OpenForms.OfType<CtiClientCommon.frmDialpad>().Single())
                {
                    // Buttons are found by their caption.
                    foreach (string key in new[] { "5", "#" })
                        pad.Controls.OfType<Button>().Single(b => b.Text == key).PerformClick();
                }
                // Each key reaches the device exactly once, as its ButtonIds value.
                device.Verify(d => d.KeyPress(ButtonIds.Dialpad5), Times.Once());
                device.Verify(d => d.KeyPress(ButtonIds.Pound), Times.Once());
            }
        }
    }
}
