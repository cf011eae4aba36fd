/*
 * Tests the client against an in-process server that holds a fixed user-to-password table. The
 * tests cover login, refusal of a wrong password, adding a buddy, and a buddy's presence change
 * pushed to another client. Client calls finish through events, so each test attaches a Waiter
 * before the call and then blocks on it for up to 10 s. The server starts on port 0 and returns
 * the port it bound.
 */
using System.Collections.Generic;
using System.Net;
using System.Threading;
using LorveTroLibrary;
using LorveTroLibrary.Common;
using Xunit;

// UniCorn client: UniCornClient logs in to the UniCorn server stand-in (stubs/UniCornServer) on
// 127.0.0.1 and exchanges buddy and presence messages with it.
public class UniCornTests
{
    /// <summary>
    /// Keeps the arguments of one completion event and signals; the AutoResetEvent lets each wait
    /// consume exactly one signal.
    /// </summary>
    class Waiter
    {
        public DataBackEventArgs Result;
        public readonly AutoResetEvent Done = new AutoResetEvent(false);
        public void On(object source, DataBackEventArgs e) { Result = e; Done.Set(); }
        public DataBackEventArgs Wait() { Assert.True(Done.WaitOne(10000)); return Result; }
    }

    /// <summary>
    /// Opens the TCP connection, attaches the login handler before calling Login so a quick reply
    /// is not missed, and blocks for the result. The client is returned even after a refused login,
    /// so the caller can dispose it.
    /// </summary>
    static UniCornClient Connect(int port, string user, string password, string extension, out DataBackEventArgs login)
    {
        UniCornClient c = new UniCornClient();
        Assert.True(c.TcpInit(IPAddress.Loopback, port));
        Waiter w = new Waiter();
        c.OnLoginCompleteHandler += w.On;
        c.Login(0, user, 1, extension, 1, password, 8383, 0, "1.0", 0);
        login = w.Wait();
        return c;
    }

    [Fact]
    public void LoginAndPresenceUpdateReachTheBuddy()
    {
        UniCornServer.Server server = new UniCornServer.Server(
            new Dictionary<string, string> { { "alice", "secret" }, { "bob", "" } });
        int port = server.Start(0);
        DataBackEventArgs login;
        using (UniCornClient alice = Connect(port, "alice", "secret", "201", out login))
        {
            Assert.Equal(0, login.ResultCode);
            Assert.Equal("127.0.0.1", ((PresenceBuddyInfo)login.Data).IPAddress);
            using (UniCornClient bob = Connect(port, "bob", "", "202", out login))
            {
                Assert.Equal(0, login.ResultCode);

                Waiter added = new Waiter();
                alice.OnAddBuddyListCompleteHandler += added.On;
                alice.AddBuddyList(new List<string> { "bob" });
                PresenceBuddyInfo buddy = ((List<PresenceBuddyInfo>)added.Wait().Data)[0];
                Assert.Equal("bob", buddy.UserID);
                Assert.Equal("202", buddy.Extension);

                Waiter set = new Waiter(), notified = new Waiter();
                bob.OnSetPresenceCompleteHandler += set.On;
                // alice subscribes to buddy changes before bob sets his presence, so the push that
                // SetPresence triggers is caught.
                alice.OnChangingValueOfBuddyListHandler += notified.On;
                // The non-ASCII short text checks that text comes through the wire encoding
                // unchanged.
                bob.SetPresence("bob", 0, 2, "会議中", 8383);
                Assert.Equal(0, set.Wait().ResultCode);
                // The change reaches alice only because bob is on her buddy list from the
                // AddBuddyList step above.
                PresenceBuddyInfo p = ((List<PresenceBuddyInfo>)notified.Wait().Data)[0];
                Assert.Equal("bob", p.UserID);
                Assert.Equal(2, p.AppPresence);
                Assert.Equal("会議中", p.ShortText);
                Assert.Equal(8383, p.IMPort);
            }
        }
        server.Stop();
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        UniCornServer.Server server = new UniCornServer.Server(new Dictionary<string, string> { { "alice", "secret" } });
        int port = server.Start(0);
        DataBackEventArgs login;
        using (Connect(port, "alice", "guess", "201", out login))
        {
            // ResultCode 1 with null Data marks the refusal; the client returned anyway is
            // disposed here.
            Assert.Equal(1, login.ResultCode);
            Assert.Null(login.Data);
        }
        server.Stop();
    }
}
