using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using ChatDB;
using ElriNia;
using CtiClientCommon;
using TorvoTix.CtiClient;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using Xunit;
using static CtiClient.Tests.C4Session;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>Quick messages and IM chat between two clients through the Shared Services, with the chat history kept in ChatHistory.db.</summary>
    public class ChatTests
    {
        /// <summary>The Shared Services' chat part in its own AppDomain, hosted as its InitService hosts it.</summary>
        public class ChatHost : MarshalByRefObject
        {
            public int Start()
            {
                var channel = NewChannel("SharedServices");
                ChannelServices.RegisterChannel(channel, false);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(ChatService), "RPChatSvc", WellKnownObjectMode.Singleton);
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(QMsgServiceImpl), "RPQMsgSvc", WellKnownObjectMode.Singleton);
                ChatService.Initialize();
                QMsgServiceImpl.Initialize();
                return new Uri(channel.GetUrlsForUri("RPChatSvc")[0]).Port;
            }
        }

        private static IQMsgService Service(int port, string uri)
        {
            return (IQMsgService)Activator.GetObject(typeof(IQMsgService), "tcp://127.0.0.1:" + port + "/" + uri);
        }

        /// <summary>
        /// What CompleteStartup gives a client, in a work folder of its own: logged in to quick messages and chat;
        /// then its main window (the console) is up, so the service events are handed to its thread.
        /// </summary>
        private static Client ClientOn(string number, int port, string work, List<Action> undo)
        {
            Client c = NewClient(Dev(number));
            c.CygnusSettings = new CygSettings { PhoneType = "DT700", WindowMode = GuiMode.Window, License = LicenseMode.None }; // no presence server here
            Set(c, "currentSettings", new UserSettings());
            Set(c, "m_enableQMsg", true);
            UdpEventReceiver receiver = new UdpEventReceiver("127.0.0.1", port, 0);
            Assert.True(receiver.Initialize());
            Set(c, "m_evtReceiver", receiver);
            Set(c, "m_qmserver", Service(port, "RPQMsgSvc"));
            Set(c, "m_chatSvc", Service(port, "RPChatSvc"));
            LogUtil.WorkingFolder = System.IO.Path.Combine(work, number); // the chat history lives there
            System.IO.Directory.CreateDirectory(LogUtil.WorkingFolder);
            Assert.True(c.loginQuickMessage(true));
            Assert.True(c.loginChat(true, true));
            LogUtil.WorkingFolder = work;
            Form main = c.SwitchView();
            main.Show();
            undo.Add(main.Dispose);
            undo.Add(() => { c.loginChat(false, true); c.loginQuickMessage(false); receiver.Shutdown(); });
            return c;
        }

        /// <summary>Clients on 201 and 202, both logged in to the Shared Services' quick messages and chat.</summary>
        private static void TwoClients(Action<Client, Client, string> job)
        {
            ClientChannel();
            AppDomain domain = AppDomain.CreateDomain("SharedServices" + Guid.NewGuid(), null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            List<Action> undo = new List<Action>();
            try
            {
                ChatHost host = (ChatHost)domain.CreateInstanceFromAndUnwrap(typeof(ChatHost).Assembly.Location, typeof(ChatHost).FullName);
                int port = host.Start();
                string work = StartServer("201,202");
                foreach (string uri in new[] { "RPQMsgSvc", "RPChatSvc" })
                    foreach (string n in new[] { "201", "202" })
                        Service(port, uri).AddUser(new QMsgUser { Name = n }); // as the service's user sync adds them
                job(ClientOn("201", port, work, undo), ClientOn("202", port, work, undo), work);
            }
            finally
            {
                foreach (Action done in Enumerable.Reverse(undo))
                    done();
                AppDomain.Unload(domain);
            }
        }

        /// <summary>A window the UI thread made: that thread paints it, and it is up.</summary>
        private static bool Painted(Form f)
        {
            return f != null && !f.InvokeRequired && f.Visible;
        }

        [Fact]
        public void ChatBetweenTwoClientsRunsBothWaysAndLandsInBothHistories()
        {
            TwoClients((a, b, work) =>
            {
                ChatClient chatA = Get<ChatClient>(a, "m_chatClient"), chatB = Get<ChatClient>(b, "m_chatClient");
                Assert.True(WaitFor(() => chatA.IsAvailable("202")));

                // 201 opens the chat chooser from its menu; it lists the online users of the directory but itself.
                ContactList extensions = new ContactList();
                extensions.Add(new ContactItem(new FullName("Ann", "Hill"), "201"));
                extensions.Add(new ContactItem(new FullName("Bob", "Lane"), "202"));
                Set(a, "m_extensions", extensions);
                string[] listed = null;
                Answer<frmImChoose>(f =>
                {
                    ListView users = Get<ListView>(f, "lvUsers");
                    listed = users.Items.Cast<ListViewItem>().Select(i => ((QMsgUser)i.Tag).Name).ToArray();
                    users.Items[0].Selected = true;
                    Get<Button>(f, "btnOk").PerformClick();
                });
                a.ShowChatWindow();
                Assert.Equal(new[] { "202" }, listed);
                frmChat2 winA = Get<System.Collections.IEnumerable>(chatA, "m_sessions").Cast<frmChat2>().Single();
                // 202 accepts the invitation (no invite prompt by default), and 201's window opens for typing.
                Assert.True(WaitFor(() => Get<TextBox>(winA, "txtMessage").Enabled), "the invitation is accepted");
                frmChat2 winB = Get<System.Collections.IEnumerable>(chatB, "m_sessions").Cast<frmChat2>().Single();
                Assert.Equal("201", winB.OtherParty.Name);
                Assert.True(Painted(winA) && Painted(winB));

                foreach (var turn in new[] { Tuple.Create(winA, winB, "201: Hello from 201"), Tuple.Create(winB, winA, "202: Hello from 202") })
                {
                    Get<TextBox>(turn.Item1, "txtMessage").Text = turn.Item3.Substring(5);
                    Get<Button>(turn.Item1, "btnSend").PerformClick();
                    Assert.True(WaitFor(() => Get<TextBox>(turn.Item2, "txtHistory").Text.Contains(turn.Item3)), turn.Item3);
                }
                winA.Close();
                winB.Close();

                // Each client's ChatHistory.db holds the ended session with both lines.
                foreach (string n in new[] { "201", "202" })
                {
                    ChatSql db = new ChatSql(System.IO.Path.Combine(work, n, "ChatHistory.db"));
                    ChatSession kept = Assert.Single(db.FetchAllSessions(false));
                    Assert.Equal(new[] { "Hello from 201", "Hello from 202" }, db.FetchMessages(kept).Select(m => m.Message).OrderBy(t => t).ToArray());
                }
            });
        }

        [Fact]
        public void ChatEndedWhileLoggedOutKeepsEveryEarlierSessionWhenHistoryIsNotLimited()
        {
            string work = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "chathist-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(work);
            LogUtil.WorkingFolder = work;
            ChatSql db = new ChatSql(System.IO.Path.Combine(work, "ChatHistory.db"));
            foreach (string party in new[] { "202", "203" })
            {
                ChatSession old = new ChatSession(0, party);
                db.CreateSession(old);
                db.EndSession(old);
            }
            // No chat service to log in to, so the chat client has no message client; history limiting is off.
            ChatClient chat = new ChatClient(null, null, new QMsgUser { Name = "201" });
            Get<IMSettings>(chat, "m_settings").LimitHistory = false;
            ChatSession current = new ChatSession(0, "204");
            Get<ChatSql>(chat, "m_db").CreateSession(current);
            current.Messages.Add(new ChatMessage(0, "204", "Hello"));
            Get<List<ChatSession>>(chat, "m_currentChats").Add(current);

            chat.EndChat(new QMsgUser { Name = "204" });
            Assert.Equal(new[] { "202", "203", "204" }, db.FetchAllSessions(false).Select(s => s.Originator).ToArray());
        }

        [Fact]
        public void QuickMessageIsShownInTheOtherClientAndItsTemplateReplyReachesTheSender()
        {
            TwoClients((a, b, work) =>
            {
                // 201 sends the first template to 202 from the send dialog (its templates as LoadPreferences sets them up).
                Set(a, "m_qmData", new QDataMsg());
                a.QuickMessageData.SetupDefaults();
                QMsgMessage template = a.QuickMessageData.MessageTemplates[0];
                // The dialog lists only the users 201 knows to be logged in: 202's login reaches it as a service event.
                Assert.True(WaitFor(() => a.QuickMessageProcessing.QMsgUsers.Find("202") != null), "202's login reaches 201");
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
                t.Tick += delegate
                {
                    frmAttndMessage d = Application.OpenForms.OfType<frmAttndMessage>().FirstOrDefault(x => x.Visible);
                    if (d == null || !Get<Button>(d, "btnSend").Enabled)
                        return; // Send is enabled by the dialog's first timer tick
                    t.Dispose();
                    Get<ComboBox>(d, "cbMessage").SelectedIndex = 0;
                    Get<Button>(d, "btnSend").PerformClick();
                };
                t.Start();
                a.QuickMessageProcessing.BeginMessage("202");
                CallTableEntry sent = (CallTableEntry)Assert.Single(a.CallEntries);

                // 202's window shows it; its first reply button answers.
                frmMessage shown = null;
                Assert.True(WaitFor(() => (shown = Application.OpenForms.OfType<frmMessage>().FirstOrDefault()) != null && Painted(shown)));
                Assert.Equal(template.Text, Get<Label>(shown, "label1").Text);
                Control reply = Get<Control>(shown, "nsButton5");
                typeof(Control).GetMethod("OnClick", Any).Invoke(reply, new object[] { EventArgs.Empty });
                Assert.False(shown.Visible);
                Assert.True(WaitFor(() => sent.ReplyReceived), "the reply reaches 201");
                Assert.Equal(template.Prompts[0], sent.ResponseText);
                shown.Dispose();
            });
        }
    }
}
