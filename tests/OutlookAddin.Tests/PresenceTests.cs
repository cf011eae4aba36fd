/*
 * Tests the Outlook add-in's presence features against the presence server of the Shared Services
 * host, reached over .NET remoting. Each test opens Outlook with the add-in through
 * OutlookWithAddin, with CTI enabled and connecting turned off. It then grants an extension's
 * device, creates a fresh presence user for that extension, and grants presence so the add-in's
 * presence client connects. The asserts read the user's future events back from the server and the
 * ribbon state from the add-in's private fields.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using PresenceCommon;
using TorvoTix.Directory;
using Xunit;
using static PresenceCommon.PresenceSrvrGlu;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OutlookAddin.Tests
{
    /// <summary>Presence and the calendar, against the presence server of the Shared Services host (Services.Tests/Remoting.cs).</summary>
    public class PresenceTests
    {
        /// <summary>
        /// Ribbon control ID clicked below to open the set-future-presence dialog.
        /// </summary>
        private const string SET_PRESENCE = "7908567a-6bfe-4cf0-8c12-abeefcd67335";
        /// <summary>
        /// Add-in settings XML: CTI enabled and started automatically, with external pops and
        /// shared services turned off.
        /// </summary>
        private const string CTI = "<CtiEnabled>true</CtiEnabled><AutoStart>true</AutoStart><PopExternal>false</PopExternal><UseSharedServices>false</UseSharedServices>";
        /// <summary>
        /// Flags file content that sets ConnectEnabled to false.
        /// </summary>
        private const string NO_CONNECT = "[Flags]\nConnectEnabled=false\n";
        private static IPresenceGlue s_glue;

        private static IPresenceGlue Glue
        {
            get
            {
                if (s_glue != null) return s_glue;
                PhoneSide.Start();
                IPresenceGlue g = (IPresenceGlue)Activator.GetObject(typeof(IPresenceGlue), "tcp://127.0.0.1:" + ServicesHost.Port + "/PresenceGlue.binary");
                // The proxy is cached only after the server answers with a non-empty
                // StateDescriptors. It retries up to 200 times at 100 ms (about 20 seconds) and
                // treats exceptions as not ready yet. If the server never answers, the getter
                // returns null.
                for (int i = 0; i < 200 && s_glue == null; i++)
                {
                    try { if (g.StateDescriptors.Length > 0) s_glue = g; }
                    catch (Exception) { }
                    if (s_glue == null) Thread.Sleep(100);
                }
                return s_glue;
            }
        }

        /// <summary>A presence user for the extension, the only one under its number.</summary>
        private static string User(string ext)
        {
            // Removing every contact with this number first keeps the new user the only match,
            // even after earlier runs.
            foreach (PresenceContactItem c in Glue.PresenceContactList.Values)
                if (c.Number == ext) Glue.RemoveContact(c.UniqueID);
            ContactItem user = new ContactItem(new FullName("Outlook", "Tester"), ext);
            Assert.True(Glue.AddContact(user));
            return user.UniqueID;
        }

        private static PresenceScheduleItem Item(string foreignId, PresenceStates state)
        {
            // Start and return times one and two hours ahead place the item among the contact's
            // FutureEvents.
            return new PresenceScheduleItem { ForeignID = foreignId, Status = state, Title = foreignId, StartTime = DateTime.Now.AddHours(1), ReturnTime = DateTime.Now.AddHours(2) };
        }

        [Fact]
        public void AnAppointmentShowsItsPresenceFromTheServerAndItemsOfGoneAppointmentsAreDropped()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, NO_CONNECT))
            {
                o.GrantDevice("103");
                string id = User("103");
                Outlook.AppointmentItem appt = o.Appointment("Review");
                PresenceContactItem me = Glue.GetContact(id);
                // One event is tied to the appointment's EntryID and one to an ID that matches no
                // Outlook item; after the sync, only the first is expected to remain.
                me.AddScheduledEvent(Item(appt.EntryID, PresenceStates.InMeeting));
                me.AddScheduledEvent(Item("deleted-in-outlook", PresenceStates.OutToLunch));
                Assert.True(Glue.UpdateContact(me));

                o.GrantPresence(ServicesHost.Port);
                // once ready, the add-in syncs the schedule with the calendar
                Assert.True(Util.PumpUntil(() => Glue.GetContact(id).FutureEvents.Count == 1, 10000));
                Assert.Equal(appt.EntryID, ((PresenceScheduleItem)Glue.GetContact(id).FutureEvents[0]).ForeignID);

                // Opening the appointment in an inspector makes the ribbon show that appointment's
                // presence state.
                ADXHost.InspectorActivate(o.Module, o.App.Inspectors.Add(appt), "Calendar");
                ADXRibbonButton state = (ADXRibbonButton)Util.Field(o.Module, "RBtnPresenceState");
                Assert.True(state.Enabled);
                // The button's image index equals the state's numeric value, and its caption is
                // the server's descriptor text for that state.
                Assert.Equal((int)PresenceStates.InMeeting, state.Image);
                Assert.Equal(Glue.StateDescriptors[(int)PresenceStates.InMeeting].Text, state.Caption);
            }
        }

        /// <summary>Outlook as it answers a call from a thread other than its own: with an error.</summary>
        private sealed class OwnThreadOutlook : Outlook._Application
        {
            private readonly Outlook._Application m_app;
            /// <summary>
            /// The thread that constructs the wrapper, here the test's thread, counts as Outlook's
            /// own.
            /// </summary>
            private readonly Thread m_thread = Thread.CurrentThread;
            internal OwnThreadOutlook(Outlook._Application app) { m_app = app; }
            public Outlook.Explorers Explorers { get { return m_app.Explorers; } }
            public Outlook.Inspectors Inspectors { get { return m_app.Inspectors; } }
            public Outlook.Explorer ActiveExplorer() { return m_app.ActiveExplorer(); }
            public Outlook.Inspector ActiveInspector() { return m_app.ActiveInspector(); }
            public Outlook.NameSpace GetNamespace(string type)
            {
                // Only GetNamespace checks the thread; the other members forward to Outlook
                // without checking.
                if (Thread.CurrentThread != m_thread) throw new InvalidOperationException("Outlook called off its thread");
                return m_app.GetNamespace(type);
            }
        }

        [Fact]
        public void TheCalendarSyncReadsOutlookOnOutlooksOwnThread()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, NO_CONNECT))
            {
                o.GrantDevice("103");
                string id = User("103");
                PresenceContactItem me = Glue.GetContact(id);
                me.AddScheduledEvent(Item("deleted-in-outlook", PresenceStates.OutToLunch));
                Assert.True(Glue.UpdateContact(me));

                // After this swap, any off-thread calendar read throws. The stale event can then
                // be dropped only if the sync reads Outlook on this thread.
                o.Module.HostApplication = new OwnThreadOutlook(o.App);
                o.GrantPresence(ServicesHost.Port);
                // Zero future events means the deleted-in-outlook item was removed after the
                // calendar was read.
                Assert.True(Util.PumpUntil(() => Glue.GetContact(id).FutureEvents.Count == 0, 10000));
            }
        }

        [Fact]
        public void PresenceSetOnAnAppointmentGoesIntoTheScheduleWhenSavedAndLeavesWhenDeleted()
        {
            using (OutlookWithAddin o = new OutlookWithAddin(CTI, NO_CONNECT))
            {
                o.GrantDevice("104");
                string id = User("104");
                o.GrantPresence(ServicesHost.Port);
                Outlook.AppointmentItem appt = o.Appointment("Team lunch");
                ADXHost.InspectorActivate(o.Module, o.App.Inspectors.Add(appt), "Calendar");

                string lunch = (string)Util.Call(o.Client, "GetPresenceStateString", PresenceStates.OutToLunch);
                // The dialog opens modally inside the Click below, so a UI timer on this thread
                // finds it, picks the entry whose text matches the lunch state, and presses OK.
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
                t.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x is PresenceClient.frmSetFuturePresence);
                    if (f == null || !f.Visible) return;
                    // The timer is stopped first so that a later tick cannot act on the dialog
                    // again while it closes.
                    t.Stop();
                    ComboBox box = (ComboBox)f.Controls.Find("cboState", true)[0];
                    box.SelectedIndex = Enumerable.Range(0, box.Items.Count).First(n => box.Items[n].ToString() == lunch);
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                };
                t.Start();
                // Click returns once the dialog has been answered, and the ribbon caption already
                // shows the chosen state before anything is saved.
                Assert.True(ADXHost.Click(o.Module, SET_PRESENCE));
                t.Dispose();
                Assert.Equal(lunch, ((ADXRibbonButton)Util.Field(o.Module, "RBtnPresenceState")).Caption);

                // Saving the appointment puts one item in the server's schedule, carrying the
                // EntryID, state, subject and start time; Single also proves there is only one
                // item.
                ADXHost.SaveItem(appt);
                PresenceScheduleItem held = Glue.GetContact(id).FutureEvents.Cast<PresenceScheduleItem>().Single();
                Assert.Equal(appt.EntryID, held.ForeignID);
                Assert.Equal(PresenceStates.OutToLunch, held.Status);
                Assert.Equal("Team lunch", held.Title);
                Assert.Equal(appt.Start, held.StartTime);

                // Deleting the appointment is expected to remove its schedule item again.
                ADXHost.DeleteItem(appt);
                Assert.Empty(Glue.GetContact(id).FutureEvents);
            }
        }
    }
}
