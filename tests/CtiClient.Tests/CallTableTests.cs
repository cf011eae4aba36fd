/*
 * Drives the client engine's call table without a window, by setting private fields and calling
 * private handlers through reflection. Each test builds a client at extension 201 with a
 * four-digit dial plan and Bob Smith at 1234. It then feeds CallDescriptor objects to
 * CallStateChange and checks CallEntries and the UpdateCallTable and RemoveCallEntry events. One
 * test puts a recording proxy in place of the phone device to see which device call a row click
 * makes, and two check how SetDisplayName names a row.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.Directory;
using Xunit;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// Rules of the client engine that need no window: the call table follows the device's
    /// call-state events, and rows are named for display from the numbers and the directory.
    /// </summary>
    public class CallTableTests
    {
        /// <summary>
        /// Covers public and non-public instance members, since the fields and handlers the tests
        /// use are private.
        /// </summary>
        private static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, Any).SetValue(o, value);
        }

        private static object Call(object o, string method, params object[] args)
        {
            try
            {
                // The method is found by name alone, so an overloaded name would throw
                // AmbiguousMatchException instead of being chosen by argument types.
                return o.GetType().GetMethod(method, Any).Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the handler's own exception, so a failing call shows its real cause
                // instead of the reflection wrapper.
                throw ex.InnerException;
            }
        }

        /// <summary>A client as the start creates it, at extension 201 with one directory entry, 1234 Bob Smith.</summary>
        private static Client NewClient(out ContactItem bob)
        {
            Client client = new Client(null);
            DeviceDescriptor dev = new DeviceDescriptor();
            dev.Number = "201";
            Set(client, "m_devDesc", dev);
            // Four digits matches Bob's number 1234; the display-name test expects the dialled
            // 5551234 to be named from its last four digits, 1234.
            Set(client, "m_dialPlanLength", 4);
            ContactList extensions = new ContactList();
            bob = new ContactItem(new FullName("Bob", "Smith"), "1234");
            extensions.Add(bob);
            Set(client, "m_extensions", extensions);
            return client;
        }

        /// <summary>
        /// Only caller ID and state are set, so a later event for the same call must copy the first
        /// descriptor's Handle.
        /// </summary>
        private static CallDescriptor Inbound(string callerId, CallStates state)
        {
            CallDescriptor call = new CallDescriptor();
            call.CallerID = callerId;
            call.State = state;
            return call;
        }

        [Fact]
        public void RingingCallGetsRowNamedFromDirectory()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            List<int[]> updates = new List<int[]>();
            client.UpdateCallTable += delegate(int start, int end) { updates.Add(new int[] { start, end }); };

            CallDescriptor call = Inbound("1234", CallStates.Offering);
            Call(client, "CallStateChange", call);

            Assert.Single(client.CallEntries);
            // The new row is at index 0, so the raised range runs from 0 to 0.
            Assert.Contains(updates, u => u[0] == 0 && u[1] == 0);
            // The handler writes the directory name onto the descriptor itself, not only onto the
            // row.
            Assert.Equal(bob.Name.ToString(), call.CallerName);
        }

        [Fact]
        public void StateEventsOfKnownCallUpdateTheSameRow()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            CallDescriptor call = Inbound("1234", CallStates.Offering);
            Call(client, "CallStateChange", call);

            CallDescriptor answered = Inbound("1234", CallStates.Connected);
            // Sharing the handle marks this as the known call; the table still has one row
            // afterwards.
            answered.Handle = call.Handle;
            int raised = 0;
            client.UpdateCallTable += delegate(int start, int end) { raised++; };
            Call(client, "CallStateChange", answered);

            Assert.Single(client.CallEntries);
            Assert.True(raised > 0);
            // The row now holds the newer descriptor object itself.
            Assert.Same(answered, client.CallEntries[0].FirstCall);
        }

        [Fact]
        public void HiddenCallRemovesItsRow()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            CallDescriptor call = Inbound("1234", CallStates.Offering);
            Call(client, "CallStateChange", call);
            List<CallTableEntry> removed = new List<CallTableEntry>();
            client.RemoveCallEntry += delegate(CallTableEntry e) { removed.Add(e); };

            CallDescriptor gone = Inbound("1234", CallStates.Idle);
            gone.Handle = call.Handle;
            // A hidden call with a known handle drops its row and raises RemoveCallEntry once.
            gone.IsHidden = true;
            Call(client, "CallStateChange", gone);

            Assert.Empty(client.CallEntries);
            Assert.Single(removed);
        }

        [Fact]
        public void IdleCallNeverSeenGetsNoRow()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            Call(client, "CallStateChange", Inbound("1234", CallStates.Idle));
            Assert.Empty(client.CallEntries);
        }

        /// <summary>A phone device that only notes the calls made on it.</summary>
        private class NotedDevice : RealProxy
        {
            /// <summary>
            /// Each device call is noted as name(args). The list is locked because the test thread
            /// polls it while the click may reach the device from another thread.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// Proxies SelteLioDevice so that its transparent proxy can be placed in the client's
            /// m_device field.
            /// </summary>
            public NotedDevice() : base(typeof(SelteLioDevice)) { }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                lock (Calls) Calls.Add(call.MethodName + "(" + string.Join(",", call.Args) + ")");
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ClickOnRowLedByChildCallUnholdsTheParentCall()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            Call(client, "SetupPanels");
            NotedDevice device = new NotedDevice();
            Set(client, "m_device", device.GetTransparentProxy());
            client.MainForm = new Form();
            CallDescriptor child = Inbound("1234", CallStates.OnHold);
            child.IsChildCall = true;
            CallDescriptor parent = Inbound("1234", CallStates.OnHold);
            CallTableEntry entry = new CallTableEntry(client, child);
            // The row is led by the held child call, with the parent added as its second call.
            entry.addCall(parent);

            client.ProcessEntryClick(entry);

            string unhold = "unhold(" + parent.Handle + ")";
            // Polls up to 100 times at 50 ms each, about five seconds, for the device call.
            for (int i = 0; i < 100 && !device.Calls.Contains(unhold); i++)
                Thread.Sleep(50);
            // There is exactly one device call: the parent is unheld, and nothing is sent for the
            // child.
            lock (device.Calls) Assert.Equal(new[] { unhold }, device.Calls);
            client.MainForm.Dispose();
        }

        [Fact]
        public void InboundRowShowsDialledNumberWithNameOfItsLastDigits()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            CallDescriptor call = Inbound("9998887", CallStates.Offering);
            call.CalledID = "5551234";
            CallTableEntry entry = new CallTableEntry(client, call);

            Call(client, "SetDisplayName", entry, call, true);

            // The caller 9998887 is not shown; the row shows the dialled number followed by the
            // directory name.
            Assert.Equal("5551234/" + bob.Name.ToString(), entry.DisplayName);
        }

        [Fact]
        public void DisplayNameIsKeptUnlessForced()
        {
            ContactItem bob;
            Client client = NewClient(out bob);
            CallDescriptor call = Inbound("9998887", CallStates.Offering);
            call.CalledID = "5551234";
            CallTableEntry entry = new CallTableEntry(client, call);
            entry.DisplayName = "Front desk";

            // With false, a name the row already has is kept.
            Call(client, "SetDisplayName", entry, call, false);

            Assert.Equal("Front desk", entry.DisplayName);
        }
    }
}
