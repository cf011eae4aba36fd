/*
 * Video commands are checked in two ways here. First, single commands go through Serialize and
 * DeSerialize in memory. Second, in a live meeting, two members of the video channel report their
 * listen ports to the video server and read back the user list it broadcasts. VideoMember keeps
 * every command the server sends in one shared list and wakes waiters with Monitor.PulseAll.
 * WaitFor blocks on that list until a matching command arrives or its time runs out. The live test
 * must repeat its port notices, because the server may not be listening yet when the members join.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using CALTETIX.Softphone.DataMeeting.Video;
using Xunit;

namespace DataMeeting.Tests
{
    public class VideoTests
    {
        [Fact]
        public void UserListCommandCarriesEachUsersPortAndSsrc()
        {
            // The port and SSRC set here must survive a Serialize and DeSerialize round trip, and
            // the entry is read back by its dictionary key.
            var list = new Dictionary<string, VideoInfo> { { "bob", new VideoInfo { PhoneNo = "201", Port = 20003, SSRC = 77 } } };
            byte[] bytes = new VideoUserListUpdateNotifyCommand(list).Serialize();
            var back = VideoUserListUpdateNotifyCommand.DeSerialize(bytes);
            Assert.Equal(CommandID.VideoUserListUpdateNotify, back.CommandID);
            Assert.True(back.InfoList["bob"].IsValidate());
            Assert.Equal(77u, back.InfoList["bob"].SSRC);
            // This info has a phone number and port but leaves SSRC at its default, and it must
            // fail IsValidate.
            Assert.False(new VideoInfo { PhoneNo = "1", Port = 1 }.IsValidate());
        }

        [Fact]
        public void CommandOfAnotherKindIsRefused()
        {
            byte[] bytes = new VideoClientListenPortNotifyCommand("alice", 20003).Serialize();
            Assert.Equal(20003u, VideoClientListenPortNotifyCommand.DeSerialize(bytes).ListenPort);
            // ThrowsAny accepts InvalidCastException or any subtype. One command's DeSerialize
            // must refuse the bytes of a different command.
            Assert.ThrowsAny<System.InvalidCastException>(() => VideoUserLogoutNotifyCommand.DeSerialize(bytes));
        }
    }
}

namespace DataMeeting.Tests
{
    using System;
    using System.Threading;
    using CALTETIX.Rtc.RtcApSdk;

    /// <summary>A member of the video channel that keeps what the video server sends it.</summary>
    internal class VideoMember : RtcApSdkClient
    {
        public readonly List<object> Commands = new List<object>();

        public VideoMember() : base(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dmtest")) { }

        protected override void Receive(int commandID, byte[] data)
        {
            // Only the two notify kinds are decoded. Any other command ID adds a null, which
            // WaitFor skips because the as-cast leaves it null.
            object command = commandID == (int)CommandID.VideoUserListUpdateNotify ? (object)VideoUserListUpdateNotifyCommand.DeSerialize(data)
                : commandID == (int)CommandID.VideoUserLogoutNotify ? VideoUserLogoutNotifyCommand.DeSerialize(data) : null;
            // The add and the pulse run under the lock WaitFor holds while it scans, so a waiter
            // can't miss a command between its scan and its Monitor.Wait.
            lock (Commands) { Commands.Add(command); Monitor.PulseAll(Commands); }
        }

        public void NoticePort(uint port)
        {
            var notice = new VideoClientListenPortNotifyCommand(UserID, port);
            Assert.Equal(MCUSendStatus.SUCCESS, Send(new[] { ServerID }, null, (int)notice.CommandID, notice.Serialize()));
        }

        public T WaitFor<T>(Func<T, bool> match, double seconds = 15) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            lock (Commands)
            {
                while (true)
                {
                    // The whole list is scanned on every wake, so a command that arrived before
                    // the call still matches. Matched commands are never removed, so a later wait
                    // can return the same one again.
                    foreach (object c in Commands) { T t = c as T; if (t != null && match(t)) return t; }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero) throw new TimeoutException(typeof(T).Name);
                    // Monitor.Wait gives up the lock for at most the time left. For example, with
                    // 15 s allowed and 14.2 s gone, it waits 0.8 s and then checks the deadline
                    // again.
                    Monitor.Wait(Commands, left);
                }
            }
        }
    }

    public class VideoServerTests
    {
        [Fact]
        public void VideoServerGivesEachMemberAnSsrcAndTellsOfLogouts()
        {
            var keys = Meeting.Start("vd1", new[] { "30000" }, "alice", "bob");
            using (var a = new VideoMember())
            using (var b = new VideoMember())
            {
                Meeting.Join(a, "vd1", "alice", keys["alice"], 30000);
                Meeting.Join(b, "vd1", "bob", keys["bob"], 30000);
                // the server logs in after the session manager starts it; notices sent before are lost
                VideoUserListUpdateNotifyCommand list = null;
                // Each round resends both ports and waits 0.5 s for a list naming both members.
                // Thirty rounds allow about 15 s in all.
                for (int i = 0; i < 30 && list == null; i++)
                {
                    a.NoticePort(20003);
                    b.NoticePort(20005);
                    try { list = a.WaitFor<VideoUserListUpdateNotifyCommand>(l => l.InfoList.Count == 2, 0.5); }
                    catch (TimeoutException) { }
                }
                Assert.NotNull(list);
                Assert.Equal(20005u, list.InfoList["bob"].Port);
                Assert.True(list.InfoList["bob"].IsValidate());
                Assert.NotEqual(list.InfoList["alice"].SSRC, list.InfoList["bob"].SSRC);

                b.Stop();
                // Stopping the second member must make the server send the first a logout notice
                // naming it. The match accepts any logout notice.
                Assert.Equal("bob", a.WaitFor<VideoUserLogoutNotifyCommand>(c => true).UserID);
            }
            Meeting.MeetingStop(new System.Text.StringBuilder("vd1"));
        }
    }
}
