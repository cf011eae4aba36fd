/*
 * Drives DataMeeting.exe from a test the way a softphone would. Start runs any assembly under mono
 * with HOME, PATH and the library path pointed into the test's own folders. StartProgram launches
 * the program and polls until its named pipe accepts a client, then starts a reader thread that
 * collects every incoming message into a list, which Receive searches under a lock. Send and
 * Receive work only after StartProgram has set the pipe. Dispose closes the pipe, kills a program
 * still running and deletes the temporary HOME.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CALTETIX.Softphone.DataMeeting.Common;
using CALTETIX.Softphone.DataMeeting.SoftphoneConnector;

namespace DataMeetingProgram.Tests
{
    /// <summary>
    /// Plays the softphone that starts DataMeeting.exe: runs the program from bin/ (under the
    /// test's Xvfb display, with HOME in a temporary folder) and talks to it over its pipe.
    /// </summary>
    internal sealed class Softphone : IDisposable
    {
        /// <summary>
        /// Passed by StartProgram as the program's only argument.
        /// </summary>
        public const string Token = "4DG13ENA42I709TB4dE05BE106M7C1A8BAT9C7AF43D";
        /// <summary>
        /// Static initializers run in textual order, so Root is set before Bin combines it; both
        /// are shared by every instance.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static readonly string Bin = Path.Combine(Root, "bin");

        /// <summary>
        /// One folder per instance, so tests running side by side never share HOME, logs or
        /// settings; the "N" format gives 32 hex digits without hyphens.
        /// </summary>
        public readonly string Home = Path.Combine(Path.GetTempPath(), "dmprog-" + Guid.NewGuid().ToString("N"));
        public Process Program;
        /// <summary>
        /// Null until StartProgram connects; Send, the reader thread and Dispose all use this one
        /// stream.
        /// </summary>
        private NamedPipeClientStream pipe;
        /// <summary>
        /// Filled by the reader thread and drained by Receive; it is also the lock and monitor both
        /// sides use, so every access goes through lock (received).
        /// </summary>
        private readonly List<GuiCallbackData> received = new List<GuiCallbackData>();

        /// <summary>
        /// Walks up from the test assembly's folder one parent at a time until a folder holds
        /// CtiSuite.sln. The trailing slash is trimmed first because GetDirectoryName of "a/b/"
        /// gives "a/b", and the loop would not move up.
        /// </summary>
        static string FindRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "CtiSuite.sln"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }

        public Softphone()
        {
            Directory.CreateDirectory(Home);
        }

        /// <summary>Runs exe (in bin/ or elsewhere) with args and returns the process.</summary>
        public Process Start(string exe, params string[] args)
        {
            // Every argument is wrapped in double quotes, so Start("x.exe", "a b") runs: mono
            // "x.exe" "a b".
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.EnvironmentVariables["HOME"] = Home;
            // Putting stubs/cmd first makes its commands win over any command of the same name on
            // the machine's PATH.
            psi.EnvironmentVariables["PATH"] = Path.Combine(Root, "stubs", "cmd") + ":" + Environment.GetEnvironmentVariable("PATH");
            psi.EnvironmentVariables["LD_LIBRARY_PATH"] = Bin;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            // Both streams are redirected, so they are read asynchronously and their lines thrown
            // away; left unread, a full pipe buffer could block the child on a write.
            p.OutputDataReceived += delegate { };
            p.ErrorDataReceived += delegate { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        /// <summary>Runs a settings command to its end and returns the exit code.</summary>
        public int Run(string exe, params string[] args)
        {
            using (Process p = Start(exe, args))
            {
                // Fails the test after 60 seconds instead of hanging. ExitCode is read only after
                // the wait succeeded, since reading it earlier throws.
                Assert(p.WaitForExit(60000), "settings command did not end");
                return p.ExitCode;
            }
        }

        /// <summary>Starts DataMeeting.exe with the start token and connects to its pipe.</summary>
        public void StartProgram()
        {
            Program = Start(Path.Combine(Bin, "DataMeeting.exe"), Token);
            // The pipe appears only after the program has started up. The loop therefore tries for
            // up to 30 seconds; each try waits up to a second in Connect and then 200 ms.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (true)
            {
                var p = new NamedPipeClientStream(".", SoftphoneConnector.PIPE_NAME, PipeDirection.InOut);
                try
                {
                    p.Connect(1000);
                    pipe = p;
                    break;
                }
                catch (Exception)
                {
                    p.Dispose();
                    // The ternary is needed because the message is built before Assert checks the
                    // condition, and ExitCode throws while the process is still running.
                    Assert(!Program.HasExited, "DataMeeting ended with " + (Program.HasExited ? Program.ExitCode : 0));
                    Assert(DateTime.Now < end, "no pipe");
                    Thread.Sleep(200);
                }
            }
            // Runs until ReadMessage returns null or throws. Any exception, such as the one raised
            // when Dispose closes the pipe, just ends the thread.
            var reader = new Thread(() =>
            {
                string xml;
                try
                {
                    while ((xml = SoftphoneConnector.ReadMessage(pipe)) != null)
                    {
                        var gcd = (GuiCallbackData)SerializableData.Desirialize(xml, typeof(GuiCallbackData));
                        // PulseAll wakes every waiting Receive, so each can look for its own
                        // message type.
                        lock (received) { received.Add(gcd); Monitor.PulseAll(received); }
                    }
                }
                catch (Exception) { }
            });
            // A background thread does not keep the test process alive if the pipe never closes.
            reader.IsBackground = true;
            reader.Start();
        }

        public void Send(SphoneSendData ssd)
        {
            SoftphoneConnector.WriteMessage(pipe, ssd.Serialize());
        }

        /// <summary>Waits for the program's answer or notice of the given type.</summary>
        public GuiCallbackData Receive(int messageType, int seconds = 20)
        {
            // The deadline is fixed once, so wake-ups for other message types do not extend the
            // wait.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            lock (received)
            {
                while (true)
                {
                    // Takes the earliest matching message and removes it, so each message is
                    // returned only once. Messages of other types stay queued for later calls.
                    GuiCallbackData found = received.Find(g => g.MessageType == messageType);
                    if (found != null) { received.Remove(found); return found; }
                    TimeSpan left = end - DateTime.Now;
                    Assert(left > TimeSpan.Zero, "no answer " + messageType.ToString("X"));
                    // Wait releases the lock so the reader thread can add messages. It returns on
                    // a pulse or when the remaining time runs out, and the loop then searches
                    // again.
                    Monitor.Wait(received, left);
                }
            }
        }

        /// <summary>DM_GUI_BEGIN as the softphone sends it; the session manager gets a free port range.</summary>
        public SphoneSendData GuiBegin(string userId, int softphonePid, int portMin)
        {
            // TraceLogFolder below points here, so the folder exists before the program is told to
            // log into it.
            Directory.CreateDirectory(Path.Combine(Home, "log"));
            // The group communication range is portMin to portMin + 10, so 40000 gives 40000 to
            // 40010; the video ranges are fixed.
            return new SphoneSendData
            {
                MethodType = SoftphoneConnector.DM_GUI_BEGIN,
                UserId = userId,
                SoftphoneProcessId = (uint)softphonePid,
                StartupGuiParams = new StartupGuiParameters
                {
                    NicIpAddress = "127.0.0.1",
                    TraceLogInfo = new TraceLogInformation { IsSaveTraceLog = 1, GuiLogLevel = 5, ContainerLogLevel = 5, MaxLengthLogFile = 1000000, MaxCountSmallLogFile = 1, MaxCountMediumLogFile = 1, MaxCountLargeLogFile = 1, TraceLogFolder = Path.Combine(Home, "log") },
                    LanguageInfo = new LanguageInformation { DefaultStringTable = "", SelectedStringTable = "" },
                    NetworkInfo = new NetworkInformation { GroupCommunicationPortMin = (uint)portMin, GroupCommunicationPortMax = (uint)portMin + 10, VideoSendPortMin = 41000, VideoSendPortMax = 41100, VideoRecvPortMin = 42000, VideoRecvPortMax = 42100 },
                    HelpFile = "",
                },
            };
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the system pick a free loopback port. The listener is stopped
            // at once so the caller can use the number, which was free only at the moment of this
            // check.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static void Assert(bool ok, string message)
        {
            // Throwing XunitException makes xUnit report the message as an ordinary assertion
            // failure.
            if (!ok) throw new Xunit.Sdk.XunitException(message);
        }

        public void Dispose()
        {
            // Closing the pipe first also ends the reader thread. A program still running is then
            // killed and given 5 seconds to exit. Deleting HOME is best effort, since files in it
            // may still be held.
            if (pipe != null) pipe.Dispose();
            if (Program != null && !Program.HasExited) { Program.Kill(); Program.WaitForExit(5000); }
            try { Directory.Delete(Home, true); } catch (Exception) { }
        }
    }
}
