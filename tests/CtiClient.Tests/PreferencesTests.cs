using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.CtiClient;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>Preferences: a change made in the dialog is applied by the client and saved in UserSettings.xml.</summary>
    public class PreferencesTests
    {
        [Fact]
        public void ChangedPageIsAppliedAndSavedInUserSettings()
        {
            string work = StartServer("101,102");
            var client = NewClient(Dev("101"));
            Set(client, "m_appPath", work);
            Set(client, "currentSettings", new UserSettings());
            Set(client, "m_curUser", new CtiUser());
            client.LocalManager = new TorvoTix.CtiServer.CtiManager();
            client.InitializeForms();
            // As LoadPreferences hands the server's transfer and inbound settings to the telephony page, which OK writes back.
            TelPrefs tel = Get<TelPrefs>(client, "telePrefs");
            tel.UseBlindTransfer = client.LocalManager.CurrentSettings.UseBlindTransfer;
            tel.ShowAllInbound = client.LocalManager.CurrentSettings.ShowAllInbound;
            Assert.False(client.PopupOnCall);

            // The user works in the client's own dialog once its modal loop runs: no other frmPrefs
            // of the process and no polling timer can answer it, and OK is its accept button.
            frmPrefs prefs = Get<frmPrefs>(client, "m_prefs");
            prefs.Shown += delegate
            {
                prefs.BeginInvoke((MethodInvoker)delegate
                {
                    Get<CheckBox>(Get<GeneralPrefs>(client, "genPrefs"), "chkPopup").Checked = true;
                    // The voicemail server address too, with no Shared Services (no server manager).
                    Get<TextBox>(Get<VMailPrefs>(client, "vmPrefs"), "txtSvrIp").Text = "127.0.0.1";
                    ((Button)prefs.AcceptButton).PerformClick();
                });
            };
            Assert.True(client.ShowPreferences("General"));

            Assert.True(client.PopupOnCall, "the client applies the change");
            string saved = File.ReadAllText(Path.Combine(work, "UserSettings.xml"));
            Assert.Contains("<PopupOnCall>true</PopupOnCall>", saved);
            Assert.Contains("<BelnetiaAddress>127.0.0.1</BelnetiaAddress>", saved);
            client.MainForm.Dispose();
        }

        [Fact]
        public void ContactManagerThatFailsToStartIsDroppedAndReported()
        {
            // The web pop chosen with no web address: the connector is there but its Initialize refuses.
            var client = new TorvoTix.CtiClient.CtiClient(null);
            UserSettings settings = new UserSettings();
            settings.ScreenPopSettings.ContactMgr = "WebPop";
            Set(client, "currentSettings", settings);
            Set(client, "m_contactMgr", "WebPop");
            Form main = new Form { Text = "Phone" };
            main.Show();
            Set(client, "mainForm", main);
            System.Func<string> told = CatchMessageBox("Phone");
            Call(client, "InitScreenPops", new object());
            Assert.True(WaitFor(() => told() != null), "the failure is shown");
            Assert.Null(client.Crm);
            main.Dispose();
        }

        [Fact]
        public void EveryPageIsListedAndShown()
        {
            StartServer("101,102");
            var client = NewClient(Dev("101"));
            Set(client, "m_appPath", Path.GetTempPath());
            Set(client, "currentSettings", new UserSettings());
            Set(client, "m_curUser", new CtiUser());
            client.LocalManager = new TorvoTix.CtiServer.CtiManager();
            client.InitializeForms();
            frmPrefs prefs = Get<frmPrefs>(client, "m_prefs");
            var pages = Get<System.Collections.Generic.List<IPreferences>>(prefs, "m_pages");
            ListBox list = prefs.Controls.OfType<ListBox>().Single();
            Panel panel = prefs.Controls.OfType<Panel>().Single();
            // The busy-lamp, dialing, phone and voicemail pages among them.
            Assert.Contains(pages, p => p is BLFPrefs);
            Assert.Contains(pages, p => p is DialPrefs);
            Assert.Contains(pages, p => p is PhonePrefs);
            Assert.Contains(pages, p => p is VMailPrefs);
            Assert.Equal(pages.Select(p => p.PreferenceName), list.Items.Cast<string>());

            prefs.Show();
            foreach (IPreferences page in pages)
            {
                prefs.SelectedPref = page.PreferenceName;
                Assert.Same(page, panel.Controls.Cast<Control>().Single());
                Assert.True(((Control)page).Visible, page.PreferenceName);
            }
            prefs.Close();
            client.MainForm.Dispose();
        }
    }
}
