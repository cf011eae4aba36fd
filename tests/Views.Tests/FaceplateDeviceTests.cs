using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ElriNia;
using Moq;
using TorvoTix.Controls;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The phone faceplates on the client engine, as SwitchView picks them for the Enterprise
    /// (emulation) view: a key press reaches the device, and the device's lamp and display changes
    /// reach the window. The device behind them is a test double, which raises the lamp events that
    /// CALTETIXDevice does not (FaceplatePhoneTests runs a faceplate on the stand-in's phone).
    /// </summary>
    public class FaceplateDeviceTests
    {
        [Theory]
        [InlineData("DT700", typeof(SoftPhoneUSA.frmPhoneUSA))]
        [InlineData("AJ-IP", typeof(SoftPhone.frmPhone))]
        [InlineData("B-24", typeof(SoftPhoneB.frmPhoneB))]
        public void KeyPressReachesTheDeviceAndLampAndDisplayReachTheWindow(string phoneType, Type faceplate)
        {
            Mock<SelteLioDevice> device = new Mock<SelteLioDevice>();
            device.Setup(d => d.LocalLamps).Returns(new List<KeyLamp>());
            device.Setup(d => d.CanControlHook).Returns(true);
            Client client = Pbx.NewClient(device.Object, LicenseMode.Basic, new CygSettings { PhoneType = phoneType, WindowMode = GuiMode.Emulation });

            using (Form f = client.SwitchView())
            {
                Assert.IsType(faceplate, f);
                f.Show();
                Application.DoEvents();

                typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(f.Controls.Find("dial5", true)[0], new object[] { EventArgs.Empty });
                device.Verify(d => d.KeyPress(ButtonIds.Dialpad5), Times.Once());

                PicListButton answer = (PicListButton)f.Controls.Find("btnAnswer", true)[0];
                device.Raise(d => d.LampChanged += null, new LampChangeArgs(DeviceTypes.LocalKey, 7, LampPattern.Steady, LampColor.Green));
                Assert.Equal(2, answer.ImageIndex);
                device.Raise(d => d.LampChanged += null, new LampChangeArgs(DeviceTypes.LocalKey, 7, LampPattern.Off, LampColor.Green));
                Assert.Equal(0, answer.ImageIndex);

                device.Raise(d => d.DisplayChanged += null, "Line 1\nExt 201\n\n10:42");
                Assert.Equal("Line 1", f.Controls.Find("lblRow1", true)[0].Text);
                Assert.Equal("Ext 201", f.Controls.Find("lblRow2", true)[0].Text);
                Assert.Equal("10:42", f.Controls.Find("lblRow4", true)[0].Text);
            }
        }
    }
}
