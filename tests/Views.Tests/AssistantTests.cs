/*
 * Tests the frmAssist toolbar against a mocked ICtiClient: dialing and hanging up, the
 * instant-message hot key, the dialed-number list and licence-dependent key binding. Private
 * controls and handlers are reached through reflection. The refresh timer is driven by calling its
 * handler directly, and the tests check which client methods the form called. xUnit builds a new
 * instance for each test, so each test gets its own mock and its own key array.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Assistant;
using CtiClientCommon;
using ElriNia;
using Moq;
using Xunit;

namespace Views.Tests
{
    /// <summary>
    /// The Assistant toolbar as CtiClient.SwitchView opens it for the Assistant view
    /// (new frmAssist(); .Client = client), with the client and the PBX side mocked.
    /// </summary>
    public class AssistantTests
    {
        /// <summary>
        /// DefaultValue.Mock makes members that are not set up return mocks instead of null, so the
        /// form can use them freely.
        /// </summary>
        private readonly Mock<ICtiClient> client = new Mock<ICtiClient> { DefaultValue = DefaultValue.Mock };
        /// <summary>
        /// The mock returns this same array as FunctionKeys. The licence test then reads the Action
        /// the form bound on these objects.
        /// </summary>
        private readonly AcceleratorKey[] keys =
        {
            new AcceleratorKey(Keys.F4, "Hold", Accelerators.Hold),
            new AcceleratorKey(Keys.F5, "Group pickup", Accelerators.GroupPickup),
        };

        public AssistantTests()
        {
            client.Setup(c => c.FunctionKeys).Returns(keys);
            client.Setup(c => c.CommandMask).Returns(TelephonyFeatures.Dial);
            client.Setup(c => c.CurrentMask).Returns(TelephonyFeatures.Dial);
            client.Setup(c => c.CallEntries).Returns(new CallEntryList());
            client.Setup(c => c.Calls).Returns(new CallDescriptorList());
            // These two are set to null explicitly, overriding the default mocks.
            client.Setup(c => c.CTIManager).Returns((ICtiManager)null);
            client.Setup(c => c.QuickMessageProcessing).Returns((QMsgProcCls)null);
        }

        private frmAssist Open()
        {
            var f = new frmAssist();
            f.Client = client.Object;
            f.Show();
            // Client is set before Show and Initialize, and DoEvents lets pending window messages
            // run before the form is checked.
            f.Initialize(null);
            Application.DoEvents();
            Assert.False(f.IsDisposed);
            return f;
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelled field fails here with a
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)typeof(frmAssist).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Handlers receive a null sender and EventArgs.Empty, so only handlers that ignore the
        /// sender can be driven this way.
        /// </summary>
        private static void Click(object f, string handler)
        {
            typeof(frmAssist).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(f, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void DialFromTheDialBoxThenHangUpWithTheSameButton()
        {
            using (var f = Open())
            {
                Field<ComboBox>(f, "cbNumber").Text = "201";
                Click(f, "btnDial_Click");
                client.Verify(c => c.InitiateDial("201"), Times.Once());

                // once the call is up the mask allows drop, and the dial button hangs up
                client.Setup(c => c.CommandMask).Returns(TelephonyFeatures.Drop | TelephonyFeatures.Hold);
                client.Setup(c => c.CurrentMask).Returns(TelephonyFeatures.Drop | TelephonyFeatures.Hold);
                // Calling the timer handler makes the form read the new masks. The enabled Hold
                // button shows that the read happened.
                Click(f, "tmrRefresh_Tick");
                Assert.True(Field<ToolStripButton>(f, "tbHold").Enabled);
                // With Drop now in the mask, the same dial handler calls HandleDrop instead of
                // dialing.
                Click(f, "btnDial_Click");
                client.Verify(c => c.HandleDrop(), Times.Once());
            }
        }

        [Fact]
        public void InstantMessageHotKeyOpensTheChatWindow()
        {
            // Replaces the keys with one enabled F6 IM key before Open, so the form binds that
            // key.
            client.Setup(c => c.FunctionKeys).Returns(new[] { new AcceleratorKey(Keys.F6, "IM", Accelerators.IM) { Enabled = true } });
            client.Setup(c => c.EnhancedChat).Returns(true);
            client.Setup(c => c.CanChat).Returns(true);
            using (var f = Open())
            {
                Click(f, "tmrRefresh_Tick");
                // F6 is passed with an empty Message, as the form would get it from a key press.
                typeof(frmAssist).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f, new object[] { new Message(), Keys.F6 });
                client.Verify(c => c.ShowChatWindow(), Times.Once());
            }
        }

        [Fact]
        public void DialedNumberWithNoDirectoryEntrySelectedJoinsTheList()
        {
            using (var f = Open())
            {
                // Raises DialedNumber on the mock with "201". With no directory entry selected,
                // the number becomes the first item of cbNumber.
                client.Raise(c => c.DialedNumber += null, "201");
                Assert.Equal("201", Field<ComboBox>(f, "cbNumber").Items[0]);
            }
        }

        [Fact]
        public void GroupPickupKeysStayUnboundWithoutALicence()
        {
            client.Setup(c => c.CurrentLicense).Returns(LicenseMode.None);
            using (var f = Open())
            {
                // Without a licence the Hold key is bound to btnMainHold, and the group pickup key
                // stays unbound.
                Assert.Same(Field<Button>(f, "btnMainHold"), keys[0].Action);
                Assert.Null(keys[1].Action);
            }
            // A second form opened with a Basic licence binds the same key object to tbGrpPickup.
            client.Setup(c => c.CurrentLicense).Returns(LicenseMode.Basic);
            using (var f = Open())
                Assert.Same(Field<ToolStripButton>(f, "tbGrpPickup"), keys[1].Action);
        }
    }
}
