/*
 * End-to-end tests of the presence client. Client creates one PresenceClient for the whole
 * process, waits until it is Ready, and opens a remoting proxy to the same server so tests can add
 * users and read back what the server holds. Each test adds a user with its own number and then
 * drives a dialog. A modal dialog is driven by a WhileShown timer that acts while the call under
 * test blocks; a modeless form is driven by pumping until it appears. Every wait goes through
 * Pump, which processes window messages so timers and form events can run.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PresenceCommon;
using TorvoTix.Directory;
using Xunit;
using static PresenceCommon.PresenceSrvrGlu;

// The presence client against the presence server of the Shared Services host (an AppDomain of
// this process) on a loopback port; the dialogs are driven through their controls as a user would.
[Collection("remoting")]
public class PresenceClientTests
{
    /// <summary>
    /// Shared by all tests and set by Client under sync. glue is assigned only after the client
    /// reports Ready.
    /// </summary>
    static IPresenceGlue glue;
    static PresenceClient.PresenceClient client;
    static readonly object sync = new object();

    // One client for the process, connected to the Shared Services host as the phone client
    // connects; the test reaches the server through the client's own channel.
    static PresenceClient.PresenceClient Client()
    {
        // The lock stops two callers from creating two clients.
        lock (sync)
        {
            if (client != null) return client;
            int port = ServicesHost.Port;
            var c = new PresenceClient.PresenceClient("127.0.0.1", port.ToString());
            // Allows 30 seconds for the first connection; a client that never becomes ready fails
            // whichever test first asks for it.
            Assert.True(Pump(() => c.Ready, 30000));
            // The proxy is made only after the client is ready, so the server is known to be
            // listening.
            glue = (IPresenceGlue)Activator.GetObject(typeof(IPresenceGlue), "tcp://127.0.0.1:" + port + "/PresenceGlue.binary");
            client = c;
            return client;
        }
    }

    static string AddUser(string first, string number)
    {
        // Ensures glue is set before it is used.
        Client();
        var user = new ContactItem(new FullName(first, "Tester"), number);
        Assert.True(glue.AddContact(user));
        // Waits for the server to push the new contact to the client, so tests that read the
        // client's copy do not run ahead of it.
        Assert.True(Pump(() => Client().PresenceContactItems.ContainsKey(user.UniqueID), 10000));
        return user.UniqueID;
    }

    // Runs the windows' messages until the condition holds or the time is up.
    static bool Pump(Func<bool> done, int ms)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!done())
        {
            // Once the deadline is past, returns false without checking done again. With 10000 ms
            // that is at most roughly 500 passes of 20 ms.
            if (DateTime.Now > end) return false;
            // DoEvents lets timers and form events run on this thread while it waits.
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    static T OpenForm<T>() where T : Form => Application.OpenForms.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Single throws unless exactly one control with that name exists anywhere under the form, so a
    /// wrong or duplicated name fails at once.
    /// </summary>
    static C Find<C>(Form form, string name) where C : Control => (C)form.Controls.Find(name, true).Single();

    // Calls step on the windows thread, while a dialog runs, until it returns true.
    static System.Windows.Forms.Timer WhileShown(Func<bool> step)
    {
        // A Windows Forms timer ticks on the thread's message loop, so it keeps firing inside a
        // modal dialog's loop started by the call under test.
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) => { if (step()) timer.Stop(); };
        timer.Start();
        return timer;
    }

    static void Choose(ComboBox box, string text)
    {
        // First throws when no item has the text, so a missing state fails the test at this step.
        int i = Enumerable.Range(0, box.Items.Count).First(n => box.Items[n].ToString() == text);
        box.SelectedIndex = i;
    }

    [Fact]
    public void ANewStateSetInTheDialogReachesTheServerAndTheHostLabel()
    {
        PresenceClient.PresenceClient c = Client();
        string id = AddUser("Set", "2101");
        using (var host = new Form())
        using (var strip = new StatusStrip())
        {
            var label = new ToolStripStatusLabel();
            strip.Items.Add(label);
            host.Controls.Add(strip);
            host.Show();
            // The label becomes the client's display control, so the server's later update can be
            // checked in its text.
            c.UI_Control = label;
            c.CurrentUserID = id;
            string meeting = c.PresenceStateString(PresenceStates.InMeeting);
            // A second client in the process, under its own application name as the Outlook
            // add-in starts one.
            var other = new PresenceClient.PresenceClient("127.0.0.1", ServicesHost.Port.ToString(), "OtherClient");
            Assert.True(Pump(() => other.Ready, 30000));

            var timer = WhileShown(() =>
            {
                var form = OpenForm<PresenceClient.frmSetPresence>();
                // Acts only once the dialog's caption has been set.
                if (form == null || form.Text.Length == 0) return false;
                Choose(Find<ComboBox>(form, "cboState"), meeting);
                Find<ComboBox>(form, "cboLocation").Text = "Room 4";
                Find<TextBox>(form, "txtSpecial").Text = "back at noon";
                Find<Button>(form, "btnOK").PerformClick();
                return true;
            });
            Assert.Equal(DialogResult.OK, c.EditUI(id));
            timer.Dispose();

            PresenceContactItem held = glue.GetContact(id);
            Assert.Equal(PresenceStates.InMeeting, held.PresenceStatus);
            Assert.Equal("Room 4", held.CurrentLocation);
            Assert.Equal("back at noon", held.CurrentNote);
            // The server's update comes back to the client and shows in its label.
            Assert.True(Pump(() => label.Text == meeting, 10000));
            Assert.Equal(PresenceStates.InMeeting, c.CurrentUser.PresenceStatus);
            // The second client must receive the new location too, which shows that the update
            // reaches every client in the process.
            Assert.True(Pump(() => ((PresenceContactItem)other.PresenceContactItems[id]).CurrentLocation == "Room 4", 10000));
            // The second client is shut down and the label detached, because the host form is
            // disposed at the end of the using block while the shared client lives on for later
            // tests.
            other.Shutdown();
            c.UI_Control = null;
        }
    }

    [Fact]
    public void AFuturePresenceScheduledInTheFormReachesTheServerAndIsListed()
    {
        PresenceClient.PresenceClient c = Client();
        string id = AddUser("Plan", "2102");
        string lunch = c.PresenceStateString(PresenceStates.OutToLunch);
        // EditFutureUI returns while the form stays open, so the test waits for the form to become
        // visible and then fills it directly.
        c.EditFutureUI(id, null);
        PresenceClient.frmSetFuturePresence form = null;
        Assert.True(Pump(() => (form = OpenForm<PresenceClient.frmSetFuturePresence>()) != null && form.Visible, 10000));
        Choose(Find<ComboBox>(form, "cboState"), lunch);
        Find<TextBox>(form, "txtTitle").Text = "Team lunch";
        Find<ComboBox>(form, "cboLocation").Text = "Canteen";
        Find<Button>(form, "btnOK").PerformClick();

        Assert.True(Pump(() => glue.GetContact(id).FutureEvents.Count == 1, 10000));
        var item = (PresenceScheduleItem)glue.GetContact(id).FutureEvents[0];
        Assert.Equal(PresenceStates.OutToLunch, item.Status);
        Assert.Equal("Team lunch", item.Title);
        Assert.Equal("Canteen", item.Location);
        Assert.True(item.StartTime > DateTime.Now);
        // The event starts later, so the user's current status must not yet be OutToLunch.
        Assert.NotEqual(PresenceStates.OutToLunch, glue.GetContact(id).PresenceStatus);

        // The list of scheduled events shows it once the server's update is back.
        Assert.True(Pump(() => ((PresenceContactItem)c.PresenceContactItems[id]).FutureEvents.Count == 1, 10000));
        c.ListFutureEvents(id);
        PresenceClient.frmListPresence list = null;
        // Waiting for exactly one row also waits for the grid to be filled. Column 0 holds the
        // title and column 3 the state text.
        Assert.True(Pump(() => (list = OpenForm<PresenceClient.frmListPresence>()) != null && Find<DataGridView>(list, "dgvEvents").Rows.Count == 1, 10000));
        DataGridViewRow row = Find<DataGridView>(list, "dgvEvents").Rows[0];
        Assert.Equal("Team lunch", row.Cells[0].Value);
        Assert.Equal(lunch, row.Cells[3].Value);
        list.Close();
    }

    [Fact]
    public void TheSignedInUserSchedulesWithGreetingsOff()
    {
        PresenceClient.PresenceClient c = Client();
        string id = AddUser("Own", "2103");
        // Making this user the current one takes the form through the signed-in-user path.
        c.CurrentUserID = id;
        c.EditFutureUI(id, null);
        PresenceClient.frmSetFuturePresence form = null;
        Assert.True(Pump(() => (form = OpenForm<PresenceClient.frmSetFuturePresence>()) != null && form.Visible, 10000));
        // Load runs to its end: the forward settings get their first choice.
        Assert.Equal(0, Find<ComboBox>(form, "cbFwdSetting").SelectedIndex);
        Assert.Equal(0, Find<ComboBox>(form, "cbEndFwd").SelectedIndex);
        Find<Button>(form, "btnCancel").PerformClick();
    }

    [Fact]
    public void AStateRenamedInTheStateListReachesTheServer()
    {
        PresenceClient.PresenceClient c = Client();
        // Ticks modulo 10000 varies the name between runs, so the asserts cannot pass on a value
        // left by an earlier run.
        string text = "Gym " + DateTime.Now.Ticks % 10000;
        var timer = WhileShown(() =>
        {
            var form = OpenForm<PresenceClient.frmEditStates>();
            if (form == null) return false;
            var grid = Find<DataGridView>(form, "dgvDetails");
            // Waits until the grid is filled before writing to it.
            if (grid.Rows.Count == 0) return false;
            // The row index equals the state's numeric value, and cell 1 holds the state's text.
            grid.Rows[(int)PresenceStates.UserDefined1].Cells[1].Value = text;
            Find<Button>(form, "btnOK").PerformClick();
            return true;
        });
        // EditStates blocks until the dialog closes; the timer makes the edit from inside it.
        Assert.Equal(DialogResult.OK, c.EditStates());
        timer.Dispose();
        Assert.Equal(text, glue.StateDescriptors[(int)PresenceStates.UserDefined1].Text);
        Assert.Equal(text, c.PresenceStateString(PresenceStates.UserDefined1));
    }
}
