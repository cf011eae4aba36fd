/*
 * Fills frmLicense and starts phone activation. Through OnDialog it reads the id shown by
 * frmLicense2, enters a code, presses Activate and records the caption of the message box that
 * follows. With no licence service reachable, the form must stay unconfirmed, nothing is marked
 * upgraded and the client has no key.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using CtiClientCommon;
using Licensing;
using Xunit;

namespace ClientCommon.Tests
{
    /// <summary>The activation dialog by phone: it shows the machine's id, takes the code and is refused.</summary>
    public class LicenseTests
    {
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void PhoneActivationShowsHardwareIdAndIsRefused()
        {
            // a port where no licence service listens
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            // The listener is stopped, so connecting to this port is refused.
            l.Stop();
            var lc = new LicenseClient("tcp://127.0.0.1:" + port, "ClientCommonTests");
            var form = new frmLicense();
            // Setup hands the client to the form before it is shown.
            form.Setup(lc);
            form.Show();
            Find<TextBox>(form, "txtProductNumber").Text = "CTI-100";
            Find<TextBox>(form, "txtSerial").Text = "A1B2-C3D4-E5";
            Find<TextBox>(form, "txtDealerID").Text = "D77";

            string shownId = null, errorCaption = null;
            using (new OnDialog(f =>
            {
                var second = f as frmLicense2;
                if (second != null)
                {
                    shownId = second.lbKey.Text;
                    second.txtActCode.Text = "1A2B";
                    second.txtActCode2.Text = "00FF";
                    // The click runs while frmLicense2 is still open, so the message box it raises
                    // reaches this same handler.
                    Find<Button>(second, "btnActivate").PerformClick();
                    return true;
                }
                if (OnDialog.IsMessageBox(f))
                {
                    errorCaption = f.Text;
                    f.DialogResult = DialogResult.OK;
                    return true;
                }
                return false;
            }))
            {
                // Both dialogs open and close inside this click, before the using block ends.
                Find<Button>(form, "btnPhone").PerformClick();
            }

            Assert.Equal(lc.LicenseManager.HardwareID, shownId);
            Assert.Equal(global::Constants.Strings.GetString("LicenseError"), errorCaption);
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.False(modGlobals.upgraded);
            Assert.False(lc.HasKey);
            form.Close();
        }
    }
}
