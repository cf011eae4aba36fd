using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using ChatDB;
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
    /// <summary>IM chat between two clients through the Shared Services chat service, with the history kept in ChatHistory.db.</summary>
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
                ChatService.Initialize();
                return new Uri(channel.GetUrlsForUri("RPChatSvc")[0]).Port;
            }
        }

        /// <summary>What CompleteStartup and LoadPreferences give a client before it logs in to chat.</summary>
        private static Client ChatClientOn(string number, int port, IQMsgService svc, List<Action> undo)
        {
            Client c = NewClient(Dev(number));
            Form main = new Form();
            main.Show(); // the main window is up, so the service events are handed to its thread
            undo.Add(main.Dispose);
            c.MainForm = main;
            Set(c, "currentSettings", new UserSettings());
            UdpEventReceiver receiver = new UdpEventReceiver("127.0.0.1", port, 0);
            Assert.True(receiver.Initialize());
            Set(c, "m_evtReceiver", receiver);
            Set(c, "m_chatSvc", svc);
            Assert.True(c.loginChat(true, true));
            undo.Add(() => { c.loginChat(false, true); receiver.Shutdown(); });
            return c;
        }

        [Fact]
        public void MessageTypedInOneClientArrivesInTheOthersChatWindowAndHistory()
        {
            ClientChannel();
            AppDomain domain = AppDomain.CreateDomain("SharedServices" + Guid.NewGuid(), null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            List<Action> undo = new List<Action>();
            try
            {
                ChatHost host = (ChatHost)domain.CreateInstanceFromAndUnwrap(typeof(ChatHost).Assembly.Location, typeof(ChatHost).FullName);
                int port = host.Start();
                IQMsgService svc = (IQMsgService)Activator.GetObject(typeof(IQMsgService), "tcp://127.0.0.1:" + port + "/RPChatSvc");
                StartServer("201,202");
                foreach (string n in new[] { "201", "202" })
                    svc.AddUser(new QMsgUser { Name = n }); // as the service's SyncChatUsers adds IM users

                Client a = ChatClientOn("201", port, svc, undo);
                Client b = ChatClientOn("202", port, svc, undo);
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
                TextBox line = Get<TextBox>(winA, "txtMessage");
                // 202 accepts the invitation (no invite prompt by default), and 201's window opens for typing.
                Assert.True(WaitFor(() => line.Enabled), "the invitation is accepted");
                frmChat2 winB = Get<System.Collections.IEnumerable>(chatB, "m_sessions").Cast<frmChat2>().Single();
                Assert.Equal("201", winB.OtherParty.Name);

                line.Text = "Hello from 201";
                Get<Button>(winA, "btnSend").PerformClick();

                TextBox shown = Get<TextBox>(winB, "txtHistory");
                Assert.True(WaitFor(() => shown.Text.Contains("201: Hello from 201")), "the message shows in 202's window");
                ChatSession session = Get<List<ChatSession>>(chatB, "m_currentChats").Single();
                ChatMessage kept = chatB.FetchMessages(session).Single();
                Assert.True(kept.IsInbound);
                Assert.Equal("Hello from 201", kept.Message);
                winA.Close();
                winB.Close();
            }
            finally
            {
                foreach (Action done in Enumerable.Reverse(undo))
                    done();
                AppDomain.Unload(domain);
            }
        }
    }
}
