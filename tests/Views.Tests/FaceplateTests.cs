/*
 * Opens each phone faceplate form on a mocked client whose device has no local lamps, then drives
 * it through protected Control methods and private timer handlers reached by reflection. Key
 * presses go to the client's KeyPress, which the constructor records in order in pressed. Lamp and
 * display changes are raised as client events. SetAddOns switches the skins, and their sizes and
 * DSS key positions are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// The three phone faceplates (US, Japanese, type B), opened as CtiClient.SwitchView opens them:
    /// keys reach the device, lamp and display events reach the window, skins resize.
    /// </summary>
    public class FaceplateTests
    {
        /// <summary>
        /// Without DefaultValue.Mock, members that are not set up return defaults; a fresh mock and
        /// list for each test keep the presses apart.
        /// </summary>
        private readonly Mock<ICtiClient> client = new Mock<ICtiClient>();
        private readonly List<ButtonIds> pressed = new List<ButtonIds>();

        public FaceplateTests()
        {
            var device = new Mock<SelteLioDevice>();
            device.Setup(d => d.LocalLamps).Returns(new List<KeyLamp>());
            client.Setup(c => c.Device).Returns(device.Object);
            client.Setup(c => c.CanControlHook).Returns(true);
            client.Setup(c => c.Display).Returns(string.Empty);
            // Every key the form sends is appended in order, so a test can compare the whole
            // sequence.
            client.Setup(c => c.KeyPress(It.IsAny<ButtonIds>())).Callback<ButtonIds>(pressed.Add);
        }

        private Form Open(string view)
        {
            Form f;
            // US and JP choose their forms; any other view opens type B.
            switch (view)
            {
                case "US": f = new SoftPhoneUSA.frmPhoneUSA { Client = client.Object }; break;
                case "JP": f = new SoftPhone.frmPhone { Client = client.Object }; break;
                default: f = new SoftPhoneB.frmPhoneB { Client = client.Object }; break;
            }
            f.Show();
            Application.DoEvents();
            return f;
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>
        /// Looks on the form's own type; a name not declared there gives null.
        /// </summary>
        private static FieldInfo Field(Form f, string name)
        {
            return f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Calls the blink timer's tick handler directly with a null sender, one step per call.
        /// </summary>
        private static void Tick(Form f)
        {
            f.GetType().GetMethod("tmrDemo_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
        }

        [Theory]
        [InlineData("US", "lk1", ButtonIds.LineKey1)]
        [InlineData("JP", "opt1", ButtonIds.OptKey1)]
        [InlineData("B", "dss60", ButtonIds.DSSKey60)]
        public void BusyLampKeysSendTheirButtonIds(string view, string key, ButtonIds expected)
        {
            using (Form f = Open(view))
            {
                // A single left click must send exactly the key's one ButtonIds value.
                Raise(Pbx.Find<Control>(f, key), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                Assert.Equal(new[] { expected }, pressed.ToArray());
            }
        }

        [Fact]
        public void JogKeyCentreIsEnterAndItsDirectionsFollow()
        {
            using (Form f = Open("US"))
            {
                var cursor = Pbx.Find<PicCursor>(f, "btnCursor");
                // First the centre is used, then the top middle one pixel down; each point is
                // pressed and then clicked.
                foreach (var at in new[] { new System.Drawing.Point(cursor.Width / 2, cursor.Height / 2), new System.Drawing.Point(cursor.Width / 2, 1) })
                {
                    Raise(cursor, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
                    Raise(cursor, "OnClick", EventArgs.Empty);
                }
                // The centre gives Enter and the top gives Up, in that order.
                Assert.Equal(new[] { ButtonIds.Enter, ButtonIds.Up }, pressed.ToArray());
            }
        }

        [Fact]
        public void AFlashingLampIsLitHalfTheCycle()
        {
            using (Form f = Open("B"))
            {
                // Local key 7 is set to flash red, and the test then watches the answer key's
                // image.
                client.Raise(c => c.OnLampChange += null, new LampChangeArgs(DeviceTypes.LocalKey, 7, LampPattern.Flash, LampColor.Red));
                var key = Pbx.Find<PicListButton>(f, "btnAnswer");
                // the blink clock is driven by hand from slice 0
                ((Timer)Field(f, "tmrDemo").GetValue(f)).Stop();
                // With the form's timer stopped, only the test's ticks move the blink; the slice
                // is set to 7 before the first tick.
                Field(f, "lampSlice").SetValue(f, 7);
                var lit = new List<bool>();
                for (int i = 0; i < 8; i++)
                {
                    Tick(f);
                    // An image index of 2 or more counts as lit, and the eight ticks must give
                    // four lit followed by four dark.
                    lit.Add(key.ImageIndex >= 2);
                }
                Assert.Equal(new[] { true, true, true, true, false, false, false, false }, lit);
            }
        }

        [Fact]
        public void ATwoLineDisplayFillsTheFirstTwoRows()
        {
            using (Form f = Open("JP"))
            {
                // The two lines, split at the newline, fill rows 1 and 2 and leave rows 3 and 4
                // blank after trimming.
                client.Raise(c => c.OnDisplayChange += null, "Line 1\nExt 201");
                Assert.Equal(new[] { "Line 1", "Ext 201", "", "" },
                    new[] { "lblRow1", "lblRow2", "lblRow3", "lblRow4" }.Select(r => Pbx.Find<Label>(f, r).Text.Trim()).ToArray());
            }
        }

        [Theory]
        [InlineData("US")]
        [InlineData("JP")]
        [InlineData("B")]
        public void SkinsResizeWithTheAddOns(string view)
        {
            using (Form f = Open(view))
            {
                // The form opens with both add-ons, so its width at that point is the large
                // skin's.
                int large = f.Width;
                ((IPhoneForm)f).SetAddOns(false, false);
                // Without add-ons, the width scales by 400/800 in integer arithmetic: a width of
                // 801 becomes 801 * 400 / 800 = 400. The background image must also be 400 wide.
                Assert.Equal(large * 400 / 800, f.Width);
                Assert.Equal(400, f.BackgroundImage.Width);
                ((IPhoneForm)f).SetAddOns(true, true);
                // Turning both add-ons back on restores the opening width exactly.
                Assert.Equal(large, f.Width);
            }
        }

        // The 60-key-only skin moves the DSS keys left into the hidden line-key column once, however
        // often it is chosen; the full skin puts them back.
        [Theory]
        [InlineData("US")]
        [InlineData("B")]
        public void DssKeysMoveOnceAndComeBackWithTheLineKeys(string view)
        {
            using (Form f = Open(view))
            {
                Control dss1 = Pbx.Find<Control>(f, "dss1");
                int home = dss1.Left;
                ((IPhoneForm)f).SetAddOns(false, true);
                int moved = dss1.Left;
                // Hiding the line keys moves dss1 left of its home position.
                Assert.True(moved < home);
                ((IPhoneForm)f).SetAddOns(false, true);
                // Choosing the same skin again must not move it any further.
                Assert.Equal(moved, dss1.Left);
                ((IPhoneForm)f).SetAddOns(true, true);
                Assert.Equal(home, dss1.Left);
            }
        }
    }
}
