using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using PbxXml;
using PresenceCommon;
using TorvoTix.CtiClient;
using TorvoTix.QuickMessage;
using Xunit;
using static CtiClient.Tests.C4Session;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// InUC mode on the UniCorn UC server and PBX XML stand-ins: sign-in, buddies' presence, the
    /// presence window, IM chat between two signed-in users, and a refused password.
    /// </summary>
    public class InUcTests
    {
        /// <summary>A client on the extension's device in InUC mode, signed in as OpenDevice signs it in.</summary>
        private static Client InUcClient(string number, string user, string password, int xmlPort, List<Action> undo, out bool signedIn)
        {
            Client c = NewClient(Dev(number));
            c.CygnusSettings.ServerIP = "127.0.0.1";
            c.CygnusSettings.XmlPort = xmlPort;
            c.CygnusSettings.UserName = user;
            c.CygnusSettings.Password = password;
            Form main = new Form();
            main.Show();
            undo.Add(main.Dispose);
            c.MainForm = main;
            Set(c, "currentSettings", new UserSettings());
            c.SetInUcMode(true);
            c.UcInfoOnly = true; // the start's reading of Config.ini when it has no [Features] UcInfoOnly
            signedIn = (bool)Call(c, "StartInUc");
            undo.Add(() => Call(c, "StopInUc"));
            return c;
        }

        private static PresenceContactItem Contact(Client c, string number)
        {
            return c.PresenceClient.PresenceContactItems.Values.Cast<PresenceContactItem>().Single(p => p.Number == number);
        }

        [Fact]
        public void SignedInUsersSeeEachOthersPresenceSetTheirOwnAndChat()
        {
            List<Action> undo = new List<Action>();
            UniCornServer.Server uc = new UniCornServer.Server(new Dictionary<string, string> { { "alice", "secret" }, { "bob", "secret2" } });
            int ucPort = uc.Start(0);
            undo.Add(uc.Stop);
            // The PBX's data as shipped, its block 1020 giving this UC server's port.
            PbxDatabase db = new PbxDatabase(null);
            db.Process(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PbxXml.data.xml")));
            db.Process("<put><mb mb='1020'><i i='14'><k k='0'>" + ucPort + "</k></i></mb></put>");
            PbxXmlServer pbx = new PbxXmlServer(0, "PBX_USER_PLACEHOLDER", "PBX_PASSWORD_PLACEHOLDER", db);
            undo.Add(pbx.Dispose);
            try
            {
                StartServer("101,102");
                bool signedIn;
                Client alice = InUcClient("101", "alice", "secret", pbx.Port, undo, out signedIn);
                Assert.True(signedIn);
                Client bob = InUcClient("102", "bob", "secret2", pbx.Port, undo, out signedIn);
                Assert.True(signedIn);
                Assert.IsType<InUcHandler>(alice.QuickMessageClient);

                // The views open the presence client; each adds the other to its busy lamps from the
                // directory, which hands the device's name (the UC user) on.
                alice.CreatePresenceClient();
                bob.CreatePresenceClient();
                Assert.True(alice.PresenceReady && bob.PresenceReady);
                alice.AddToBlf(alice.GetDevices().FindByNumber("102").Name);
                bob.AddToBlf(bob.GetDevices().FindByNumber("101").Name);

                // Bob sets his own presence through the presence window; it shows at Alice's.
                Answer<frmInUcPresence>(f =>
                {
                    ComboBox state = Get<ComboBox>(f, "cbState");
                    state.SelectedIndex = state.Items.IndexOf(bob.PresenceClient.PresenceStateString(PresenceStates.InMeeting));
                    Get<TextBox>(f, "txtNote").Text = "Back at three";
                    Get<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, bob.PresenceClient.EditUI(bob.PresenceClient.CurrentUserID, null));
                Assert.True(WaitFor(() => Contact(alice, "102").PresenceStatus == PresenceStates.InMeeting), "bob's presence reaches alice");
                Assert.Equal("Back at three", Contact(alice, "102").CurrentNote);

                // Alice's directory (LoadPreferences reads it) is the PBX's; she starts an IM with Bob, who accepts; her line arrives in his window.
                string[] listed = null;
                Answer<frmImChoose>(f =>
                {
                    ListView users = Get<ListView>(f, "lvUsers");
                    listed = users.Items.Cast<ListViewItem>().Select(i => ((QMsgUser)i.Tag).Name).ToArray();
                    users.Items[0].Selected = true;
                    Get<Button>(f, "btnOk").PerformClick();
                });
                Set(alice, "m_localDir", new TorvoTix.Directory.DirectoryService()); // as Initialize makes it
                Call(alice, "InitDirectory");
                Assert.IsType<ContactDirInUc>(alice.CompanyDirectory);
                alice.ShowChatWindow();
                Assert.Equal(new[] { "102" }, listed);
                ChatClient chatA = Get<ChatClient>(alice, "m_chatClient"), chatB = Get<ChatClient>(bob, "m_chatClient");
                frmChat2 winA = Get<System.Collections.IEnumerable>(chatA, "m_sessions").Cast<frmChat2>().Single();
                TextBox line = Get<TextBox>(winA, "txtMessage");
                Assert.True(WaitFor(() => line.Enabled), "the invitation is accepted");
                frmChat2 winB = Get<System.Collections.IEnumerable>(chatB, "m_sessions").Cast<frmChat2>().Single();
                line.Text = "Hello Bob";
                Get<Button>(winA, "btnSend").PerformClick();
                TextBox shown = Get<TextBox>(winB, "txtHistory");
                Assert.True(WaitFor(() => shown.Text.Contains("Hello Bob")), "the IM shows in bob's window");
                winA.Close();
                winB.Close();

                // A wrong password is refused, and the user is told so.
                Func<string> told = CatchMessageBox(Constants.Strings.GetString("WindowTitle_US"));
                Client mallory = InUcClient("102", "bob", "guess", pbx.Port, undo, out signedIn);
                Assert.False(signedIn);
                Assert.Equal(Constants.Strings.GetString("LoginError"), told());
                Assert.Null(mallory.QuickMessageClient);
                // Signing in again, Alice's own entry takes the presence that the server holds for her, 0: none set;
                // a sign-in again that the server refuses is refused.
                InUcHandler again = (InUcHandler)alice.QuickMessageClient;
                Assert.True(again.Login("alice", "secret", "101", 0));
                Assert.Equal(PresenceStates.Unknown, again.PresenceUser.PresenceStatus);
                Assert.False(again.Login("alice", "guess", "101", 0));
            }
            finally
            {
                foreach (Action done in Enumerable.Reverse(undo))
                    done();
            }
        }

        [Fact]
        public void APbxNameThatDoesNotResolveFailsTheStart()
        {
            Assert.False(new InUcHandler("pbx.invalid", 1, null, new Client(null)).Initialize());
        }

        [Fact]
        public void SoftphoneNumberEditedInTheDirectoryGoesToItsOwnUsersSetting()
        {
            // Bob, the PBX's only UC user, sits at its index 1; the settings hold index 0 (another extension's) and 1.
            PbxDatabase db = new PbxDatabase(null);
            db.Process("<put><mb mb='2057'><i i='1'><k k='0'>bob</k><k k='2'>Lane</k><k k='3'>Bob</k><k k='40'>102</k></i></mb>"
                + "<mb mb='2059'><i i='0'><k k='0'>100</k><k k='4'>100</k><k k='5'>200</k></i><i i='1'><k k='0'>102</k><k k='4'>102</k><k k='5'>202</k></i></mb></put>");
            using (PbxXmlServer pbx = new PbxXmlServer(0, "PBX_USER_PLACEHOLDER", "PBX_PASSWORD_PLACEHOLDER", db))
            {
                ContactDirInUc dir = (ContactDirInUc)new InUcHandler("127.0.0.1", pbx.Port, null, new Client(null) { UcInfoOnly = false }).Directory;
                TorvoTix.Directory.ContactItem bob = dir.GetEntries()[0];
                Assert.Equal("202", bob.AlternateNumbers[0].Number); // the Softphone number, from Bob's own setting
                bob.AlternateNumbers[0].Number = "302";

                dir.UpdateEntry(bob);

                Assert.Equal(new[] { "200", "302" }, new XmlProWrapper("127.0.0.1", pbx.Port).GetUserSettings().Select(u => u.SoftphoneExt));
            }
        }

        [Fact]
        public void InfoOnlyDirectoryRefreshedKeepsItsUsersAndNumberTypes()
        {
            // Bob has a setting with a deskset and a softphone extension; info-only mode reads no settings.
            PbxDatabase db = new PbxDatabase(null);
            db.Process("<put><mb mb='2057'><i i='0'><k k='0'>bob</k><k k='2'>Lane</k><k k='3'>Bob</k><k k='40'>102</k></i></mb>"
                + "<mb mb='2059'><i i='0'><k k='0'>bob</k><k k='4'>112</k><k k='5'>202</k></i></mb></put>");
            using (PbxXmlServer pbx = new PbxXmlServer(0, "PBX_USER_PLACEHOLDER", "PBX_PASSWORD_PLACEHOLDER", db))
            {
                ContactDirInUc dir = (ContactDirInUc)new InUcHandler("127.0.0.1", pbx.Port, null, new Client(null) { UcInfoOnly = true }).Directory;

                TorvoTix.Directory.ContactItem bob = dir.Refresh().Cast<TorvoTix.Directory.ContactItem>().Single();

                Assert.Equal("102", bob.Number); // the user record's extension, not the setting's deskset
                // The edit form offers the directory's number types: those the entries carry.
                Assert.Equal(bob.AlternateNumbers.Cast<TorvoTix.Directory.AlternateNumber>().Select(a => a.Type), dir.AlternateTypes.Cast<string>());
            }
        }
    }
}
