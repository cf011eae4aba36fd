/*
 * Runs the phone program's start scenarios, each in its own mono child process, and checks what
 * that process reports. Run prepares a fresh folder and points the child's HOME, Mono registry and
 * extension list into it. It then reads the child's standard output: key=value lines fill the
 * returned dictionary, and message= lines go into messages in the order they were printed. Each
 * test picks a scenario name and asserts on those keys and messages, and Dispose removes the
 * folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ElriNia;
using Xunit;

namespace CtiPhone.Tests
{
    /// <summary>
    /// The PC Phone start, each case in a process of its own (Program.cs) with its own work
    /// folder and registry, on the TAPI stand-in with extensions 101, 102 and 103.
    /// </summary>
    public class StartupTests : IDisposable
    {
        /// <summary>
        /// A new 32-hex-digit name per instance; xUnit builds a new instance for each test, so no
        /// two cases share settings, home or registry.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "ctiphone-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> messages = new List<string>();

        public void Dispose()
        {
            // Only IOException is swallowed, so a folder that cannot be removed does not turn a
            // finished test into a failure.
            try { System.IO.Directory.Delete(work, true); } catch (IOException) { }
        }

        private Dictionary<string, string> Run(string scenario, string arg = "")
        {
            System.IO.Directory.CreateDirectory(Path.Combine(work, "home"));
            // Overwrite is on, so a second Run within one test does not fail on the copy already
            // there.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings.ini"), Path.Combine(work, "Settings.ini"), true);
            // The child gets the test assembly path, the scenario, the work folder and the
            // optional extra argument, with the paths quoted so each stays one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" {3}",
                typeof(Program).Assembly.Location, scenario, work, arg))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            info.EnvironmentVariables["HOME"] = Path.Combine(work, "home");
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(work, "machine");
            info.EnvironmentVariables["TAPI_STUB_EXTENSIONS"] = "101,102,103";
            Dictionary<string, string> result = new Dictionary<string, string>();
            using (Process p = Process.Start(info))
            {
                string line;
                // ReadLine returns null only once the child closes its output, so the loop runs
                // until the child has written everything.
                while ((line = p.StandardOutput.ReadLine()) != null)
                {
                    int eq = line.IndexOf('=');
                    // Lines with no '=' or an empty key are skipped; when a key repeats, its last
                    // value wins.
                    if (eq <= 0)
                        continue;
                    if (line.StartsWith("message="))
                        messages.Add(line.Substring(eq + 1));
                    else
                        result[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
                // The exit wait comes after the output is drained, because waiting first could
                // block while the child sits on a full pipe.
                Assert.True(p.WaitForExit(60000));
            }
            return result;
        }

        [Fact]
        public void FirstStartOpensTheWizardWhichSavesTheSettingsForTheNextStart()
        {
            Dictionary<string, string> r = Run("wizard");
            Assert.Equal("False", r["firstLoad"]);
            Assert.Equal("True", r["wizard"]);
            CygSettings saved = CygSettings.Load(Path.Combine(work, "Settings.xml"));
            Assert.Equal("127.0.0.1", saved.ServerIP);
            Assert.Equal(8282, saved.CtiPort);
            Assert.Equal("102", saved.CtiExtension);
            Assert.True(saved.CtiMode);
            Assert.Equal("True", r["nextLoad"]);
            Assert.Equal("102", r["extension"]);
        }

        [Fact]
        public void ASecondStartOfTheProgramWakesTheFirstThroughRmtMgrAndEnds()
        {
            Dictionary<string, string> r = Run("handoff");
            Assert.Equal("False", r["firstIsDuplicate"]);
            Assert.Equal("True", r["signalled"]);
            Assert.Equal("True", r["secondReturned"]);
        }

        [Fact]
        public void ThePhonesRemotingPortAnswersPlainCallsAndRefusesObjectReferences()
        {
            Dictionary<string, string> r = Run("port");
            Assert.Equal("True", r["version"]);
            Assert.Equal("SecurityException", r["handler"]);
        }

        [Fact]
        public void CallsThroughTheAssistantAreDialledHeldDroppedAnsweredAndTransferred()
        {
            Dictionary<string, string> r = Run("call");
            Assert.Equal("Assistant.frmAssist", r["mainForm"]);
            foreach (string step in new[] { "rings", "callButton", "connected", "held", "retrieved", "dropped", "speedDial", "directory", "incoming", "answered", "transferred" })
                Assert.True(r.ContainsKey(step) && r[step] == "True", step);
        }

        [Fact]
        public void TrialModeShowsTheDaysLeftThenGoesOn()
        {
            // messages keeps output order, so index 0 is the first notice the child printed.
            Run("trial", "0");
            Assert.Contains("60 days left", messages[0]);
            // it goes on to the PBX, whose seat licence stand-in refuses the device
            Assert.Contains("Unable to connect", messages[1]);
        }

        [Fact]
        public void TrialModeStopsTheStartOnceTheTrialIsUsedUp()
        {
            // Assert.Single fails unless exactly one message was printed, so the start must stop
            // before any connection message appears.
            Dictionary<string, string> r = Run("trial", "999");
            Assert.Equal("False", r["initialized"]);
            Assert.Contains("expired", Assert.Single(messages));
        }
    }
}
