/*
 * Saves the client's user settings as a named profile through the profile window and checks that
 * the profile comes back through the client's IProfilesManager. The client gets a new CtiManager
 * and a UserSettings with two changed values. An action is queued for the save dialog before the
 * save handler is called. Retrieval runs after the window is disposed, so it reads only what the
 * manager stored.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.CtiClient;
using TorvoTix.CtiServer;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>Profiles: the profile window saves the client's settings through CtiManager and lists and loads them back.</summary>
    public class ProfileTests
    {
        [Fact]
        public void ProfileSavedFromTheWindowIsListedAndLoadsBack()
        {
            StartServer("101,102");
            var client = NewClient(Dev("101"));
            Set(client, "m_manager", new CtiManager());
            UserSettings settings = new UserSettings();
            settings.PopupOnCall = true;
            settings.CurrentEdge = "Bottom";
            Set(client, "currentSettings", settings);

            using (frmProfiles win = new frmProfiles(client))
            {
                win.Show();
                Application.DoEvents();
                // The queued action fills the first combo box of frmSaveProfile and clicks its OK
                // button; it is set up before btnSave_Click so it is ready when the dialog opens.
                Answer<frmSaveProfile>(f =>
                {
                    f.Controls.OfType<ComboBox>().First().Text = "Front desk";
                    f.Controls.OfType<Button>().First(b => b.DialogResult == DialogResult.OK).PerformClick();
                });
                Call(win, "btnSave_Click", win, System.EventArgs.Empty);

                Assert.Contains("Front desk", ((ElriNia.IProfilesManager)client.CTIManager).ProfileNames);
                ListView list = Get<ListView>(win, "lvProfiles");
                Assert.Equal("Front desk", list.Items[0].Text);
            }

            SharedProfile loaded = (SharedProfile)((ElriNia.IProfilesManager)client.CTIManager).RetrieveProfile("Front desk", typeof(SharedProfile));
            Assert.True(loaded.User_Settings.PopupOnCall);
            Assert.Equal("Bottom", loaded.User_Settings.CurrentEdge);
            // No device settings were given, so the stored Cyg_Settings carries an empty
            // extension.
            Assert.Equal(string.Empty, loaded.Cyg_Settings.Extension);
        }
    }
}
