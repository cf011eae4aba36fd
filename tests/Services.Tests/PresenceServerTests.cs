/*
 * Tests a presence server reached over .NET remoting, started once by ServicesHost in another
 * AppDomain on a free loopback port. Server() connects on first use and caches the proxy in a
 * static field under a lock, so every test here shares one server. Each test adds its own contact
 * under a distinct first name and number. The tests check that a contact update is pushed to an
 * event subscriber, that a scheduled status is applied when the minute check is forced, and that a
 * bare contact still tracks its earliest scheduled event.
 */
using System;
using System.Reflection;
using System.Threading;
using PresenceCommon;
using TorvoTix.Directory;
using Xunit;
using static PresenceCommon.PresenceSrvrGlu;

/// <summary>
/// xUnit runs the test classes of one collection one after another, not in parallel.
/// </summary>
[Collection("remoting")]
public class PresenceServerTests
{
    /// <summary>
    /// Stays null until a proxy has answered with a non-empty descriptor list; after that it is
    /// reused.
    /// </summary>
    static IPresenceGlue glue;
    static readonly object sync = new object();

    // The presence server as the stand-alone constructor starts it: its own directory service,
    // the database, the presence glue on the remoting port and the handlers.
    static IPresenceGlue Server()
    {
        // Under the lock a second caller waits for the first connect and then takes the cached
        // proxy.
        lock (sync)
        {
            if (glue != null) return glue;
            // Reading Port starts the services domain the first time.
            int port = ServicesHost.Port;
            // The client channel is registered before the proxy is made so that calls and the
            // server's event callbacks have a channel in this domain.
            ServicesHost.RegisterClientChannel();
            // GetObject only builds a proxy; the server may not have registered the URI yet, so
            // the first calls can throw.
            var g = (IPresenceGlue)Activator.GetObject(typeof(IPresenceGlue), "tcp://127.0.0.1:" + port + "/PresenceGlue.binary");
            // Polls up to 200 times at 100 ms, about 20 seconds, swallowing errors; the proxy is
            // kept only once no_op succeeds and StateDescriptors is non-empty.
            for (int i = 0; i < 200; i++)
            {
                try { g.no_op(); if (g.StateDescriptors != null && g.StateDescriptors.Length > 0) { glue = g; break; } }
                catch (Exception) { }
                Thread.Sleep(100);
            }
            Assert.NotNull(glue);
            return glue;
        }
    }

    /// <summary>
    /// Each caller passes a different number so the shared server holds one contact per test; the
    /// id comes from the new ContactItem.
    /// </summary>
    static string AddUser(IPresenceGlue g, string first, string number)
    {
        var user = new ContactItem(new FullName(first, "Tester"), number);
        Assert.True(g.AddContact(user));
        return user.UniqueID;
    }

    [Fact]
    public void APresenceSetByOneClientReachesAnother()
    {
        IPresenceGlue g = Server();
        Assert.Equal(14, g.StateDescriptors.Length);
        string id = AddUser(g, "Ann", "201");

        var wrapper = new GluEventWrapper();
        PresenceContactItem seen = null;
        var got = new ManualResetEvent(false);
        // Updates of other tests' contacts also arrive on the shared server, so only
        // UPDATE_CONTACT for this contact sets the flag.
        wrapper.PresenceClientEvent += (evt, arg) =>
        {
            var item = arg as PresenceContactItem;
            if (evt == PRESENCE_CLIENT_EVENTS.UPDATE_CONTACT && item != null && item.UniqueID == id)
            {
                seen = item;
                got.Set();
            }
        };
        // Unsubscribed in finally so later tests do not call back into this test's handler.
        g.PresenceClientEvent += wrapper.PresenceClientEventHandler;
        try
        {
            PresenceContactItem me = g.GetContact(id);
            var details = new PresenceScheduleItem { Status = PresenceStates.InMeeting, Location = "Room 4", Note = "until noon" };
            me.SetPresence(details, true);
            Assert.True(g.UpdateContact(me));

            // Waits up to 15 seconds for the pushed update.
            Assert.True(got.WaitOne(15000));
            Assert.Equal(PresenceStates.InMeeting, seen.PresenceStatus);
            Assert.Equal(PresenceStates.InMeeting, g.GetContact(id).PresenceStatus);
        }
        finally
        {
            g.PresenceClientEvent -= wrapper.PresenceClientEventHandler;
        }
    }

    [Fact]
    public void AScheduledPresenceIsAppliedByTheMinuteCheck()
    {
        IPresenceGlue g = Server();
        string id = AddUser(g, "Bob", "202");
        PresenceContactItem me = g.GetContact(id);
        // The start lies 300 ms ahead, so the update only queues the event and the status must not
        // change yet.
        me.AddScheduledEvent(new PresenceScheduleItem { Status = PresenceStates.OutToLunch, StartTime = DateTime.Now.AddMilliseconds(300), Title = "lunch" });
        Assert.True(g.UpdateContact(me));
        Assert.NotEqual(PresenceStates.OutToLunch, g.GetContact(id).PresenceStatus);

        // Sleeping 500 ms puts the start in the past; MinuteCheck then runs the server's check at
        // once instead of waiting up to a minute for its timer.
        Thread.Sleep(500);
        ServicesHost.MinuteCheck();

        PresenceContactItem after = g.GetContact(id);
        Assert.Equal(PresenceStates.OutToLunch, after.PresenceStatus);
        // An applied event is taken off the future list.
        Assert.Empty(after.FutureEvents);
    }

    // A contact built bare (as a saved database without a FutureEvents element loads it) and
    // merged with its directory entry, as the server's start does, still queues scheduled events.
    [Fact]
    public void ABareContactMergedWithItsEntryQueuesScheduledEvents()
    {
        var me = new PresenceContactItem();
        me.UpdateLegacy(new ContactItem(new FullName("Cid", "Tester"), "203"));
        // With no events queued, FutureStartTime holds the MAX_DATE sentinel; adding one an hour
        // ahead makes that start the earliest.
        Assert.Equal(PresenceConstants.MAX_DATE, me.FutureStartTime);
        DateTime start = DateTime.Now.AddHours(1);
        me.AddScheduledEvent(new PresenceScheduleItem { Status = PresenceStates.OutToLunch, StartTime = start });
        Assert.Equal(start, me.FutureStartTime);
    }
}
