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
    /// dials 105 from the dial pad, holds the call, takes it back from its list and drops it;
    /// then it answers 109 and transfers it to 105 with its buttons.
    /// </summary>
    public class CompactPhoneCallTests
    {
        private static void Press(Control key)
        {
            typeof(Control).GetMethod("OnClick", Pbx.Any).Invoke(key, new object[] { EventArgs.Empty });
        }

        private static object Get(object o, string field)
        {
            return o.GetType().GetField(field, Pbx.Any).GetValue(o);
        }

        [Fact]
        public void CallsAreDialledAnsweredHeldTransferredAndDroppedWithItsButtons()
        {
            SelteLioDevice phone = Pbx.Dev("104"), other = Pbx.Dev("105");
            Client client = Pbx.NewClient(phone, LicenseMode.Basic, new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Compact });
            CallDescriptor offered = null;
            other.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };
            Func<CallStates, bool> state = s => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == s;

            using (frmCPhoneBot f = (frmCPhoneBot)client.SwitchView())
            {
                f.Show();
                Application.DoEvents();
                typeof(frmCPhoneBot).GetMethod("mnuOpen_Click", Pbx.Any).Invoke(f, new object[] { null, EventArgs.Empty });
                ListBox list = Pbx.Find<ListBox>(f, "lbTop");

                foreach (string key in new[] { "btn1", "btn0", "btn5", "btnAnswer" })
                    Press(Pbx.Find<Control>(f, key));
                Assert.True(Pbx.WaitFor(() => offered != null), "105 rings");
                Assert.Equal("104", offered.CallerID);

                other.answer();
                Assert.True(Pbx.WaitFor(() => list.Items.Count == 1 && state(CallStates.Connected) && Pbx.Find<Button>(f, "btnDrop").Enabled), "the call is up and listed");

                // the feature buttons sit behind the menu key
                Press(Pbx.Find<Control>(f, "btnMenu"));
                ToolStripItemCollection buttons = Pbx.Find<ToolStrip>(f, "pnlButtons").Items;
                Assert.True(Pbx.WaitFor(() => buttons["btnHold"].Enabled));
                buttons["btnHold"].PerformClick();
                Assert.True(Pbx.WaitFor(() => state(CallStates.OnHold)), "held");

                // a double click on the held call in the list takes it back
                list.SelectedIndex = 0;
                typeof(frmCPhoneBot).GetMethod("lbTop_DoubleClick", Pbx.Any).Invoke(f, new object[] { list, EventArgs.Empty });
                Assert.True(Pbx.WaitFor(() => state(CallStates.Connected)), "retrieved");

                Press(Pbx.Find<Button>(f, "btnDrop"));
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 0 && list.Items.Count == 0), "dropped");

                // 109 calls; the Answer button takes the ringing call, Transfer sends it on to 105
                offered = null;
                Pbx.Dev("109").dial("104");
                Assert.True(Pbx.WaitFor(() => client.CallEntries.Count == 1 && client.FindOfferingCall() != null), "104 rings");
                Press(Pbx.Find<Control>(f, "btnAnswer"));
                Assert.True(Pbx.WaitFor(() => state(CallStates.Connected) && buttons["btnTransfer"].Enabled), "answered");

                buttons["btnTransfer"].PerformClick();
                object panel = Get(client, "transferPanel");
                Assert.True(((Form)Get(client, "fDest")).Visible, "the transfer panel shows");
                ((ComboBox)Get(panel, "txtDest")).Text = "105";
                ((Button)Get(panel, "btnBlind")).PerformClick();
                Assert.True(Pbx.WaitFor(() => offered != null && client.CallEntries.Count == 0), "105 rings with the transferred call");
                Assert.Equal("109", offered.CallerID);
                other.drop();
            }
        }
    }
}
