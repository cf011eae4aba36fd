/*
 * Whole meeting windows are driven inside the test process. A static session-manager connection
 * starts on first use and opens one meeting per test. Its callback records every event, so
 * CreateMeeting can find the start event for its group id and read each user's communication key
 * from the event's XML. Join opens a DataMeetingForm per user with that key and pumps the Windows
 * Forms message loop until BeginMeeting reports success. Tests reach private controls by
 * reflection to type chat, click dialog buttons and read the boards' page caches. Dispose exits
 * and closes every form the test opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.SoftphoneConnector;
using CALTETIX.Softphone.DataMeeting.Whiteboard;
using Xunit;

namespace DataMeetingProgram.Tests
{
    /// <summary>
    /// Two meeting windows in this process join one meeting that 007's SessionManagerConnection
    /// opens on the session-manager stand-in (bin/librtcsvmgmnet.so), as MainForm does for the
    /// host and the guest.
    /// </summary>
    public class MeetingTests : IDisposable
    {
        /// <summary>
        /// All four tools are enabled for every meeting, and the same set goes both to the session
        /// manager and to each form.
        /// </summary>
        const uint Tools = MainForm.DATAMEETING_TOOL_CHAT | MainForm.DATAMEETING_TOOL_FILE_TRANSFER | MainForm.DATAMEETING_TOOL_WHITEBOARD | MainForm.DATAMEETING_TOOL_VIDEO;
        /// <summary>
        /// This list is shared by every test in the class, and every read and write of it happens
        /// under its own lock.
        /// </summary>
        static readonly List<KeyValuePair<int, string>> events = new List<KeyValuePair<int, string>>();
        /// <summary>
        /// The delegate is kept in a static field so the garbage collector can't reclaim it while
        /// native code holds the function pointer made from it.
        /// </summary>
        static readonly MainForm.CallBackDelegate callBack = (cmd, status, param) => { lock (events) events.Add(new KeyValuePair<int, string>(cmd, param)); };
        static SessionManagerConnection sessionManager;
        static int port;
        /// <summary>
        /// A fresh folder per run holds the logs and serves as the session manager's home.
        /// </summary>
        static readonly string home = Path.Combine(Path.GetTempPath(), "dmmeeting-" + Guid.NewGuid().ToString("N"));
        readonly List<DataMeetingForm> forms = new List<DataMeetingForm>();

        static TraceLogInformation Trace()
        {
            return new TraceLogInformation { IsSaveTraceLog = 1, GuiLogLevel = 5, ContainerLogLevel = 5, MaxLengthLogFile = 1000000, TraceLogFolder = home };
        }

        static NetworkInformation Network()
        {
            // Group-communication ports run from the free port found at start-up to ten above it.
            // The video send and receive ranges are fixed.
            return new NetworkInformation { GroupCommunicationPortMin = (uint)port, GroupCommunicationPortMax = (uint)port + 10, VideoSendPortMin = 43000, VideoSendPortMax = 43100, VideoRecvPortMin = 44000, VideoRecvPortMax = 44100 };
        }

        /// <summary>Opens meeting gid for the users on the session manager and returns each one's key.</summary>
        static Dictionary<string, string> CreateMeeting(string gid, params string[] users)
        {
            lock (events)
            {
                // The session manager starts only once per process, under the events lock so two
                // tests can't both create it. The port must be set before Network reads it.
                if (sessionManager == null)
                {
                    Directory.CreateDirectory(home);
                    LogUtil.TraceLogFolder = home;
                    port = Softphone.FreePort();
                    sessionManager = new SessionManagerConnection(IntPtr.Zero);
                    sessionManager.SetCallBackFunction(Marshal.GetFunctionPointerForDelegate(callBack));
                    sessionManager.StartSessionManager("127.0.0.1", Network(), Trace(), home);
                }
            }
            // Each participant's display name is built from its user id.
            sessionManager.CreateMeeting(gid, Tools, Array.ConvertAll(users, u => new RtcTableParticipant { UserID = u, UserName = "user " + u }));
            string xml = null;
            // The start event arrives through the callback. The first event of that kind whose XML
            // holds this group id is taken and removed, so other tests' meetings don't interfere.
            Pump(() =>
            {
                lock (events)
                {
                    int i = events.FindIndex(e => e.Key == SessionManagerConnection.RES_CMD_MEETING_START && e.Value.Contains("<GID>" + gid + "</GID>"));
                    if (i >= 0) { xml = events[i].Value; events.RemoveAt(i); }
                }
                return xml != null;
            });
            var keys = new Dictionary<string, string>();
            // Only the key-registration items of the event's RtcData are read. If a user appears
            // twice, the last key wins.
            foreach (RtcDataCommunicationKeyRegist key in ((RtcData)SerializableData.Desirialize(xml, typeof(RtcData))).Items.OfType<RtcDataCommunicationKeyRegist>())
                keys[key.USERID] = key.CommunicationKey;
            return keys;
        }

        /// <summary>Opens a meeting window for user and waits until every tool has logged in.</summary>
        DataMeetingForm Join(string gid, string user, string key, bool master, UserList members)
        {
            var form = new DataMeetingForm(Trace());
            forms.Add(form);
            bool begun = false;
            // A non-zero result fails the test inside the handler itself.
            form.BeginMeetingEndedEvent += (s, e) => { Assert.Equal(0, e.Result); begun = true; };
            form.BeginMeeting("127.0.0.1", (uint)port, user, "RtcServer", gid, key, Tools, members, master, "127.0.0.1", Network(), Trace(), "");
            // BeginMeeting completes asynchronously. The message loop is pumped until the ended
            // event sets begun, and Pump throws after 20 s.
            Pump(() => begun);
            form.OperateGui(SoftphoneConnector.OEP_TYPE_ADD_USER, members.UserInfoList.ToArray());
            form.Show();
            return form;
        }

        static UserList Members(string master, params string[] users)
        {
            // Each user's status is identical except for its last flag, which is true only for the
            // user named as master.
            return new UserList(Array.ConvertAll(users, u => new UserInfo(u, "user " + u, "127.0.0.1", new CALTETIX.Softphone.DataMeeting.Common.UserStatus(true, true, CALTETIX.Softphone.DataMeeting.Common.UserStatus.UserSpeekingStatus.SpeekingStatusCall, u == master))));
        }

        static T Field<T>(object o, string name)
        {
            // Only private instance fields declared on the object's own type are found. A field
            // from a base class or a misspelled name gives null, and GetValue then throws a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Pump(Func<bool> done, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // done is checked before the deadline on each pass, so a condition met just after the
            // deadline still passes. Between checks, pending messages run and the thread sleeps 20
            // ms.
            while (!done())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void ChatTypedInOneWindowShowsInTheOther()
        {
            var keys = CreateMeeting("chat", "2001", "2002");
            UserList members = Members("2001", "2001", "2002");
            DataMeetingForm host = Join("chat", "2001", keys["2001"], true, members);
            DataMeetingForm guest = Join("chat", "2002", keys["2002"], false, Members("2001", "2001", "2002"));

            var hostChat = Field<CALTETIX.Softphone.DataMeeting.Chat.ChatControl>(host, "chatControl");
            // Text is typed into the private input box and sent as a send click would send it, and
            // the box must be empty afterwards.
            Field<TextBox>(hostChat, "inputChatTxt").Text = "hello from the host";
            hostChat.SendChatText();
            var guestOutput = Field<RichTextBox>(Field<CALTETIX.Softphone.DataMeeting.Chat.ChatControl>(guest, "chatControl"), "outputChatTxt");
            Pump(() => guestOutput.Text.Contains("hello from the host"));
            Assert.Equal("", Field<TextBox>(hostChat, "inputChatTxt").Text);
        }

        static T OpenForm<T>() where T : Form
        {
            T found = null;
            // Waits until any open form of type T appears, including one on another thread, and
            // returns the first such form.
            Pump(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault()) != null);
            return found;
        }

        [Fact]
        public void FileSentFromOneWindowIsSavedByTheOther()
        {
            var keys = CreateMeeting("file", "3001", "3002");
            DataMeetingForm host = Join("file", "3001", keys["3001"], true, Members("3001", "3001", "3002"));
            DataMeetingForm guest = Join("file", "3002", keys["3002"], false, Members("3001", "3001", "3002"));
            string file = Path.Combine(home, "report.txt"), saveFolder = Path.Combine(home, "received");
            Directory.CreateDirectory(saveFolder);
            File.WriteAllText(file, "minutes of the meeting");
            DataMeetingFormFileSavedEventArgs saved = null;
            FileTransferSendEventArgs sent = null;
            guest.FileSavedEvent += (s, e) => saved = e;
            host.ToSphoneSendCompleted += (s, e) => sent = e;

            host.SendFile(new[] { file }, new[] { "3002" }, System.Drawing.Point.Empty);
            // Sending opens a confirmation dialog, which must be accepted before the transfer goes
            // out.
            Field<Button>(OpenForm<CALTETIX.Softphone.DataMeeting.FileTransfer.SendExecuteDlg>(), "btnOK").PerformClick();
            // the guest's save dialog runs on its own thread
            var notice = OpenForm<CALTETIX.Softphone.DataMeeting.FileTransfer.RecvNoticeDlg>();
            // The notice dialog's controls belong to its own thread, so they are changed through
            // Invoke.
            notice.Invoke(new MethodInvoker(() =>
            {
                Field<TextBox>(notice, "txtTarget").Text = saveFolder;
                Field<Button>(notice, "btnSave").PerformClick();
            }));
            var result = OpenForm<CALTETIX.Softphone.DataMeeting.FileTransfer.RecvSavedDlg>();
            result.Invoke(new MethodInvoker(() => Field<Button>(result, "btnClose").PerformClick()));
            Pump(() => saved != null && sent != null);
            // The sender's result dialog is closed here so it doesn't stay open after the test.
            OpenForm<CALTETIX.Softphone.DataMeeting.FileTransfer.SendResultDlg>().Close();

            Assert.Equal(Path.Combine(saveFolder, "report.txt"), saved.FullName);
            Assert.Equal("3001", saved.UserId);
            Assert.Equal("minutes of the meeting", File.ReadAllText(saved.FullName));
            Assert.Equal(new[] { "3002" }, sent.Address);
        }

        [Fact]
        public void FigureDrawnOnOneBoardReachesTheOther()
        {
            var keys = CreateMeeting("board", "4001", "4002");
            DataMeetingForm host = Join("board", "4001", keys["4001"], true, Members("4001", "4001", "4002"));
            DataMeetingForm guest = Join("board", "4002", keys["4002"], false, Members("4001", "4001", "4002"));
            // The cast to WhiteboardClient relies on ClientAp holding one.
            var hostBoard = (WhiteboardClient)Field<WhiteboardControl>(host, "whiteboardControl").ClientAp;
            var guestBoard = (WhiteboardClient)Field<WhiteboardControl>(guest, "whiteboardControl").ClientAp;
            int drawn = 0;
            // the guest's board control handles the figure first (and clears the event's data)
            guestBoard.ObjectDrawn += (s, e) => Interlocked.Increment(ref drawn);

            var page = new PageInfo("board", WhiteboardClient.WHITEBOARD_DOCID, 1);
            hostBoard.RequestDrawObject(page, new DrawInfo { DrawXml = "<rect userId=\"4001\" drawId=\"7\" x1=\"1\" y1=\"2\" x2=\"30\" y2=\"40\"/>" });
            // The counter is changed on the client's event thread, hence Interlocked.Increment.
            Pump(() => drawn > 0);
            var cache = guestBoard.GetCacheInfo(page);
            Assert.Contains("drawId=\"7\"", File.ReadAllText(cache.ShareDrawInfoPath));
        }

        public void Dispose()
        {
            // Each form is exited and the loop pumped until its exit event fires, and only then is
            // the form closed and disposed. If one form never ends, Pump throws and the forms
            // after it are left open.
            foreach (DataMeetingForm form in forms)
            {
                bool ended = false;
                form.ExitMeetingEndedEvent += (s, e) => ended = true;
                form.StartExitMeetingThread(true);
                Pump(() => ended);
                form.Close();
                form.Dispose();
            }
        }
    }
}
