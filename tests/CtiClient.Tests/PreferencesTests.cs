using System.IO;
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
            client.InitializeForms();
            Assert.False(client.PopupOnCall);

            // The user works in the client's own dialog once its modal loop runs: no other frmPrefs
            // of the process and no polling timer can answer it, and OK is its accept button.
            frmPrefs prefs = Get<frmPrefs>(client, "m_prefs");
            prefs.Shown += delegate
            {
                prefs.BeginInvoke((MethodInvoker)delegate
                {
                    Get<CheckBox>(Get<GeneralPrefs>(client, "genPrefs"), "chkPopup").Checked = true;
                    ((Button)prefs.AcceptButton).PerformClick();
                });
            };
            Assert.True(client.ShowPreferences("General"));

            Assert.True(client.PopupOnCall, "the client applies the change");
            string saved = File.ReadAllText(Path.Combine(work, "UserSettings.xml"));
            Assert.Contains("<PopupOnCall>true</PopupOnCall>", saved);
            client.MainForm.Dispose();
        }
    }
}
