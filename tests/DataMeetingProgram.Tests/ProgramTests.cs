/*
 * DataMeeting.exe runs as a separate process through the Softphone helper. The tests check its
 * settings commands, its exit codes, its refusal of a second start, and its exchange with the
 * softphone over the connector protocol. Settings files are written as .NET user-settings XML
 * holding one value, and MemorySize reads that value back from an exported file, so one value can
 * be followed through import, export and default. The softphone's process is a sleep child whose
 * id goes into GuiBegin, and killing that child must end the program and its video server.
 * TwoStarts is a separate entry point that runs the program twice in one process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CALTETIX.Softphone.DataMeeting.SoftphoneConnector;
using Xunit;

namespace DataMeetingProgram.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// This section name is used both when writing test settings and when reading exported
        /// ones. If they differ, MemorySize returns null.
        /// </summary>
        const string Section = "CALTETIX.Softphone.DataMeeting.DataMeetingSettings";

        /// <summary>
        /// The config declares the userSettings group and one ClientSettingsSection under
        /// configSections, then sets DataMeeting_CheckMemorySize to the given number.
        /// </summary>
        static string SettingsFile(string dir, string name, int memorySize)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" +
                "<sectionGroup name=\"userSettings\" type=\"System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">" +
                "<section name=\"" + Section + "\" type=\"System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" allowExeDefinition=\"MachineToLocalUser\" requirePermission=\"false\" />" +
                "</sectionGroup></configSections><userSettings><" + Section + ">" +
                "<setting name=\"DataMeeting_CheckMemorySize\" serializeAs=\"String\"><value>" + memorySize + "</value></setting>" +
                "</" + Section + "></userSettings></configuration>");
            return path;
        }

        static string MemorySize(string configFile)
        {
            var doc = new XmlDocument();
            doc.Load(configFile);
            // This returns null when the section or setting is absent, so a compare against an
            // expected value fails instead of throwing.
            XmlNode n = doc.SelectSingleNode("configuration/userSettings/" + Section + "/setting[@name='DataMeeting_CheckMemorySize']/value");
            return n == null ? null : n.InnerText;
        }

        [Fact]
        public void SettingsCommandsImportExportAndSetTheDefaults()
        {
            using (var phone = new Softphone())
            {
                // -SetDefault rewrites the program's own .config, so the program runs from a copy
                string dir = Path.Combine(phone.Home, "app");
                Directory.CreateDirectory(dir);
                // The program's own files and every .dll are copied, so the copy runs with
                // everything it loads beside it.
                foreach (string f in Directory.GetFiles(Softphone.Bin))
                {
                    string n = Path.GetFileName(f);
                    if (n.StartsWith("DataMeeting.") || n.EndsWith(".dll")) File.Copy(f, Path.Combine(dir, n));
                }
                string exe = Path.Combine(dir, "DataMeeting.exe");

                // 42 is imported as the user's value, then exported and read back.
                Assert.Equal(0, phone.Run(exe, "-Setting", SettingsFile(phone.Home, "mine.config", 42)));
                string exported = Path.Combine(phone.Home, "out.config");
                Assert.Equal(0, phone.Run(exe, "-GetSettings", exported));
                Assert.Equal("42", MemorySize(exported));

                // the template becomes the program's default; the user's own value stays
                Assert.Equal(0, phone.Run(exe, "-SetDefault", SettingsFile(phone.Home, "template.config", 7)));
                // The template's 7 lands in the copied program's own .config, while a fresh export
                // still shows the user's 42.
                Assert.Equal("7", MemorySize(exe + ".config"));
                Assert.Equal(0, phone.Run(exe, "-GetSettings", exported));
                Assert.Equal("42", MemorySize(exported));
            }
        }

        [Fact]
        public void ExportedSettingsImportForAnotherUser()
        {
            using (var phone = new Softphone())
            using (var other = new Softphone())
            {
                string exe = Path.Combine(Softphone.Bin, "DataMeeting.exe");
                string exported = Path.Combine(phone.Home, "out.config"), back = Path.Combine(other.Home, "back.config");
                Assert.Equal(0, phone.Run(exe, "-Setting", SettingsFile(phone.Home, "mine.config", 42)));
                Assert.Equal(0, phone.Run(exe, "-GetSettings", exported));
                // One user's export, imported under another user's home, exports again with the
                // same value, so an exported file is valid input to -Setting.
                Assert.Equal(0, other.Run(exe, "-Setting", exported));
                Assert.Equal(0, other.Run(exe, "-GetSettings", back));
                Assert.Equal("42", MemorySize(back));
            }
        }

        [Fact]
        public void SettingsCommandsRefuseBadArgumentsAndMissingFiles()
        {
            using (var phone = new Softphone())
            {
                string exe = Path.Combine(Softphone.Bin, "DataMeeting.exe");
                // No arguments, a command without its file, or an unknown command must give exit
                // code 1. A missing file must give 3 for both -Setting and -SetDefault.
                Assert.Equal(1, phone.Run(exe));
                Assert.Equal(1, phone.Run(exe, "-Setting"));
                Assert.Equal(1, phone.Run(exe, "-Unknown", "x"));
                Assert.Equal(3, phone.Run(exe, "-Setting", Path.Combine(phone.Home, "none.config")));
                Assert.Equal(3, phone.Run(exe, "-SetDefault", Path.Combine(phone.Home, "none.config")));
            }
        }

        [Fact]
        public void ASecondStartIsRefusedWhileTheFirstRuns()
        {
            using (var phone = new Softphone())
                Assert.Equal(2, phone.Run(new Uri(typeof(TwoStarts).Assembly.CodeBase).LocalPath, Softphone.Token));
        }

        [Fact]
        public void ProgramAnswersTheSoftphoneAndEndsWithIt()
        {
            using (var phone = new Softphone())
            using (Process softphone = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false }))
            {
                // The program is given the sleeping process's id, so killing that process must
                // make the program exit within 20 s.
                phone.StartProgram();
                phone.Send(phone.GuiBegin("1001", softphone.Id, Softphone.FreePort()));
                GuiCallbackData begun = phone.Receive(SoftphoneConnector.DM_GUI_BEGIN_END);
                Assert.Equal(0, begun.Result);

                softphone.Kill();
                Assert.True(phone.Program.WaitForExit(20000));
            }
        }
    
        [Fact]
        public void MeetingIsCreatedJoinedAndClosedFromTheSoftphone()
        {
            using (var phone = new Softphone())
            using (Process softphone = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
            {
                int port = Softphone.FreePort();
                phone.StartProgram();
                phone.Send(phone.GuiBegin("1001", softphone.Id, port));
                Assert.Equal(0, phone.Receive(SoftphoneConnector.DM_GUI_BEGIN_END).Result);

                // Creating a meeting for two numbers must return one-time passwords in the order
                // the users were given.
                phone.Send(new SphoneSendData
                {
                    MethodType = SoftphoneConnector.DM_MEETING_CREATE_BEGIN,
                    Gid = "g1",
                    ToolList = 0x1F,
                    UserList = new[] { new TelephoneUserInformation { TelephoneNumber = "1001", UserName = "A" }, new TelephoneUserInformation { TelephoneNumber = "1002", UserName = "B" } },
                });
                GuiCallbackData created = phone.Receive(SoftphoneConnector.DM_MEETING_CREATE_END);
                Assert.Equal(0, created.Result);
                Assert.Equal("g1", created.Gid);
                Assert.Equal(new[] { "1001", "1002" }, Array.ConvertAll(created.OtpList, o => o.UserId));

                // The first user's one-time password and the port from GuiBegin are used to join
                // as host. The answer gets 30 s to arrive.
                phone.Send(new SphoneSendData
                {
                    MethodType = SoftphoneConnector.DM_MEETING_JOIN_BEGIN,
                    Gid = "g1",
                    ToolList = 0x1F,
                    UserOneTimePassword = created.OtpList[0],
                    IpAddress = "127.0.0.1",
                    PortNumber = port,
                });
                GuiCallbackData joined = phone.Receive(SoftphoneConnector.DM_MEETING_JOIN_BEGIN_END, 30);
                Assert.Equal(0, joined.Result);
                Assert.Equal("g1", joined.Gid);

                // The level change must be acknowledged with result 0.
                phone.Send(new SphoneSendData { MethodType = SoftphoneConnector.DM_GUI_LEVEL_CHANGE_BEGIN, Gid = "g1", ToolComponentStatusList = new[] { new ToolComponentStatus { ToolComponentId = 0xffffffff, Visible = true } } });
                Assert.Equal(0, phone.Receive(SoftphoneConnector.DM_GUI_LEVEL_CHANGE_END).Result);

                // the host leaves the meeting, then ends it; the program then ends
                phone.Send(new SphoneSendData { MethodType = SoftphoneConnector.DM_MEETING_EXIT_BEGIN, Gid = "g1" });
                Assert.Equal("g1", phone.Receive(SoftphoneConnector.DM_MEETING_EXIT_END_INFORM).Gid);
                Assert.False(phone.Program.HasExited);
                // The close must be acknowledged with 0 before the program exits within 20 s.
                phone.Send(new SphoneSendData { MethodType = SoftphoneConnector.DM_MEETING_CLOSE_END, Gid = "g1" });
                Assert.Equal(0, phone.Receive(SoftphoneConnector.DM_MEETING_CLOSE_END_END).Result);
                Assert.True(phone.Program.WaitForExit(20000));
            }
        }

        [Fact]
        public void ImportedSettingsReachTheMeetingAndAreExportedWithTheFoldersCleared()
        {
            const string chat = "CALTETIX.Softphone.DataMeeting.Chat.ChatControlSettings";
            using (var phone = new Softphone())
            using (Process softphone = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
            {
                string exe = Path.Combine(Softphone.Bin, "DataMeeting.exe");
                string mine = Path.Combine(phone.Home, "mine.config");
                // The memory-size settings file is reused as a template. Its section becomes the
                // chat control's, and its one setting is replaced by a background colour and an
                // auto-save folder. The replace works only while SettingsFile writes exactly that
                // setting text.
                File.WriteAllText(mine, File.ReadAllText(SettingsFile(phone.Home, "mine.config", 42)).Replace(Section, chat)
                    .Replace("<setting name=\"DataMeeting_CheckMemorySize\" serializeAs=\"String\"><value>42</value></setting>",
                        "<setting name=\"ChatBackColor\" serializeAs=\"String\"><value>Yellow</value></setting><setting name=\"AutoSaveFolder\" serializeAs=\"String\"><value>/elsewhere</value></setting>"));
                Assert.Equal(0, phone.Run(exe, "-Setting", mine));

                // the meeting's chat shows the imported colour
                HostMeeting(phone, softphone.Id);
                // Every file under the log folder is read with shared access, because the running
                // program may still have them open for writing.
                Assert.Contains(Directory.GetFiles(Path.Combine(phone.Home, "log"), "*", SearchOption.AllDirectories),
                    f => ReadShared(f).Contains("ChatBackColor:Color [Yellow]"));

                // and comes back in the export, the folders cleared and the other values kept
                string exported = Path.Combine(phone.Home, "out.config");
                Assert.Equal(0, phone.Run(exe, "-GetSettings", exported));
                var doc = new XmlDocument();
                doc.Load(exported);
                // This reads a chat setting's trimmed value. A missing setting makes InnerText
                // throw a NullReferenceException.
                Func<string, string> value = name => doc.SelectSingleNode("configuration/userSettings/" + chat + "/setting[@name='" + name + "']/value").InnerText.Trim();
                Assert.Equal("Yellow", value("ChatBackColor"));
                // The imported folder comes back empty, while a setting that was never imported
                // exports as Black.
                Assert.Equal("", value("AutoSaveFolder"));
                Assert.Equal("Black", value("MyFontColor"));
            }
        }

        [Fact]
        public void ProgramAndVideoServerEndWithTheSoftphoneWhileTheHostHasAMeetingOpen()
        {
            using (var phone = new Softphone())
            using (Process softphone = Process.Start(new ProcessStartInfo("sleep", "120") { UseShellExecute = false }))
            {
                HostMeeting(phone, softphone.Id);
                // the session manager started the meeting's video server, a child of the program
                Process pgrep = Process.Start(new ProcessStartInfo("pgrep", "-P " + phone.Program.Id + " -f VideoServer.exe") { UseShellExecute = false, RedirectStandardOutput = true });
                Process videoServer = Process.GetProcessById(int.Parse(pgrep.StandardOutput.ReadLine()));

                softphone.Kill();
                Assert.True(phone.Program.WaitForExit(20000));
                // Once the softphone's process dies, both the program and its video server must
                // end.
                Assert.True(videoServer.WaitForExit(10000));
            }
        }

        /// <summary>Starts the program for the softphone, which creates a meeting of all tools and joins it as its host.</summary>
        static void HostMeeting(Softphone phone, int softphonePid)
        {
            // The same free port goes into GuiBegin and into the join.
            int port = Softphone.FreePort();
            phone.StartProgram();
            phone.Send(phone.GuiBegin("1001", softphonePid, port));
            Assert.Equal(0, phone.Receive(SoftphoneConnector.DM_GUI_BEGIN_END).Result);
            // This is a one-user meeting. Its creation is used only for the first one-time
            // password, which the join needs.
            phone.Send(new SphoneSendData { MethodType = SoftphoneConnector.DM_MEETING_CREATE_BEGIN, Gid = "g1", ToolList = 0x1F, UserList = new[] { new TelephoneUserInformation { TelephoneNumber = "1001", UserName = "A" } } });
            GuiCallbackData created = phone.Receive(SoftphoneConnector.DM_MEETING_CREATE_END);
            phone.Send(new SphoneSendData { MethodType = SoftphoneConnector.DM_MEETING_JOIN_BEGIN, Gid = "g1", ToolList = 0x1F, UserOneTimePassword = created.OtpList[0], IpAddress = "127.0.0.1", PortNumber = port });
            Assert.Equal(0, phone.Receive(SoftphoneConnector.DM_MEETING_JOIN_BEGIN_END, 30).Result);
        }

        static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets the file open while another process holds it open for
            // writing.
            using (var r = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return r.ReadToEnd();
        }
    }

    /// <summary>
    /// Run with the start token as its own first argument, which DataMeeting.exe's Main reads from
    /// the command line: that Main starts in one AppDomain and, once the first start's window loop
    /// runs, again in a second one on another thread (Mono shares a named mutex between the
    /// domains of a process, not between processes). Exits with the second start's return code;
    /// its message box is answered; it ends within 40 s whatever happens.
    /// </summary>
    public static class TwoStarts
    {
        /// <summary>
        /// Static fields exist per AppDomain, so this is the second domain's copy, set by
        /// AnswerMessageBoxes to keep the timer referenced while it runs.
        /// </summary>
        static System.Windows.Forms.Timer answer;

        [STAThread]
        public static void Main()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataMeeting.exe");
            // A background watchdog ends the whole process with code 98 after 40 s, so a hung
            // start can't block the calling test, whose assert on 2 then fails.
            new Thread(() => { Thread.Sleep(40000); Environment.Exit(98); }) { IsBackground = true }.Start();
            var running = new ManualResetEvent(false);
            AppDomain first = AppDomain.CreateDomain("first");
            // A WaitHandle is a MarshalByRefObject, so the first domain gets a proxy to this same
            // event and can signal this domain.
            first.SetData("running", running);
            // The first domain hooks Application.Idle before running the program, so the event is
            // set once the program's message loop goes idle.
            new Thread(() => { first.DoCallBack(SignalWhenRunning); first.ExecuteAssembly(exe); }) { IsBackground = true }.Start();
            // The second start waits here, so it begins only while the first one's window loop is
            // running.
            running.WaitOne();
            AppDomain second = AppDomain.CreateDomain("second");
            // The answering timer is installed in the second domain before its program runs, so
            // the message box that start shows gets clicked and ExecuteAssembly can return its
            // code.
            second.DoCallBack(AnswerMessageBoxes);
            Environment.Exit(second.ExecuteAssembly(exe));
        }

        static void SignalWhenRunning()
        {
            // This runs inside the first domain and fetches the event Main stored there. Idle
            // fires repeatedly, but setting an event that is already set changes nothing.
            Application.Idle += delegate { ((EventWaitHandle)AppDomain.CurrentDomain.GetData("running")).Set(); };
        }

        static void AnswerMessageBoxes()
        {
            answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                // Every 200 ms, each open form whose type name contains MessageBox gets its first
                // button clicked. ToList copies the forms first, because a click can close a form
                // and change Application.OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    f.Controls.OfType<Button>().First().PerformClick();
            };
            answer.Start();
        }
    }
}
