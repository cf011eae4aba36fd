using System;
using System.Windows.Forms;
using ElriNia;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The US faceplate on the client and extension 110's device with its phone on the TAPI
    /// stand-in: the dial pad's keys go to the phone and dial 111, and the phone's display follows
    /// the call into the window.
    /// </summary>
    public class FaceplatePhoneTests
    {
        [Fact]
        public void DialPadKeysDialThroughThePhoneAndItsDisplayReachesTheWindow()
        {
            SelteLioDevice phone = Pbx.Dev("110"), other = Pbx.Dev("111");
            Client client = Pbx.NewClient(phone, LicenseMode.Basic, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Emulation });
            CallDescriptor offered = null;
            other.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            using (Form f = client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                for (int i = 0; i < 3; i++)
                    typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(f.Controls.Find("dial1", true)[0], new object[] { EventArgs.Empty });
                Assert.True(Pbx.WaitFor(() => offered != null), "111 rings");
                Assert.Equal("110", offered.CallerID);

                Control row1 = f.Controls.Find("lblRow1", true)[0], row2 = f.Controls.Find("lblRow2", true)[0];
                Assert.True(Pbx.WaitFor(() => row2.Text == "CALLING 111"), "display: " + row2.Text);
                Assert.Equal("EXT 110", row1.Text);
                other.answer();
                Assert.True(Pbx.WaitFor(() => row2.Text == "TALK 111"), "display: " + row2.Text);
                phone.drop();
                Assert.True(Pbx.WaitFor(() => row2.Text == string.Empty), "display: " + row2.Text);
            }
        }
    }
}
