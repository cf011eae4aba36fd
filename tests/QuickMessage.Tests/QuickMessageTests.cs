/*
 * Runs the quick-message and chat services in a fresh AppDomain and talks to them over .NET
 * Remoting on loopback. Join defines a user, logs it in and attaches a QMsgListener fed by a UDP
 * receiver. The listener's events reach the test thread through ManualResetEvents, which Wait
 * blocks on for up to 10 s. One test hands a received message to the real message window and
 * checks that its button sends the reply back to the sender. Dispose shuts every receiver down and
 * then unloads the domain.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using Xunit;

namespace QuickMessage.Tests
{
    /// <summary>
    /// The quick-message and chat services hosted in their own AppDomain on 127.0.0.1, and clients
    /// that log in, listen through the UDP wake-up and send, as the phone client does.
    /// </summary>
    public class QuickMessageTests : IDisposable
    {
        private readonly AppDomain domain;
        private readonly int port;
        /// <summary>
        /// Every receiver that Join opens, kept so Dispose can shut each one down.
        /// </summary>
        private readonly List<UdpEventReceiver> receivers = new List<UdpEventReceiver>();

        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own service domain
        /// and port.
        /// </summary>
        public QuickMessageTests()
        {
            ServiceHost.RegisterClientChannel();
            port = ServiceHost.StartInNewDomain(out domain);
        }

        public void Dispose()
        {
            // Receivers are shut down before the domain they listen to is unloaded.
            foreach (UdpEventReceiver r in receivers)
                r.Shutdown();
            AppDomain.Unload(domain);
        }

        private IQMsgService Service(string uri)
        {
            // Activator.GetObject only builds a proxy; nothing is sent until the first call, so a
            // wrong uri fails there.
            return (IQMsgService)Activator.GetObject(typeof(IQMsgService), "tcp://127.0.0.1:" + port + "/" + uri);
        }

        private class Party
        {
            internal QMsgUser User;
            internal IQMsgClient Client;
            internal QMsgListener Listener;
        }

        /// <summary>Defines the user, logs it in and listens for its events, as the client does.</summary>
        private Party Join(IQMsgService svc, string name)
        {
            // AddUser must come before Login, because Login returns null for a user the service
            // has not defined, as the second test shows. The receiver must initialize before
            // Monitor hooks the listener to the new client.
            Party p = new Party();
            p.User = new QMsgUser();
            p.User.Name = name;
            svc.AddUser(p.User);
            UdpEventReceiver receiver = new UdpEventReceiver("127.0.0.1", port, 0);
            Assert.True(receiver.Initialize());
            receivers.Add(receiver);
            p.Client = svc.Login(p.User, "CtiPhone");
            p.Listener = new QMsgListener(receiver);
            p.Listener.Monitor(p.Client);
            return p;
        }

        private static T Wait<T>(ManualResetEvent done, Func<T> value)
        {
            // Asserts the event was set within 10 s before reading the value, so a missed event
            // fails with this message rather than with a null dereference later.
            Assert.True(done.WaitOne(10000), "no event within 10 s");
            return value();
        }

        [Fact]
        public void QuickMessageIsWokenUpShownAndAnsweredWithATemplateReply()
        {
            IQMsgService svc = Service("RPQMsgSvc");
            Party alice = Join(svc, "201");
            Party bob = Join(svc, "202");
            Assert.Equal(2, svc.ActiveUsers.Count);

            QMsgMessage received = null;
            QMsgUser from = null;
            ManualResetEvent gotMsg = new ManualResetEvent(false);
            // The handlers run on the listener's thread, and their fields are read only after the
            // event has been set.
            bob.Listener.MsgReceived += (s, m) => { from = s; received = m; gotMsg.Set(); };
            string reply = null;
            QMsgUser replier = null;
            ManualResetEvent gotReply = new ManualResetEvent(false);
            alice.Listener.ReplyReceived += (s, o, r) => { replier = s; reply = r; gotReply.Set(); };

            // A template with prompts from the service's defaults, sent to bob.
            QMsgMessage msg = null;
            // Takes the first of the service's default templates that has exactly two prompts; the
            // NotNull below fails if there is none.
            foreach (QMsgMessage t in alice.Client.MessageTemplates)
                if (t.Prompts.Count == 2) { msg = t; break; }
            Assert.NotNull(msg);
            msg.Recipients.Add(bob.User);
            alice.Client.SendMessage(msg);

            Wait(gotMsg, () => received);
            Assert.Equal("201", from.Name);
            Assert.Equal(msg.Text, received.Text);

            // Bob's message window shows it; its first prompt button sends that prompt back.
            using frmMessage frm = new frmMessage(bob.Client);
            frm.messages.Add(received);
            frm.Show();
            Assert.Contains("201", frm.Text);
            Assert.Equal(msg.Text, frm.Controls["label1"].Text);
            // Controls looked up by key finds direct children only, so the buttons are reached
            // through groupBox1; with two prompts, nsButton2 stays disabled.
            Button first = (Button)frm.Controls["groupBox1"].Controls["nsButton5"];
            Assert.True(first.Enabled);
            Assert.False(frm.Controls["groupBox1"].Controls["nsButton2"].Enabled);
            first.PerformClick();

            Wait(gotReply, () => reply);
            // The reply is the prompt text, it comes from Bob (202), and the window has taken the
            // message off its queue.
            Assert.Equal(msg.Prompts[0], reply);
            Assert.Equal("202", replier.Name);
            Assert.Equal(0, frm.messages.Count);
        }

        [Fact]
        public void UndefinedUserIsNotLoggedInAndLogoutEndsTheSession()
        {
            IQMsgService svc = Service("RPQMsgSvc");
            QMsgUser stranger = new QMsgUser();
            stranger.Name = "299";
            // Logging in a user that was never added returns null instead of a client.
            Assert.Null(svc.Login(stranger, "CtiPhone"));

            Party alice = Join(svc, "201");
            Assert.Equal(1, svc.ActiveUsers.Count);
            // Logging out with the application name moves the user from the active list to the
            // inactive list.
            svc.Logout(alice.User, "CtiPhone");
            Assert.Equal(0, svc.ActiveUsers.Count);
            Assert.Equal(1, svc.InactiveUsers.Count);
        }

        [Fact]
        public void UserMonitorHearsOthersLogInAndOut()
        {
            IQMsgService svc = Service("RPQMsgSvc");
            Party alice = Join(svc, "201");
            List<string> seen = new List<string>();
            ManualResetEvent loggedOut = new ManualResetEvent(false);
            // Locked because the events arrive on the listener's thread while the test thread
            // later copies the list.
            alice.Listener.UserLoggedIn += u => { lock (seen) seen.Add("in " + u.Name); };
            alice.Listener.UserLoggedOut += u => { lock (seen) seen.Add("out " + u.Name); loggedOut.Set(); };
            // Monitoring starts after Alice's own login, so only Bob's login and logout are
            // expected.
            alice.Listener.MonitorUsers(svc);

            Party bob = Join(svc, "202");
            // Uses the Logout overload without an application name.
            svc.Logout(bob.User);
            Assert.Equal(new[] { "in 202", "out 202" }, Wait(loggedOut, () => { lock (seen) return seen.ToArray(); }));
        }

        [Fact]
        public void ChatServiceRelaysAMessageBetweenTwoUsers()
        {
            IQMsgService chat = Service("RPChatSvc");
            Party alice = Join(chat, "201");
            Party bob = Join(chat, "202");

            QMsgMessage received = null;
            ManualResetEvent gotMsg = new ManualResetEvent(false);
            bob.Listener.MsgReceived += (s, m) => { received = m; gotMsg.Set(); };
            // No Sender is set here; the relayed message still arrives with the sender's name,
            // 201.
            QMsgMessage msg = new QMsgMessage("Hello Bob");
            msg.Recipients.Add(bob.User);
            alice.Client.SendMessage(msg);

            Assert.Equal("Hello Bob", Wait(gotMsg, () => received).Text);
            Assert.Equal("201", received.Sender.Name);
        }

        [Fact]
        public void ChatUserStaysLoggedInUntilItsLastApplicationLogsOut()
        {
            IQMsgService chat = Service("RPChatSvc");
            Party alice = Join(chat, "201");
            // A second login from another application returns a client with the same UniqueID.
            IQMsgClient again = chat.Login(alice.User, "Outlook");
            Assert.Equal(alice.Client.UniqueID, again.UniqueID);

            // The user stays active until the last of its two applications has logged out.
            chat.Logout(alice.User, "CtiPhone");
            Assert.Equal(1, chat.ActiveUsers.Count);
            chat.Logout(alice.User, "Outlook");
            Assert.Equal(0, chat.ActiveUsers.Count);
        }
    }
}
