/*
 * Exercises call control directly on the server's devices: dial, answer, hold, consultation
 * transfer, conference, park, and a caller giving up. Devices are looked up by number in
 * CtiManager.CurrentDevices. The class is in the Cti collection, so it shares a CtiFixture and its
 * tests don't run in parallel with the rest of that collection. Watch records the states and
 * removals a device reports through its events. Each test acts on one device and then waits on
 * another device's Watch for the expected state. Busy waits until a device shows Busy before it
 * answers, drops or transfers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Xunit;

namespace CtiServer.Tests
{
    /// <summary>
    /// Calls through the CTI devices that CtiManager opened on the TAPI stand-in (the objects
    /// OpenDevice hands a licensed client), with the call-state events they raise.
    /// </summary>
    [Collection("Cti")]
    public class CallTests
    {
        readonly CtiFixture cti;
        public CallTests(CtiFixture cti) { this.cti = cti; }

        /// <summary>
        /// Events can arrive on other threads, so States and Last are updated under a lock on
        /// States, and Removed is changed with Interlocked.
        /// </summary>
        class Watch
        {
            public readonly List<CallStates> States = new List<CallStates>();
            public CallDescriptor Last;
            public int Removed;
            public Watch(SelteLioDevice dev)
            {
                dev.CallStateChange += d => { lock (States) { States.Add(d.State); Last = d; } };
                dev.RemoveCall += h => Interlocked.Increment(ref Removed);
            }
            /// <summary>An idle call is taken off the device, which reports it as removed.</summary>
            public bool WaitRemoved()
            {
                // Up to 100 waits of 50 ms, about five seconds, before giving up.
                for (int i = 0; i < 100 && Removed == 0; i++) Thread.Sleep(50);
                return Removed > 0;
            }
            public void Clear() { lock (States) States.Clear(); }
            /// <summary>
            /// Matches a state seen at any time since creation or the last Clear, so tests call
            /// Clear first when that state may already be in the list.
            /// </summary>
            public bool WaitFor(CallStates s)
            {
                for (int i = 0; i < 100; i++)
                {
                    lock (States) if (States.Contains(s)) return true;
                    Thread.Sleep(50);
                }
                return false;
            }
        }

        /// <summary>Waits until the device has taken the call up as its active call.</summary>
        static void Busy(SelteLioDevice dev)
        {
            // Gives up quietly after 100 tries of 20 ms; a device still not Busy is left for the
            // next assertion to catch.
            for (int i = 0; i < 100 && dev.Descriptor.CurrentState != DeviceStates.Busy; i++)
                Thread.Sleep(20);
        }

        static SelteLioDevice Dev(string number)
        {
            // First throws if no current device has that number.
            return CtiManager.CurrentDevices.Cast<SelteLioDevice>().First(d => d.Descriptor.Number == number);
        }

        [Fact]
        public void DialAnswerHoldAndDrop()
        {
            SelteLioDevice a = Dev("101"), b = Dev("102");
            var wa = new Watch(a); var wb = new Watch(b);
            a.dial("102");
            Assert.True(wb.WaitFor(CallStates.Offering), "102 rings");
            Assert.True(wa.WaitFor(CallStates.Ringback), "101 hears ringback");
            Busy(b);
            b.answer();
            Assert.True(wa.WaitFor(CallStates.Connected));
            Assert.True(wb.WaitFor(CallStates.Connected));
            a.hold();
            Assert.True(wa.WaitFor(CallStates.OnHold));
            // The handle comes from the last descriptor 101 reported, the one for the hold, and is
            // passed to unhold.
            int held = wa.Last.Handle;
            // Cleared so the Connected seen before the hold cannot satisfy the next wait.
            wa.Clear();
            a.unhold(held);
            Assert.True(wa.WaitFor(CallStates.Connected), "the held call is taken back");
            wb.Clear();
            Busy(a);
            a.drop();
            Assert.True(wa.WaitRemoved(), "101 hangs up");
            Assert.True(wb.WaitFor(CallStates.Disconnected));
            b.drop();
        }

        /// <summary>
        /// Returns with both ends Connected, or fails the test if either end doesn't get there.
        /// </summary>
        static void Connect(SelteLioDevice from, Watch wf, SelteLioDevice to, Watch wt, string number)
        {
            from.dial(number);
            Assert.True(wt.WaitFor(CallStates.Offering), number + " rings");
            Busy(to);
            to.answer();
            Assert.True(wf.WaitFor(CallStates.Connected));
            Assert.True(wt.WaitFor(CallStates.Connected));
        }

        [Fact]
        public void ConsultationTransferJoinsTheOtherTwoParties()
        {
            SelteLioDevice a = Dev("103"), b = Dev("104"), c = Dev("105");
            var wa = new Watch(a); var wb = new Watch(b); var wc = new Watch(c);
            Connect(a, wa, b, wb, "104");
            a.setupTransfer("105");
            Assert.True(wc.WaitFor(CallStates.Offering), "105 rings for the consultation");
            Busy(c);
            c.answer();
            Assert.True(wc.WaitFor(CallStates.Connected));
            Busy(a);
            a.completeTransfer();
            Assert.True(wa.WaitRemoved(), "the transferring party leaves");
            // Clearing 104's states first means the Disconnected seen next can only come from 105
            // hanging up.
            wb.Clear();
            c.drop();
            Assert.True(wb.WaitFor(CallStates.Disconnected), "104 was joined to 105");
            b.drop();
        }

        [Fact]
        public void ConferenceAddsAThirdParty()
        {
            SelteLioDevice a = Dev("106"), b = Dev("107"), d = Dev("108");
            var wa = new Watch(a); var wb = new Watch(b); var wd = new Watch(d);
            Connect(a, wa, b, wb, "107");
            a.setupConference("108");
            Assert.True(wd.WaitFor(CallStates.Offering), "108 rings for the conference");
            Busy(d);
            d.answer();
            Assert.True(wd.WaitFor(CallStates.Connected));
            wa.Clear();
            // addToConference must succeed, and 106 must then report both Conferenced and
            // Connected.
            Assert.True(a.addToConference());
            Assert.True(wa.WaitFor(CallStates.Conferenced), "108 joins the conference");
            Assert.True(wa.WaitFor(CallStates.Connected), "the conference call is connected");
            wb.Clear(); wd.Clear();
            a.drop();
            Assert.True(wb.WaitFor(CallStates.Disconnected));
            Assert.True(wd.WaitFor(CallStates.Disconnected));
            b.drop();
            d.drop();
        }

        [Fact]
        public void ParkedCallIsTakenOutOfTheOrbitAtAnotherExtension()
        {
            SelteLioDevice a = Dev("109"), b = Dev("110"), c = Dev("101");
            var wa = new Watch(a); var wb = new Watch(b); var wc = new Watch(c);
            var orbit = new List<ParkChangeArgs>();
            ((CALTETIXDevice)c).IsOpen = true; // as OpenDevice leaves it for a licensed client
            // Orbit changes are collected from 101, the extension that later picks up, which is
            // marked open on the line above.
            c.ParkOrbitChanged += p => { lock (orbit) orbit.Add(p); };
            Connect(a, wa, b, wb, "110");
            Busy(a);
            // 109 parks its call with 110 in orbit 1.
            a.park("1");
            Assert.True(wa.WaitRemoved(), "the parking extension is free again");
            for (int i = 0; i < 100 && orbit.Count == 0; i++) Thread.Sleep(50);
            // The first change must show orbit 1 in use, parked by 109 with 110 waiting.
            Assert.Equal(new object[] { 1, ParkOrbitState.Used, "109", "110" }, new object[] { orbit[0].Orbit, orbit[0].State, orbit[0].Parker, orbit[0].Parked });
            Assert.Equal(0, c.unpark("1"));
            Assert.True(wc.WaitFor(CallStates.Connected), "101 takes the call out of orbit 01");
            // Waits for a second orbit event, the one from 101's pickup.
            for (int i = 0; i < 100 && orbit.Count == 1; i++) Thread.Sleep(50);
            Assert.Equal(new object[] { ParkOrbitState.Disconnected, "101" }, new object[] { orbit[1].State, orbit[1].Unparker });
            wc.Clear();
            b.drop();
            Assert.True(wc.WaitFor(CallStates.Disconnected), "110 was joined to 101");
            // 101 hangs up and is marked closed again below, so later tests find it as the fixture
            // left it.
            c.drop();
            ((CALTETIXDevice)c).IsOpen = false;
        }

        [Fact]
        public void CallerGivingUpTakesTheRingingCallAway()
        {
            SelteLioDevice a = Dev("102"), b = Dev("103");
            var wa = new Watch(a); var wb = new Watch(b);
            a.dial("103");
            Assert.True(wb.WaitFor(CallStates.Offering));
            // Busy first, so the drop applies to 102's outgoing call while 103 is still ringing.
            Busy(a);
            a.drop();
            Assert.True(wb.WaitRemoved(), "103 keeps no call once 102 hangs up");
        }
    }
}
