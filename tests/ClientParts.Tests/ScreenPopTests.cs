/*
 * Tests PopPrefs, the screen-pop settings page, and the connectors CrmFactory.CreateConnector
 * builds from its settings. Client builds a mock client from UserSettings and a licence. The pop
 * flags are copied at setup, so later changes to the settings are not seen through the mock. The
 * web-pop and plug-in tests write registry keys for the user and the machine. Each checks first
 * that its key is absent, then removes it in a finally block with its temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.UI;
using ACTPlugin;
using CrmIntegration;
using CtiClientCommon;
using ElriNia;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using Moq;
using Xunit;

namespace ClientParts.Tests
{
    /// <summary>Screen pop (054): the settings page, and the connectors the client makes from them.</summary>
    public class ScreenPopTests
    {
        static Mock<ICtiClient> Client(UserSettings settings, LicenseMode licence)
        {
            Mock<ICtiClient> client = new Mock<ICtiClient>();
            client.Setup(c => c.CurSettings).Returns(settings);
            client.Setup(c => c.CurrentLicense).Returns(licence);
            client.Setup(c => c.CygnusSettings).Returns(new CygSettings());
            // Returns(value) captures the flag's value at this point.
            client.Setup(c => c.PopAllCalls).Returns(settings.ScreenPopSettings.PopAllCalls);
            client.Setup(c => c.PopAnswer).Returns(settings.ScreenPopSettings.PopAnswer);
            client.Setup(c => c.PopExternalCalls).Returns(settings.ScreenPopSettings.PopExternalCalls);
            return client;
        }

        /// <summary>
        /// Reads a private instance field by reflection; the overload below reads a static one.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void SettingsPageShowsTheSavedChoiceAndGivesBackTheNewOne()
        {
            UserSettings settings = new UserSettings();
            settings.ScreenPopSettings.ContactMgr = "WebPop";
            settings.ScreenPopSettings.PopAnswer = true;
            settings.ScreenPopSettings.PopExternalCalls = true;
            using (PopPrefs page = new PopPrefs())
            {
                page.Owner = Client(settings, LicenseMode.EnhanceCrm).Object;
                page.Initialize();
                Assert.Equal("WebPop", page.ContactManager);
                Assert.True(page.PopAnswer);
                // PopExternalCalls in the settings is shown as PopExternalOnly on the page.
                Assert.True(page.PopExternalOnly);

                // The user picks ACT! and pop on ringing; the client reads the page back after OK.
                ComboBox providers = Field<ComboBox>(page, "cbProvider");
                // Index 1 of the provider list is the connector ContactManager reports as "ACT"
                // after UpdatePreferences.
                providers.SelectedIndex = 1;
                page.PopRinging = true;
                // Choosing pop on ringing leaves pop on answer off, as the reads after
                // UpdatePreferences show.
                Assert.True(page.UpdatePreferences());
                Assert.Equal("ACT", page.ContactManager);
                Assert.True(page.PopRinging);
                Assert.False(page.PopAnswer);
                // CrmFactory's private static CrmSettings is the same settings object the page
                // edits, not a copy.
                Assert.Same(settings.ScreenPopSettings, Field<PopSettings>(typeof(CrmFactory), "CrmSettings", true));

                // Cancel goes back to what OK last kept.
                providers.SelectedIndex = 0;
                page.PopAnswer = true;
                // CancelChanges restores the values last kept by UpdatePreferences, so the index 0
                // choice and PopAnswer are dropped.
                page.CancelChanges();
                Assert.Equal("ACT", page.ContactManager);
                Assert.True(page.PopRinging);
            }
        }

        /// <summary>
        /// isStatic only selects this overload; its value is not read.
        /// </summary>
        static T Field<T>(Type t, string name, bool isStatic)
        {
            return (T)t.GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        }

        [Fact]
        public void WithoutTheLicenceOnlyTheFirstTwoConnectorsAreOffered()
        {
            UserSettings settings = new UserSettings();
            settings.ScreenPopSettings.ContactMgr = "WebPop";
            using (PopPrefs page = new PopPrefs())
            {
                // With licence 0 the provider list holds three items, and the saved WebPop choice
                // is not selected, so ContactManager reads NONE.
                page.Owner = Client(settings, 0).Object;
                page.Initialize();
                Assert.Equal(3, Field<ComboBox>(page, "cbProvider").Items.Count);
                // A saved connector beyond them is not selected.
                Assert.Equal(PopPrefs.NONE, page.ContactManager);
            }
        }

        [Fact]
        public void WebPopOpensTheAddressWithTheCallersDigits()
        {
            string dir = Path.Combine(Path.GetTempPath(), "webpop-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "browser.sh"), output = Path.Combine(dir, "url.txt");
            // The script writes its first argument, the URL it is launched with, to url.txt.
            File.WriteAllText(script, "echo \"$1\" > \"" + output + "\"\n");
            const string key = @"Software\Classes\http\shell\open\command";
            bool had = Registry.CurrentUser.OpenSubKey(key) != null;
            // The test refuses to run over an existing http handler for the user, since the
            // finally block deletes the key tree.
            Assert.False(had, "a browser is already registered for this user");
            try
            {
                // The default browser, as the registry names it: the stand-in writes the URL it is given.
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                    k.SetValue(null, "\"/bin/sh\" \"" + script + "\" \"%1\"");
                UserSettings settings = new UserSettings();
                settings.ScreenPopSettings.ContactMgr = "WebPop";
                settings.ScreenPopSettings.WebAddress = "http://crm.example/find?phone=%ID&src=pbx";
                ContactMapper web = CrmFactory.CreateConnector(Client(settings, 0).Object, settings.ScreenPopSettings);
                Assert.True(web.Initialize());
                // %ID in the address is replaced by the caller's number with +, spaces,
                // parentheses and hyphens dropped: "+81 (3) 1234-5678#" gives "81312345678#".
                Assert.True(web.ShowContact("+81 (3) 1234-5678#", null));
                Stopwatch sw = Stopwatch.StartNew();
                // Waits up to five seconds for the launched script to write the file.
                while (!File.Exists(output) && sw.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);
                Assert.Equal("http://crm.example/find?phone=81312345678#&src=pbx", File.ReadAllText(output).Trim());
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\http", false);
                System.IO.Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WebPopWithoutAnAddressDoesNotStart()
        {
            UserSettings settings = new UserSettings();
            settings.ScreenPopSettings.ContactMgr = "WebPop";
            ContactMapper web = CrmFactory.CreateConnector(Client(settings, 0).Object, settings.ScreenPopSettings);
            // With no WebAddress set, Initialize fails and ShowContact does not pop.
            Assert.False(web.Initialize());
            Assert.False(web.ShowContact("201", null));
        }

        [Fact]
        public void ActLookupGetsTheContactsNameFromThePluginOverUdp()
        {
            // ACT! installed with the plug-in in its Plugins folder (HKLM\SOFTWARE\ACT\Install).
            string dir = Path.Combine(Path.GetTempPath(), "act-" + Guid.NewGuid().ToString("N"));
            // The plug-in assembly is copied into a Plugins folder under a temporary install path,
            // which InstallPath points to; the key must not exist beforehand.
            System.IO.Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
            File.Copy(typeof(DtermPlugin).Assembly.Location, Path.Combine(dir, "Plugins", "DtermACTPlugin.dll"));
            const string install = @"SOFTWARE\ACT\Install";
            Assert.Null(Registry.LocalMachine.OpenSubKey(install));
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(install))
                k.SetValue("InstallPath", dir);
            // One contact in the framework, with a business phone that the lookup should match.
            ActFramework framework = new ActFramework();
            Contact c = new Contact("Jane Smith");
            c["BUSINESS_PHONE"] = "0312345678";
            framework.Contacts.Add(c);
            ActApplication app = new ActApplication(framework);
            DtermPlugin plugin = new DtermPlugin();
            ContactMapper act = null;
            try
            {
                // Loading the plug-in and logging on come first; the loop then waits up to five
                // seconds for the Port setting under DtermAssistant/ACTPlugin to be written.
                plugin.OnLoad(app);
                app.Logon();
                Stopwatch sw = Stopwatch.StartNew();
                while (Interaction.GetSetting("DtermAssistant", "ACTPlugin", "Port", "") == "" && sw.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);

                UserSettings settings = new UserSettings();
                settings.ScreenPopSettings.ContactMgr = "ACT";
                act = CrmFactory.CreateConnector(Client(settings, 0).Object, settings.ScreenPopSettings);
                // The connector must see the plug-in as Available and initialize, and it is given
                // a call entry list before any lookup.
                Assert.True(act.Available);
                Assert.True(act.Initialize());
                act.CallEntries = new CallEntryList();
                CallTableEntry known = new CallTableEntry(new CallDescriptor());
                CallTableEntry unknown = new CallTableEntry(new CallDescriptor());
                // An unmatched number and the known business phone are looked up. The known entry
                // gets the contact's name and is marked displayed, and the unknown one stays
                // without a name.
                act.FindContact("0399999999", unknown);
                act.ShowContact("0312345678", known);
                sw.Restart();
                while (string.IsNullOrEmpty(known.ContactName) && sw.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);
                Assert.Equal("Jane Smith", known.ContactName);
                Assert.True(string.IsNullOrEmpty(unknown.ContactName));
                Assert.True(known.entryDisplayed);
            }
            finally
            {
                // Torn down in reverse order of setup: the connector, the logon and the plug-in,
                // then the registry tree and the folder.
                if (act != null) act.Shutdown();
                app.Logoff();
                plugin.OnUnLoad();
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ACT", false);
                System.IO.Directory.Delete(dir, true);
            }
        }
    }
}
