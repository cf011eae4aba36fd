/*
 * Drives the first-start configuration wizard through reflection on its private controls and
 * handlers, then checks the CygSettings it leaves in CurrentSettings. One test fills the address,
 * port and extension boxes, calls the Finish handler directly, and round-trips the result through
 * Save and Load in a temporary file. The other shows the form and steps through its pages with
 * both licence options allowed. It checks that the visible licence choices don't overlap, then
 * clicks Finish twice: first with an empty extension, where a timer closes the warning box, then
 * with a valid one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.CtiClient;
using Xunit;

namespace CtiClient.Tests
{
    /// <summary>
    /// The configuration wizard of a first start: what is entered becomes the settings that the
    /// start saves as Settings.xml.
    /// </summary>
    public class ConfigWizardTests
    {
        /// <summary>
        /// Reads a private instance field by name from the runtime type; if no such field exists,
        /// GetField returns null and the GetValue call throws, so a renamed field fails the test
        /// instead of being passed over.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void FinishWritesAddressPortAndDesksetExtension()
        {
            using (frmConfig wizard = new frmConfig())
            {
                // A fresh CygSettings, so every value asserted below can only come from the text
                // boxes.
                wizard.CurrentSettings = new CygSettings();
                // The spaces around the address are deliberate: the assertion below expects the
                // stored address trimmed.
                Field<TextBox>(wizard, "txtIP").Text = " 127.0.0.1 ";
                Field<TextBox>(wizard, "txtCtiPort").Text = "8290";
                Field<TextBox>(wizard, "txtExt").Text = "101";
                // The Finish handler is called directly on the unshown form, with a null sender
                // and empty event args.
                wizard.GetType().GetMethod("wizSetup_Finish", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(wizard, new object[] { null, EventArgs.Empty });

                CygSettings written = wizard.CurrentSettings;
                Assert.True(wizard.HasChanged);
                Assert.Equal("127.0.0.1", written.ServerIP);
                Assert.Equal(8290, written.CtiPort);
                Assert.Equal("101", written.CtiExtension);

                // A GUID in the temp file name keeps repeated or parallel runs from sharing a
                // settings file; the finally block deletes it even when an assertion fails.
                string file = Path.Combine(Path.GetTempPath(), "c2a-settings-" + Guid.NewGuid().ToString("N") + ".xml");
                try
                {
                    written.Save(file);
                    CygSettings read = CygSettings.Load(file);
                    Assert.Equal("127.0.0.1", read.ServerIP);
                    Assert.Equal(8290, read.CtiPort);
                    Assert.Equal("101", read.CtiExtension);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void LicenceChoicesAllShowAndFinishRunsThePageCheck()
        {
            using (frmConfig wizard = new frmConfig())
            {
                // Starts from valid settings with CTI mode on and extension 101, so the only fault
                // the Finish click meets is the one the test makes by clearing the extension.
                wizard.CurrentSettings = new CygSettings { ServerIP = "127.0.0.1", PhoneType = "DT700", CtiMode = true, CtiExtension = "101" };
                wizard.AllowCtiOnly = true;
                wizard.AllowRemoteTapi = true;
                // Shown, unlike in the first test, because control visibility and page navigation
                // are checked here.
                wizard.Show();
                Wizard wiz = Field<Wizard>(wizard, "wizSetup");
                Field<TextBox>(wizard, "txtUser").Text = "ann";
                // A user name is entered first; Next must then move from page 0 to page 1.
                wiz.Next();
                Assert.Equal(1, wiz.SelectedIndex);

                // With remote TAPI the toolbar choice goes and the others move up: none covers another.
                RadioButton[] shown = Field<GroupBox>(wizard, "gbLicense").Controls.OfType<RadioButton>().Where(r => r.Visible).ToArray();
                // Every visible choice is compared with every other; IntersectsWith on Bounds
                // catches any overlap left after the toolbar choice is hidden.
                Assert.Contains(Field<RadioButton>(wizard, "rbWindow"), shown);
                foreach (RadioButton r in shown)
                    Assert.DoesNotContain(shown, o => o != r && o.Bounds.IntersectsWith(r.Bounds));

                wiz.Next();
                Assert.Equal(2, wiz.SelectedIndex);
                Button finish = C4Session.All(wiz).OfType<Button>().Single(b => b.Text == "Finish");
                int warnings = 0;
                // A Windows Forms timer ticks on the UI thread even while the modal warning runs
                // its own message loop; each tick closes every visible MessageBoxForm with OK and
                // counts it, so the test doesn't block on the warning.
                Timer ack = new Timer { Interval = 100 };
                ack.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        warnings++;
                        f.DialogResult = DialogResult.OK;
                    }
                };
                ack.Start();
                // An empty extension in CTI mode: Finish warns as Next would and stays on the page.
                Field<TextBox>(wizard, "txtExt").Text = "";
                finish.PerformClick();
                // Exactly one warning, DialogResult still None so the form stayed open, and the
                // settings keep 101.
                Assert.Equal(1, warnings);
                Assert.Equal(DialogResult.None, wizard.DialogResult);
                Assert.Equal("101", wizard.CurrentSettings.CtiExtension);

                Field<TextBox>(wizard, "txtExt").Text = "102";
                finish.PerformClick();
                // The count is checked again after the valid click: still 1 means extension 102
                // raised no warning, and the form closed with OK.
                ack.Dispose();
                Assert.Equal(1, warnings);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
                Assert.Equal("102", wizard.CurrentSettings.CtiExtension);
            }
        }
    }
}
