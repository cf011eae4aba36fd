/*
 * End-to-end tests of the Outlook add-in. Each test starts the shared phone side and then opens
 * Outlook with the add-in through OutlookWithAddin, passing the CTI settings elements and an
 * optional flags text. It then drives ribbon clicks, selection changes and call events, and waits
 * for their effects by pumping messages with a timeout. GrantDevice gives the add-in a device by
 * extension, and every test that grants one also passes ConnectEnabled=false. The first test
 * passes null and lets the add-in reach a status on its own. Private fields are read and set by
 * name through Util to reach states the UI does not expose.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AddinExpress.MSO;
using ElriNia;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddin.Tests
{
    public class AddinTests
    {
        /// <summary>
        /// Control IDs handed to ADXHost.Click. As the tests that use them show, DIAL1 places a
        /// call and SETTINGS opens the options form.
        /// </summary>
        private const string DIAL1 = "adxRBDial_84aed0d9298941719e362ecae327f5d7";
        private const string SETTINGS = "adxRibbonButton_23116ef6bcbc4b5593d926ffdf6628b9";
        /// <summary>
        /// Settings elements given to every add-in: CTI on and started automatically, external pops
        /// and shared services off.
        /// </summary>
        private const string CTI = "<CtiEnabled>true</CtiEnabled><AutoStart>true</AutoStart><PopExternal>false</PopExternal><UseSharedServices>false</UseSharedServices>";

        /// <summary>
        /// xUnit builds a new instance for each test, so Start runs before every test.
        /// </summary>
        public AddinTests() { PhoneSide.Start(); }

        [Fact]
        public void ConnectMonitorReachesThePhoneClientAndTheServerRefusesTheUnlicensedOpen()
        {
            // The client count is taken first, so the later check shows that this add-in opened a
            // connection to the phone side.
            int before = PhoneSide.Host.Clients;
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, null))
            {
                // With no device granted, the expected final status is NoDevice and the module
                // stays offline.
                Assert.True(Util.PumpUntil(() => o.Status == "NoDevice", 30000), o.Status);
                Assert.True(PhoneSide.Host.Clients > before);
                Assert.False((bool)Util.Prop(o.Module, "IsOnline"));
            }
        }

        [Fact]
        public void DialButtonPlacesTheCallOnTheDevice()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n"))
            {
                SelteLioDevice dev = o.GrantDevice("101");
                o.Select(o.Contact);
                Assert.True(ADXHost.Click(o.Module, DIAL1));
                // The selected test contact's number is 102, which must become the called ID of
                // the device's current call.
                Assert.True(Util.PumpUntil(() => dev.CurrentCall != null && dev.CurrentCall.CalledID == "102", 5000));
                // Drops the call so the device is left idle.
                dev.drop();
            }
        }

        [Fact]
        public void DialIsIgnoredWhenTheDeviceCannotDial()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n"))
            {
                SelteLioDevice dev = o.GrantDevice("103");
                // Clearing the client's feature mask makes the device count as unable to dial.
                Util.SetField(o.Client, "m_curMask", TelephonyFeatures.None);
                o.Select(o.Contact);
                ADXHost.Click(o.Module, DIAL1);
                // The condition never holds, so this only pumps messages for one full second,
                // giving any call time to appear.
                Util.PumpUntil(() => false, 1000);
                Assert.Null(dev.CurrentCall);
            }
        }

        [Fact]
        public void ClearingTheSelectionDisablesTheRibbonMenusEachTime()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n"))
            {
                o.GrantDevice("101");
                // what ConnectMonitor records once the granted device is open
                object status = Util.Field(o.Module, "m_status");
                // Online is parsed using the type of the field's current value, so the test needs
                // no reference to that enum type.
                Util.SetField(o.Module, "m_status", Enum.Parse(status.GetType(), "Online"));
                ADXRibbonMenu dial = (ADXRibbonMenu)Util.Field(o.Module, "adxRMDial");
                // Two rounds check that the menu is disabled on every clear, not only the first.
                for (int i = 0; i < 2; i++)
                {
                    o.Select(o.Contact);
                    Assert.True(dial.Enabled);
                    o.Explorer.Selection.Clear();
                    // The selection-change handler is called directly after the selection
                    // collection is cleared.
                    ADXHost.ExplorerSelectionChange(o.Module, o.Explorer);
                    Assert.False(dial.Enabled);
                }
            }
        }

        [Fact]
        public void IncomingCallPopsTheMatchingContact()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n"))
            {
                o.GrantDevice("104");
                CallDescriptor call = new CallDescriptor();
                call.Handle = 0x77;
                call.CallerID = "102";
                call.State = CallStates.Offering;
                // Calls the client's CallStateChange as an offering call would. Caller 102 matches
                // the test contact, so that contact's inspector must open.
                Util.Call(o.Client, "CallStateChange", call);
                Assert.True(Util.PumpUntil(() => o.App.ActiveInspector() != null, 5000));
                Assert.Same(o.Contact, o.App.ActiveInspector().CurrentItem);
            }
        }

        [Fact]
        public void IncomingCallFromAnUnknownNumberPopsNothing()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n"))
            {
                o.GrantDevice("104");
                CallDescriptor call = new CallDescriptor();
                call.Handle = 0x78;
                // 109 matches no contact, so after a second of pumping no inspector may be open.
                call.CallerID = "109";
                call.State = CallStates.Offering;
                Util.Call(o.Client, "CallStateChange", call);
                Util.PumpUntil(() => false, 1000);
                Assert.Null(o.App.ActiveInspector());
            }
        }

        [Fact]
        public void OptionsFormSavesAddinSettings()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, "[Flags]\nConnectEnabled=false\n"))
            {
                // The Click below returns only after the form is closed, so this timer acts from
                // the message loop inside it: it fills the extension and presses OK.
                Timer t = new Timer { Interval = 200 };
                t.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Name == "frmPopPrefs");
                    // The tick does nothing until the form exists. The timer is stopped before the
                    // click so a second tick cannot fill the form and press OK again.
                    if (f == null) return;
                    t.Stop();
                    f.Controls.Find("txtExt", true)[0].Text = "105";
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                t.Start();
                Assert.True(ADXHost.Click(o.Module, SETTINGS));
                XmlDocument doc = new XmlDocument();
                // The file is read after Click returns, which shows the OK press saved 105 as the
                // extension.
                doc.Load(Path.Combine(Util.WorkPath, "AddinSettings.xml"));
                Assert.Equal("105", doc.SelectSingleNode("/AddinSettings/Extension").InnerText);
            }
        }
    }
}
