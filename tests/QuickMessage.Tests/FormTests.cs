/*
 * Drives the quick-message window and the send dialog as WinForms forms. It finds their controls
 * by name and presses their buttons with PerformClick. The window test queues two messages,
 * answers the first with typed text and closes on the second, then checks what a recording client
 * was handed. The dialog tests build one dialog with three users and one template, wait for its
 * Send button to enable, then check the message it builds. A WinForms timer lets the test drive
 * the modal check list that the dialog's "To..." button opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using Xunit;

namespace QuickMessage.Tests
{
    /// <summary>
    /// The message window and the send dialog under Xvfb. The window answers through a client that
    /// records the replies it is handed.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// Stands in for the client the window replies through. SendReply keeps every reply in call
        /// order, and most other members return fixed values or do nothing. SendMessage and
        /// AddSurrogate throw NotSupportedException, so any call to them fails the test.
        /// </summary>
        private class RecordingClient : IQMsgClient
        {
            internal readonly List<string> Replies = new List<string>();
            public void SendReply(QMsgMessage original, string reply) { Replies.Add(reply); }
            public string UniqueID { get { return null; } }
            public string Name { get { return null; } }
            public QMsgUser User { get { return null; } }
            public DateTime LastPingTime { get { return DateTime.Now; } }
            public QMsgList MessageTemplates { get { return null; } }
            public void SendMessage(QMsgMessage msg) { throw new NotSupportedException(); }
            public void Ping() { }
            public void Ping(string appName) { }
            public UdpEventSource AddSurrogate(Guid id, IPEndPoint ep) { throw new NotSupportedException(); }
            public void RemoveSurrogate(Guid id) { }
        }

        /// <summary>
        /// Builds a user whose Name is the extension and whose Description is the display name; the
        /// dialog lists Name 202 with Description Bob as "Bob - 202".
        /// </summary>
        private static QMsgUser User(string name, string desc)
        {
            QMsgUser u = new QMsgUser();
            u.Name = name;
            u.Description = desc;
            return u;
        }

        /// <summary>
        /// Searches every nested control, not only direct children. The [0] throws
        /// IndexOutOfRangeException when no control has that name, so a renamed control fails the
        /// test at once.
        /// </summary>
        private static Control Find(Control form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void MessageWindowSendsTypedReplyThenNoResponseOnCloseAndHidesWhenDone()
        {
            RecordingClient client = new RecordingClient();
            using frmMessage frm = new frmMessage(client);
            QMsgMessage first = new QMsgMessage("Line 1 is for you");
            first.Sender = User("201", "Alice");
            first.Prompts.Add("OK");
            QMsgMessage second = new QMsgMessage("Lunch is here");
            second.Sender = User("203", "");
            second.IgnoreResponse = true;
            frm.messages.Add(first);
            frm.messages.Add(second);
            frm.Show();
            // Height while the reply box is showing, kept so the shrink can be checked once the
            // no-response message comes up.
            int tall = frm.Height;
            Assert.Contains("Alice", frm.Text);
            Assert.True(Find(frm, "groupBox2").Visible);

            // The text typed into tbResponse is what nsButton1 sends as the reply to the first
            // message.
            Find(frm, "tbResponse").Text = "Take a message";
            ((Button)Find(frm, "nsButton1")).PerformClick();
            // The next message comes up; it wants no response, so the reply box goes.
            Assert.Equal("Lunch is here", Find(frm, "label1").Text);
            Assert.Contains("203", frm.Text);
            Assert.False(Find(frm, "groupBox2").Visible);
            Assert.True(frm.Height < tall);

            // Closing while the second message is still showing sends the localized NoResponse
            // text for it, even though that message was marked IgnoreResponse.
            frm.Close();
            Assert.Equal(new[] { "Take a message", Constants.Strings.GetString("NoResponse") }, client.Replies);
            // Close only hides the window here; it stays undisposed.
            Assert.False(frm.IsDisposed);
            Assert.False(frm.Visible);
        }

        /// <summary>
        /// Builds the send dialog with three users, one template with two prompts and Destination
        /// "202", which puts Bob alone in the party list.
        /// </summary>
        private static frmAttndMessage NewDialog()
        {
            frmAttndMessage dlg = new frmAttndMessage();
            QMsgUserList users = new QMsgUserList();
            users.Add(User("202", "Bob"));
            users.Add(User("201", "Alice"));
            users.Add(User("203", ""));
            dlg.Users = users;
            QMsgList templates = new QMsgList();
            QMsgMessage t = new QMsgMessage("Call <name> now");
            t.Prompts.Add("OK");
            t.Prompts.Add("Later");
            templates.Add(t);
            dlg.Templates = templates;
            dlg.Destination = "202";
            dlg.Show();
            // Send is enabled by the dialog's first timer tick after it shows.
            DateTime until = DateTime.Now.AddSeconds(5);
            // Pumps messages for at most 5 s so the dialog's timer can tick, and returns whether
            // or not Send became enabled.
            while (!Find(dlg, "btnSend").Enabled && DateTime.Now < until)
                Application.DoEvents();
            return dlg;
        }

        [Fact]
        public void SendDialogAddsRecipientsFromTheCheckListAndSendsTheTemplatePrompts()
        {
            using frmAttndMessage dlg = NewDialog();
            ListBox parties = (ListBox)Find(dlg, "lbParties");
            Assert.Equal(new object[] { "Bob - 202" }, parties.Items.Cast<object>().ToArray());
            ComboBox cb = (ComboBox)Find(dlg, "cbMessage");
            cb.SelectedIndex = 0;
            // Choosing the template fills tbResponse2 with its second prompt, "Later".
            Assert.Equal("Later", Find(dlg, "tbResponse2").Text);

            // The "To..." button opens the check list; tick Alice and press OK.
            using Timer timer = new Timer();
            timer.Interval = 100;
            // Clicking label1 shows the check list modally, and PerformClick does not return until
            // the list closes. This WinForms timer keeps ticking inside that modal loop, so its
            // handler can find the open list, tick Alice and press the accept button.
            timer.Tick += delegate
            {
                frmChkList chk = Application.OpenForms.OfType<frmChkList>().FirstOrDefault();
                if (chk == null) return;
                // Stopped before acting, so a later tick cannot work the list a second time.
                timer.Stop();
                // Bob is already ticked because he is in the party list.
                Assert.True(chk.CheckedList.GetItemChecked(chk.CheckedList.Items.IndexOf("Bob - 202")));
                chk.CheckedList.SetItemChecked(chk.CheckedList.Items.IndexOf("Alice - 201"), true);
                ((Button)chk.AcceptButton).PerformClick();
            };
            timer.Start();
            ((Button)Find(dlg, "label1")).PerformClick();
            // Bob plus Alice.
            Assert.Equal(2, parties.Items.Count);

            ((Button)Find(dlg, "btnSend")).PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
            QMsgMessage msg = dlg.Message;
            Assert.Equal("Call <name> now", msg.Text);
            // The recipients come back as Alice then Bob, not in the order they were ticked.
            Assert.Equal(new[] { "201", "202" }, msg.Recipients.Cast<QMsgUser>().Select(u => u.Name).ToArray());
            Assert.Equal(new[] { "OK", "Later" }, msg.Prompts.Cast<string>().ToArray());
            Assert.False(msg.IgnoreResponse);
        }

        [Fact]
        public void SendDialogWithoutResponseSendsOnlyOk()
        {
            using frmAttndMessage dlg = NewDialog();
            ((ComboBox)Find(dlg, "cbMessage")).SelectedIndex = 0;
            ((RadioButton)Find(dlg, "rbNoResp")).Checked = true;
            ((Button)Find(dlg, "btnSend")).PerformClick();
            Assert.True(dlg.Message.IgnoreResponse);
            // With rbNoResp checked, the template's OK and Later prompts are replaced by the
            // single localized OK string, and IgnoreResponse is set.
            Assert.Equal(new[] { Constants.Strings.GetString("OK") }, dlg.Message.Prompts.Cast<string>().ToArray());
        }
    }
}
