/*
 * Tests UDP event delivery as a whole and in parts. One test builds the full path: a server
 * surrogate published on a loopback TCP remoting channel, a real sender and receiver, and a client
 * Listener; it checks that both queued events arrive in order and that the server queue is
 * emptied. The other tests check that an orphaned source refuses events, that a failed remote
 * fetch keeps events already fetched, and that the receiver still hears datagrams sent to another
 * local address after a rebind. Sockets and the channel are released in finally blocks so later
 * tests can bind again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using TorvoTix.UdpEvent;
using Xunit;

// UDP event delivery: the server queues an event on its UdpEventSource, the UdpEventSender wakes
// the client's UdpEventReceiver over UDP, which fetches the event through remoting and raises it.
public class UdpEventTests
{
    // Client-side source that raises what it fetched, as the program's listeners do.
    class Listener : UdpEventSource
    {
        /// <summary>
        /// Appended under its own lock by DispatchEvents; the first test polls Count and then
        /// compares the whole list with the expected order.
        /// </summary>
        public readonly List<object> Received = new List<object>();
        /// <summary>
        /// Set on the first event and never reset, so it only shows that delivery has begun; the
        /// test polls for the rest.
        /// </summary>
        public readonly ManualResetEvent Got = new ManualResetEvent(false);

        public Listener(Guid id, IPEndPoint receiver) : base(id, receiver) { }

        /// <summary>
        /// Takes each event returned by RetrievePendingEvents, appends it to Received and sets Got,
        /// then clears m_hasEvents once the whole batch is handled.
        /// </summary>
        public override void DispatchEvents()
        {
            foreach (object e in RetrievePendingEvents())
            {
                lock (Received) Received.Add(e);
                Got.Set();
            }
            m_hasEvents = false;
        }
    }

    /// <summary>
    /// Binds a loopback UDP socket to port 0 so the OS picks a free port, reads that port back and
    /// releases the socket for the sender to bind.
    /// </summary>
    static int FreeUdpPort()
    {
        using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            return ((IPEndPoint)u.Client.LocalEndPoint).Port;
    }

    [Fact]
    public void QueuedEventReachesTheReceiver()
    {
        // Port 0 lets the channel choose a free TCP port, bindTo keeps it on loopback, and the
        // name must differ from every other registered channel.
        IDictionary props = new Hashtable { { "port", 0 }, { "bindTo", "127.0.0.1" }, { "name", "udpevents" } };
        // TypeFilterLevel.Full lifts the binary formatter's default Low limits on what incoming
        // remote calls may deserialize.
        TcpChannel channel = new TcpChannel(props, null,
            new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
        ChannelServices.RegisterChannel(channel, false);
        // The receiver is given this same port, so the sender must bind exactly it.
        int senderPort = FreeUdpPort();
        UdpEventSender sender = new UdpEventSender(senderPort);
        UdpEventReceiver receiver = new UdpEventReceiver("127.0.0.1", senderPort, 0);
        try
        {
            Assert.True(sender.Initialize());
            Assert.True(receiver.Initialize());
            Assert.Equal("127.0.0.1:" + receiver.LocalEndpoint.Port, receiver.Ping());

            // server side: the surrogate queue, published over remoting
            Guid id = Guid.NewGuid();
            // Uses the same Guid and receiver endpoint as the client Listener, so the wake-up the
            // sender emits can be matched to that listener.
            UdpEventSource surrogate = new UdpEventSource(id, receiver.LocalEndpoint);
            // Publishes the surrogate under the URI "events"; url below must end with the same
            // name.
            RemotingServices.Marshal(surrogate, "events");
            sender.AddSource(surrogate);
            // ChannelUris[0] is the channel's tcp address with the port it actually bound.
            string url = ((ChannelDataStore)channel.ChannelData).ChannelUris[0] + "/events";

            // client side
            Listener listener = new Listener(id, receiver.LocalEndpoint);
            // FetchEvents pulls from Surrogate, so the listener's fetches go over the TCP channel
            // to the server's queue.
            listener.Surrogate = (UdpEventSource)Activator.GetObject(typeof(UdpEventSource), url);
            Assert.True(RemotingServices.IsTransparentProxy(listener.Surrogate));
            receiver.AddSource(listener);

            // Both events must arrive in the order they were queued, whether they come in one
            // fetch or two.
            surrogate.QueueEvent("call 42 ringing");
            surrogate.QueueEvent("call 42 answered");
            // Got shows only the first arrival; the loop then waits up to 100 × 50 ms = 5 s for
            // the second.
            Assert.True(listener.Got.WaitOne(10000));
            for (int i = 0; i < 100 && listener.Received.Count < 2; i++) Thread.Sleep(50);
            Assert.Equal(new object[] { "call 42 ringing", "call 42 answered" }, listener.Received.ToArray());
            // Zero pending shows the fetch removed the events from the server queue.
            Assert.Equal(0, surrogate.PendingCount);
            RemotingServices.Disconnect(surrogate);
        }
        finally
        {
            // Runs even when an assertion fails, so the ports and the named channel are freed for
            // the next test.
            receiver.Shutdown();
            sender.Shutdown();
            ChannelServices.UnregisterChannel(channel);
        }
    }

    [Fact]
    public void OrphanSourceRefusesEvents()
    {
        UdpEventSource s = new UdpEventSource(Guid.NewGuid(), new IPEndPoint(IPAddress.Loopback, 1));
        s.IsOrphan = true;
        // QueueEvent on an orphan must throw, and the failed call must leave nothing queued.
        Assert.ThrowsAny<Exception>(() => s.QueueEvent("x"));
        Assert.Equal(0, s.PendingCount);
    }

    // Surrogate whose remote fetch fails while Fail is set.
    class FlakySurrogate : UdpEventSource
    {
        /// <summary>
        /// Flipped by the test between two fetches so that only the second one fails.
        /// </summary>
        public bool Fail;

        public FlakySurrogate() : base(Guid.NewGuid(), new IPEndPoint(IPAddress.Loopback, 1)) { }

        /// <summary>
        /// Throws a SocketException, as a lost connection would, while Fail is set; otherwise
        /// returns the base queue's events.
        /// </summary>
        public override object[] RetrievePendingEvents()
        {
            if (Fail) throw new SocketException();
            return base.RetrievePendingEvents();
        }
    }

    [Fact]
    public void FailedFetchKeepsEventsNotYetDispatched()
    {
        FlakySurrogate surrogate = new FlakySurrogate();
        UdpEventSource source = new UdpEventSource(Guid.NewGuid(), new IPEndPoint(IPAddress.Loopback, 1));
        source.Surrogate = surrogate;
        surrogate.QueueEvent("call 7 ringing");
        // The first fetch moves "call 7 ringing" from the surrogate into source.
        source.FetchEvents(null);
        surrogate.Fail = true;
        // This fetch fails inside the surrogate; the call is not wrapped in an assertion, so
        // FetchEvents must absorb the exception.
        source.FetchEvents(null);

        // The event from the first fetch must still be pending exactly once: not dropped by the
        // failure and not duplicated.
        Assert.True(source.HasEvents);
        Assert.Equal(new object[] { "call 7 ringing" }, source.RetrievePendingEvents());
    }

    [Fact]
    public void ReceiverHearsOtherLocalAddressesAfterARebind()
    {
        // A loopback server leaves the receiver's endpoint on 127.0.0.1; 127.0.0.2 stands for
        // another address of this machine.
        UdpEventReceiver receiver = new UdpEventReceiver("127.0.0.1", FreeUdpPort(), 0);
        Listener source = new Listener(Guid.NewGuid(), receiver.LocalEndpoint);
        try
        {
            Assert.True(receiver.Initialize());
            receiver.AddSource(source);
            // Reset to MinValue so that any later value proves a datagram carrying this source's
            // ID reached it.
            source.QueuedTime = DateTime.MinValue;
            int port = receiver.LocalEndpoint.Port;
            using (UdpClient u = new UdpClient())
            {
                // an empty datagram makes the receiver rebind its socket
                u.Send(new byte[0], 0, new IPEndPoint(IPAddress.Loopback, port));
                // Gives the receiver time to rebind before the ID datagrams are sent.
                Thread.Sleep(500);
                // The payload is the source's Guid as 16 bytes, which the receiver uses to find
                // the source to mark.
                byte[] id = source.ID.ToByteArray();
                // Up to 30 tries 100 ms apart, about 3 s, stopping as soon as QueuedTime changes.
                for (int i = 0; i < 30 && source.QueuedTime == DateTime.MinValue; i++)
                {
                    u.Send(id, id.Length, new IPEndPoint(IPAddress.Parse("127.0.0.2"), port));
                    Thread.Sleep(100);
                }
            }
            Assert.NotEqual(DateTime.MinValue, source.QueuedTime);
        }
        finally
        {
            receiver.Shutdown();
        }
    }
}
