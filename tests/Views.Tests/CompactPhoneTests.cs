/*
 * Tests frmCPhoneBot against a mocked ICtiClient: key presses go either to the dial string or to
 * the active call, type-B skins keep fixed sizes, and the feature buttons follow the command mask
 * and function keys. Every ButtonIds the form passes to KeyPress is added to keys, so the tests
 * can check which presses reached the client. Private handlers are called through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using Moq;
using TorvoTix.Controls;
using Xunit;

namespace Views.Tests
{
    /// <summary>
    /// The compact phone as CtiClient.SwitchView opens it for the CompactPhone view.
    /// </summary>
    public class CompactPhoneTests
    {
        /// <summary>
        /// ActiveEntry is not set up until the key test does it, so the form at first sees no
        /// active call.
        /// </summary>
        private readonly Mock<ICtiClient> client = new Mock<ICtiClient>();
        private readonly CallEntryList calls = new CallEntryList();
        private readonly List<ButtonIds> keys = new List<ButtonIds>();

        public CompactPhoneTests()
        {
            client.Setup(c => c.Display).Returns(string.Empty);
            client.Setup(c => c.CallEntries).Returns(calls);
            client.Setup(c => c.FunctionKeys).Returns(new[] { new AcceleratorKey(Keys.F4, "Hold", Accelerators.Hold) { Enabled = true } });
            client.Setup(c => c.CommandMask).Returns(TelephonyFeatures.Dial);
            client.Setup(c => c.IsJapan).Returns(true);
            // Adds each ButtonIds passed to KeyPress to keys, in call order.
            client.Setup(c => c.KeyPress(It.IsAny<ButtonIds>())).Callback<ButtonIds>(keys.Add);
        }

        private CompactPhone.frmCPhoneBot Open()
        {
            // Client is set in the initializer, before Show.
            var f = new CompactPhone.frmCPhoneBot { Client = client.Object };
            f.Show();
            Application.DoEvents();
            Assert.False(f.IsDisposed);
            return f;
        }

        private static void Click(object target, string handler)
        {
            typeof(CompactPhone.frmCPhoneBot).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(target, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void KeysGoToTheCallWhileOneIsUpAndToTheNumberOtherwise()
        {
            using (var f = Open())
            {
                var press = typeof(CompactPhone.frmCPhoneBot).GetMethod("frmCPhoneBot_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                press.Invoke(f, new object[] { f, new KeyPressEventArgs('*') });
                // With no active entry, '*' is added to the dial string shown in lblTitle, and
                // nothing is sent to the client.
                Assert.Empty(keys);
                Assert.Equal("*", Pbx.Find<Label>(f, "lblTitle").Text);

                // Once ActiveEntry returns an entry, '#' and '7' are sent as Pound and then
                // Dialpad7.
                client.Setup(c => c.ActiveEntry).Returns(new CallTableEntry(new CallDescriptor()));
                press.Invoke(f, new object[] { f, new KeyPressEventArgs('#') });
                press.Invoke(f, new object[] { f, new KeyPressEventArgs('7') });
                Assert.Equal(new[] { ButtonIds.Pound, ButtonIds.Dialpad7 }, keys.ToArray());
            }
        }

        [Fact]
        public void TypeBSkinsKeepTheirOwnSizes()
        {
            // IsTypeB is set before Open, so the form sees it when it lays out its skins.
            client.Setup(c => c.IsTypeB).Returns(true);
            using (var f = Open())
            {
                var closed = Pbx.Find<Panel>(f, "pnlClosed").Size;
                // the standard skin is 230 by 350 times scale, like the top and bottom ones
                Assert.True(closed.Width < closed.Height);
                Assert.Equal(closed, Pbx.Find<Panel>(f, "pnlTop").Size);
                Assert.Equal(closed, Pbx.Find<Panel>(f, "pnlOpened").Size);
                // the two-screen video is 420 wide and the four-screen one 800, times scale
                var back = Pbx.Find<Panel>(f, "pnlBack");
                Click(f, "mnuSmall_Click");
                int small = back.Width;
                Click(f, "mnuLarge_Click");
                // The small width must be 420/800 of the large one, within one pixel. For example,
                // a large width of 1000 gives an expected 420 × 1000 / 800 = 525.
                Assert.Equal(420 * back.Width / 800, small, 1.0);
            }
        }

        [Fact]
        public void FeatureButtonsFollowTheCommandMaskAndFunctionKeys()
        {
            using (var f = Open())
            {
                Click(f, "btnMenu_Click");
                Assert.True(Pbx.Find<Panel>(f, "pnlMenu").Visible);
                var buttons = Pbx.Find<ToolStrip>(f, "pnlButtons");
                // only the bound function key's button is laid out
                Assert.True(buttons.Items["btnHold"].Available);
                Assert.False(buttons.Items["btnTransfer"].Available);

                // With a mask of Dial only, btnHold starts disabled. Once the mask has Hold and
                // Drop and the status timer runs, btnHold and btnDrop are enabled.
                Assert.False(buttons.Items["btnHold"].Enabled);
                client.Setup(c => c.CommandMask).Returns(TelephonyFeatures.Hold | TelephonyFeatures.Drop);
                Click(f, "tmrStatus_Tick");
                Assert.True(buttons.Items["btnHold"].Enabled);
                Assert.True(Pbx.Find<Button>(f, "btnDrop").Enabled);
            }
        }
    }
}
