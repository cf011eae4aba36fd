/*
 * Checks that the busy-lamp window's lamp colour follows another extension's state. A server with
 * two extensions is started and a client is attached to 101. Its manager, device list and
 * directory listener are set through private fields. 102's state events are routed into the
 * client's DeviceChange method. A lamp group holding 102 is laid out, and dialling 102 is expected
 * to turn its lamp to the ringing colour.
 */
using System.Drawing;
using System.Linq;
using CtiConsole;
using ElriNia;
using TorvoTix.CtiClient;
using TorvoTix.CtiServer;
using TorvoTix.Directory;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>Busy lamps: the lamp window follows an extension's state as the server reports it.</summary>
    public class BusyLampTests
    {
        [Fact]
        public void LampOfACalledExtensionShowsItRinging()
        {
            StartServer("101,102");
            SelteLioDevice a = Dev("101"), b = Dev("102");
            var client = NewClient(a);
            Set(client, "m_manager", new CtiManager());
            Set(client, "m_devList", client.GetDevices());
            Set(client, "m_dirListener", new DirectoryListener());
            // The server's state events of 102, handed to the client as its event monitor hands them.
            b.StateChanged += (DeviceStateChangeEvent)System.Delegate.CreateDelegate(typeof(DeviceStateChangeEvent), client, "DeviceChange");
            BlfGroup group = new BlfGroup { Name = "Front" };
            group.DeviceNames.Add(b.Descriptor.Name);
            client.CurrentBlfGroups.Add(group);

            using (frmBusyLamps win = new frmBusyLamps(client))
            {
                win.Show();
                win.LayoutBlfs();
                // The panels come from a private list, and the group must produce exactly one
                // panel with one lamp.
                BLFPanel panel = Get<System.Collections.ArrayList>(win, "m_blfPanels").Cast<BLFPanel>().Single();
                var lamp = panel.Lamps.Single();
                Assert.Equal(BLFPanel.LampColor(DeviceStates.Idle), lamp.SolidBackColor);

                client.InitiateDial("102");

                Assert.True(WaitFor(() => lamp.SolidBackColor == BLFPanel.LampColor(DeviceStates.Ringing)), "102's lamp shows it ringing");
                // The call is dropped before the window is disposed.
                client.HandleDrop();
            }
        }
    }
}
