using System;
using System.Threading;
using ElriNia;
using TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using Xunit;
using static CtiClient.Tests.C4Session;
using Client = TorvoTix.CtiClient.CtiClient;

namespace CtiClient.Tests
{
    /// <summary>
    /// One call through the client engine, behind the licence check: the CTI server core runs on
    /// the TAPI stand-in (extensions 101 and 102), and the client holds extension 101's device as
    /// OpenDevice hands it over once the licence is granted.
    /// </summary>
    public class CallThroughTests
    {
        /// <summary>Waits about ten seconds at most, without pumping window messages: this client shows no window.</summary>
        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(50);
            return done();
        }

        [Fact]
        public void DialFromTheClientRingsTheOtherPhoneAndFollowsTheCall()
        {
            StartServer("101,102"); // a fresh core: another test's core may hold other extensions

            SelteLioDevice a = Dev("101"), b = Dev("102");
            Client client = new Client(null);
            Call(client, "SetupPanels");
            Set(client, "m_devDesc", a.Descriptor);
            Set(client, "m_device", a);
            Set(client, "m_curMask", a.FeatureMask);
            a.CallStateChange += (CallStateEvent)Delegate.CreateDelegate(typeof(CallStateEvent), client, "CallStateChange");
            a.RemoveCall += (CallRemoveEvent)Delegate.CreateDelegate(typeof(CallRemoveEvent), client, "RemoveCall");
            CallDescriptor offered = null;
            b.CallStateChange += d => { if (d.State == CallStates.Offering) offered = d; };

            client.InitiateDial("102");

            Assert.True(WaitFor(() => offered != null), "102 rings");
            Assert.True(WaitFor(() => client.CallEntries.Count == 1), "the call has a row");
            Assert.Equal("102", client.CallEntries[0].FirstCall.CalledID);

            b.answer();
            Assert.True(WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));

            client.HandleDrop();
            Assert.True(WaitFor(() => client.CallEntries.Count == 0), "the dropped call leaves the table");
        }
    }
}
