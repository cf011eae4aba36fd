using System;
using System.Reflection;
using System.Windows.Forms;
using CompactPhone;
using ElriNia;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace Views.Tests
{
    /// <summary>
    /// The compact phone on the client engine and the PBX of the TAPI stand-in: extension 104
    /// dials 105 from the dial pad, and drops the call with its Drop button.
    /// </summary>
    public class CompactPhoneCallTests
    {
        private static T Find<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        private static void Press(Control key)
        {
            typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(key, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void OneCallThroughWithItsButtons()
        {
            SelteLioDevice phone = Pbx.Dev("104"), other = Pbx.Dev("105");
            Client client = Pbx.NewClient(phone, LicenseMode.Basic, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Compact });
            CallDescriptor offered = null;
            other.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            using (frmCPhoneBot f = (frmCPhoneBot)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                typeof(frmCPhoneBot).GetMethod("mnuOpen_Click", Pbx.Any).Invoke(f, new object[] { null, EventArgs.Empty });

                foreach (string key in new[] { "btn1", "btn0", "btn5", "btnAnswer" })
                    Press(Find<Control>(f, key));
                Assert.True(Pbx.WaitFor(() => offered != null), "105 rings");
                Assert.Equal("104", offered.CallerID);

                other.answer();
                Assert.True(Pbx.WaitFor(() => Find<ListBox>(f, "lbTop").Items.Count == 1
                    && client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected
                    && Find<Button>(f, "btnDrop").Enabled), "the call is up and listed");

                Press(Find<Button>(f, "btnDrop"));
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0 && Find<ListBox>(f, "lbTop").Items.Count == 0), "dropped");

                // 109 calls; the Answer button takes the ringing call
                Pbx.Dev("109").dial("104");
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && client.FindOfferingCall() != null), "104 rings");
                Press(Find<Control>(f, "btnAnswer"));
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected), "answered");
                Press(Find<Button>(f, "btnDrop"));
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0), "dropped again");
            }
        }
    }
}
