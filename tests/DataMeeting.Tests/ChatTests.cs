/*
 * Starts a meeting of three users and logs a ChatClient in for each on channel 20000. It checks
 * who receives a broadcast and a whisper, that a wrong key is refused, and that ChatInfo survives
 * serialization. Each OutputChat handler appends to its own list under that list's lock and pulses
 * it. WaitCount waits on the same lock, so the assertions run only after the expected number of
 * messages has arrived.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CALTETIX.Softphone.DataMeeting.Chat;
using Xunit;

namespace DataMeeting.Tests
{
    public class ChatTests
    {
        static string Log() { return Path.Combine(Path.GetTempPath(), "dmtest"); }

        [Fact]
        public void ChatAndWhisperReachOnlyTheirReceivers()
        {
            var keys = Meeting.Start("chat1", "alice", "bob", "carol");
            var got = new Dictionary<string, List<ChatInfo>>();
            var clients = new Dictionary<string, ChatClient>();
            foreach (string u in new[] { "alice", "bob", "carol" })
            {
                var list = got[u] = new List<ChatInfo>();
                var c = clients[u] = new ChatClient(Log());
                // PulseAll wakes WaitCount, which uses this same list as its monitor.
                c.OutputChat += (s, e) => { lock (list) { list.AddRange(e.ChatData); Monitor.PulseAll(list); } };
                Meeting.Join(c, "chat1", u, keys[u], 20000);
            }
            try
            {
                Assert.True(clients["alice"].SendChat(null, null, "hello all"));
                // Whisper to alice and carol: carol gets two messages and bob only the broadcast.
                // The sender is among the receivers, so alice also ends with two.
                Assert.True(clients["alice"].SendChat(new[] { "alice", "carol" }, null, "psst"));
                WaitCount(got["carol"], 2);
                WaitCount(got["bob"], 1);
                // Gives any stray whisper time to reach bob before checking that he holds only the
                // broadcast.
                Thread.Sleep(200);
                Assert.Equal(new[] { "hello all" }, got["bob"].ConvertAll(i => i.ChatString).ToArray());
                Assert.Equal("psst", got["carol"][1].ChatString);
                Assert.False(got["carol"][1].IsCast);
                Assert.True(got["carol"][0].IsCast);
                Assert.Equal("alice", got["carol"][1].UserID);
                Assert.Equal(2, got["alice"].Count);

                // a chat window that opens late gets every line seen so far
                var late = new List<ChatInfo>();
                clients["bob"].OutputChat += (s, e) => late.AddRange(e.ChatData);
                // ChatCatchUp replays the history through OutputChat; bob has seen one line, so
                // the late handler gets exactly one.
                clients["bob"].ChatCatchUp();
                Assert.Single(late);
            }
            finally
            {
                foreach (var c in clients.Values) c.Dispose();
            }
        }

        [Fact]
        public void LoginWithWrongKeyIsRefused()
        {
            Meeting.Start("chat2", "dave");
            using (var c = new ChatClient(Log()))
            {
                var ex = Assert.Throws<InvalidOperationException>(() => Meeting.Join(c, "chat2", "dave", "wrong", 20000));
                Assert.False(c.BootCompleted);
                Assert.False(c.SendChat(null, null, "x"));
            }
        }

        [Fact]
        public void ChatMessageKeepsTextAcrossTheWire()
        {
            var info = new ChatInfo { UserID = "ユーザー", IsCast = false, ChatString = "line1\nline2 http://x" };
            var back = ChatInfo.Deserialize(info.Serialize());
            Assert.Equal(info.UserID, back.UserID);
            Assert.Equal(info.IsCast, back.IsCast);
            Assert.Equal(info.ChatString, back.ChatString);
        }

        static void WaitCount(List<ChatInfo> list, int n)
        {
            lock (list)
            {
                DateTime end = DateTime.Now.AddSeconds(10);
                while (list.Count < n)
                {
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero) throw new TimeoutException("chat count " + list.Count);
                    // Monitor.Wait releases the lock while waiting, and the time left is
                    // recomputed each pass, so the whole wait stays within ten seconds.
                    Monitor.Wait(list, left);
                }
            }
        }
    }
}
