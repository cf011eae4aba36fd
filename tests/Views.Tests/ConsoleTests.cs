/*
 * Tests the console and its busy-lamp panel in isolation. Each test gets a fresh mocked
 * ICtiClient, set up in the constructor, which feeds the window its function keys, feature mask,
 * empty call lists, devices and groups. Tests raise the client's events and read private buttons
 * through reflection. Lamp sorting and colours are checked on a BLFPanel built on its own, and the
 * elapsed-time format through the private static convertSecondsToString.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using CtiClientCommon;
using CtiConsole;
using ElriNia;
using Moq;
using Xunit;

// Windows Forms under Mono runs one message loop per thread; test classes that open windows run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Views.Tests
{
    /// <summary>
    /// The attendant console as CtiClient.SwitchView opens it for the Attendant view
    /// (new CtiConsole.frmConsole(true, client)), with the client and the PBX side mocked.
    /// </summary>
    public class ConsoleTests
    {
        /// <summary>
        /// DefaultValue.Mock makes members without a setup return mocks instead of null, so the
        /// window can read any of them.
        /// </summary>
        private readonly Mock<ICtiClient> client = new Mock<ICtiClient> { DefaultValue = DefaultValue.Mock };
        private readonly DeviceDescriptorList devices = new DeviceDescriptorList();
        private readonly BlfGroupList groups = new BlfGroupList();

        /// <summary>
        /// xUnit builds a new instance for each test, so these setups never leak between tests.
        /// </summary>
        public ConsoleTests()
        {
            client.Setup(c => c.FunctionKeys).Returns(new[] { new AcceleratorKey(Keys.F4, "Hold", Accelerators.Hold) });
            client.Setup(c => c.CommandMask).Returns(TelephonyFeatures.Dial);
            client.Setup(c => c.CallEntries).Returns(new CallEntryList());
            client.Setup(c => c.Calls).Returns(new CallDescriptorList());
            client.Setup(c => c.GetDevices()).Returns(devices);
            client.Setup(c => c.CurrentBlfGroups).Returns(groups);
            client.Setup(c => c.IsAttendant).Returns(true);
            // CTIManager and QuickMessageProcessing are explicitly null, overriding the default
            // mocks.
            client.Setup(c => c.CTIManager).Returns((ICtiManager)null);
            client.Setup(c => c.QuickMessageProcessing).Returns((QMsgProcCls)null);
            client.Setup(c => c.CurrentDevice).Returns(Device("200", "Console", DeviceStates.Idle));
        }

        private static DeviceDescriptor Device(string number, string name, DeviceStates state)
        {
            var d = new DeviceDescriptor();
            d.Number = number;
            d.Name = name;
            d.DeviceType = DeviceTypes.Extension;
            d.BlfEnabled = true;
            d.CurrentState = state;
            return d;
        }

        private frmConsole Open()
        {
            // Opened directly without SwitchView; IsDisposed checks that the window did not close
            // itself while loading.
            var f = new frmConsole(true, client.Object);
            f.Show();
            Application.DoEvents();
            Assert.False(f.IsDisposed);
            return f;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)typeof(frmConsole).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Picks the overload by the runtime types of the arguments, so none of them may be null.
        /// </summary>
        private static void Invoke(object o, string name, params object[] args)
        {
            typeof(frmConsole).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null,
                Array.ConvertAll(args, a => a.GetType()), null).Invoke(o, args);
        }

        [Fact]
        public void ChoosingADestinationDisablesTheCallButtons()
        {
            using (var f = Open())
            {
                // The destination flag is set only after opening, so the raised EnableButtons is
                // what sees it.
                client.Setup(c => c.DestinationActive).Returns(true);
                // Even with Transfer, Hold and Dial offered, an active destination leaves these
                // buttons disabled, redial included.
                client.Raise(c => c.EnableButtons += null, TelephonyFeatures.Transfer | TelephonyFeatures.Hold | TelephonyFeatures.Dial);
                Assert.False(Field<ToolStripButton>(f, "btnTransfer").Enabled);
                Assert.False(Field<ToolStripButton>(f, "btnHold").Enabled);
                Assert.False(Field<ToolStripButton>(f, "btnRedial").Enabled);
            }
        }

        [Fact]
        public void LampsFollowTheDeviceStateAndTheChosenSort()
        {
            var panel = new BLFPanel(client.Object);
            panel.AddLamp(Device("305", "Zoe Adams", DeviceStates.Idle));
            panel.AddLamp(Device("301", "Al Young", DeviceStates.Idle));
            // By extension, 301 comes first. By last name, Adams (305) comes before Young (301),
            // and the saved layout lists that shown order.
            panel.SortLamps(BlfSortModes.Extension);
            Assert.Equal("301", ((DeviceDescriptor)panel.Lamps[0].Tag).Number);
            panel.SortLamps(BlfSortModes.LastName);
            Assert.Equal("305", ((DeviceDescriptor)panel.Lamps[0].Tag).Number);
            Assert.Equal(new ArrayList { "305", "301" }, panel.SaveLayout().UniqueIDs);

            // After the last-name sort, 301 sits at index 1, so its ringing colour shows there.
            panel.BlfChange(Device("301", "Al Young", DeviceStates.Ringing), DeviceStates.Ringing, string.Empty);
            Assert.Equal(BLFPanel.LampColor(DeviceStates.Ringing), panel.Lamps[1].SolidBackColor);
            Assert.NotEqual(BLFPanel.LampColor(DeviceStates.Idle), BLFPanel.LampColor(DeviceStates.Busy));
        }

        [Theory]
        [InlineData(65, "01:05")]
        [InlineData(3725, "1:02:05")]
        public void ElapsedTimesOfTheCallPanels(long secs, string shown)
        {
            // 65 s is 1 min 5 s, shown as 01:05. 3725 s is 3600 + 120 + 5, shown as 1:02:05 with
            // the hours unpadded.
            var m = typeof(frmConsole).GetMethod("convertSecondsToString", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(shown, m.Invoke(null, new object[] { secs }));
        }
    }
}
