/*
 * Runs the installer's custom actions in a sandbox. The assembly is copied to a private install
 * folder, loaded from there, and its MyProjectInstaller is driven with install-context parameters
 * given as name=value strings. Sandbox.Answering runs an action, answers its prompts with the
 * given values and returns what was asked, so tests check both the prompts and the effects: the
 * trial date in both registry hives, the XML port in SvcConfig.ini, the data folders, and the
 * prerequisite uninstall recorded in the install log. Dispose clears the data folders after every
 * test.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The installer's custom actions, run as the setup host runs them: the class is loaded from the
// install folder and Install/Commit/Uninstall are called with the host's parameters.
[Collection("Installer")]
public class CustomInstallerTests : IDisposable
{
    static readonly string Inst = Path.Combine(Sandbox.Root, "inst");
    static readonly string Shared = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
    /// <summary>
    /// The folder Commit creates and Uninstall removes when its prompt is answered Yes.
    /// </summary>
    static readonly string Data = Path.Combine(Shared, "Fabrikam-i", "Shared Services");
    /// <summary>
    /// An older data location that Uninstall removes along with Data.
    /// </summary>
    static readonly string OldData = Path.Combine(Shared, "Cygnus Application Suite", "SharedServices");
    /// <summary>
    /// The install log; tests count its launch lines before and after an action to see whether a
    /// new uninstall was started.
    /// </summary>
    static readonly string Log = Path.Combine(Shared, "TorvoTix", "RPInstallLog.txt");
    static readonly string Ini = Path.Combine(Inst, "SvcConfig.ini");
    /// <summary>
    /// Key that holds the trial date value in both hives; Trial reads it.
    /// </summary>
    const string TrialKey = @"Software\Classes\CLSID\{541F8A55-0B87-409c-8AD5-835EFF47B44A}";

    /// <summary>
    /// Copies the installer and its companion assemblies from the test output into Inst once,
    /// overwriting earlier copies, so the installer is loaded from its own folder.
    /// </summary>
    static CustomInstallerTests()
    {
        Directory.CreateDirectory(Inst);
        foreach (string f in new[] { "CustomInstaller.dll", "Constants.dll", "Localization.dll" })
            File.Copy(Path.Combine(Sandbox.Bin, f), Path.Combine(Inst, f), true);
        // The installer takes its folder from its code base less "file:" and three characters, as
        // for a Windows drive path; here the rest is the path without its leading '/'.
        Environment.CurrentDirectory = "/";
    }

    /// <summary>
    /// Loads through LoadFrom so the code base is Inst. Each parameter is split at its first '='
    /// only, e.g. "Prereq=Test Prereq" gives key Prereq and value "Test Prereq"; a parameter with
    /// no '=' throws on kv[1].
    /// </summary>
    static Installer Create(params string[] parameters)
    {
        Assembly a = Assembly.LoadFrom(Path.Combine(Inst, "CustomInstaller.dll"));
        var installer = (Installer)Activator.CreateInstance(a.GetType("CustomInstaller.MyProjectInstaller"));
        installer.Context = new InstallContext();
        foreach (string p in parameters)
        {
            string[] kv = p.Split(new[] { '=' }, 2);
            installer.Context.Parameters[kv[0]] = kv[1];
        }
        return installer;
    }

    /// <summary>
    /// Returns the trial date, or null when the key or value is missing or the value is not a
    /// string.
    /// </summary>
    static string Trial(RegistryKey hive)
    {
        using (RegistryKey k = hive.OpenSubKey(TrialKey))
            return k?.GetValue("kdi.eoff") as string;
    }

    static string[] LaunchLines()
    {
        // Counts only lines for the test prerequisite; a missing log counts as no lines.
        return File.Exists(Log) ? File.ReadAllLines(Log).Where(l => l.Contains("Launched uninstall of Test Prereq")).ToArray() : new string[0];
    }

    /// <summary>
    /// Deletes each data folder, then its parent only if that is left empty, so a parent holding
    /// other content stays.
    /// </summary>
    public void Dispose()
    {
        foreach (string d in new[] { Data, OldData })
        {
            if (Directory.Exists(d)) Directory.Delete(d, true);
            string parent = Path.GetDirectoryName(d);
            if (Directory.Exists(parent) && !Directory.EnumerateFileSystemEntries(parent).Any()) Directory.Delete(parent);
        }
    }

    [Fact]
    public void CommitRecordsTheTrialDateCreatesTheDataFolderAndWritesTheXmlPort()
    {
        // With this PBX type Commit asks for the XML port; the answer 9090 must replace 8080.
        File.WriteAllText(Ini, "[Connection]\r\nPbxType=SV9100\r\nXmlPort=8080\r\n");
        Installer installer = Create("Product=Shared Services", "Service=1");
        var state = new Hashtable();

        // Install and Commit share one state table, since the host passes it from one step to the
        // next.
        var asked = Sandbox.Answering(() => { installer.Install(state); installer.Commit(state); }, 9090);

        Assert.Single(asked);
        Assert.Equal("9090", new WinUtils.IniFile(Ini).ReadString("Connection", "XmlPort"));
        Assert.True(Directory.Exists(Data));
        string date = Trial(Registry.LocalMachine);
        Assert.NotNull(date);
        // Commit writes the same date under LocalMachine and CurrentUser.
        Assert.Equal(date, Trial(Registry.CurrentUser));
        // The program's trial reader takes the recorded date as the first use and stores it back as it was.
        new ElriNia.clsTrialPeriod(ElriNia.clsTrialPeriod.TrialApps.CygnusDesktop, 30, 100);
        Assert.Equal(date, Trial(Registry.LocalMachine));
    }

    [Fact]
    public void ALaterCommitKeepsTheFirstDateForTheUserAndAsksNoPortOfAnSV8100()
    {
        File.WriteAllText(Ini, "[Connection]\r\nPbxType=SV8100\r\nXmlPort=8080\r\n");
        // The first commit records the date; deleting the user copy leaves it only under
        // LocalMachine, so the second Commit must copy that date back rather than record a new
        // one.
        Sandbox.Answering(() => Create("Service=1").Commit(new Hashtable()));
        string first = Trial(Registry.LocalMachine);
        using (RegistryKey k = Registry.CurrentUser.OpenSubKey(TrialKey, true))
            k.DeleteValue("kdi.eoff");

        var asked = Sandbox.Answering(() => Create("Service=1").Commit(new Hashtable()));

        Assert.Empty(asked);
        Assert.Equal(first, Trial(Registry.LocalMachine));
        Assert.Equal(first, Trial(Registry.CurrentUser));
        // With this PBX type no prompt is shown and the ini keeps 8080.
        Assert.Equal("8080", new WinUtils.IniFile(Ini).ReadString("Connection", "XmlPort"));
    }

    [Fact]
    public void UninstallRemovesTheDataWhenAskedAndHandsThePrerequisiteToProcDelay()
    {
        const string code = "{0A1B2C3D-4E5F-6071-8293-A4B5C6D7E8F9}";
        using (RegistryKey k = Sandbox.Uninstall(code))
        {
            k.SetValue("DisplayName", "Test Prereq");
            // Given in the /I form; the asserts on ProcDelay's arguments expect /passive /X with
            // the same code.
            k.SetValue("UninstallString", "MsiExec.exe /I" + code);
        }
        // Where the suite's setup puts ProcDelay (047).
        string installs = Path.Combine(Shared, "TorvoTix", "Installs");
        // True only when this test creates the folder, so only then is it deleted afterwards.
        bool placed = !Directory.Exists(installs);
        if (placed)
        {
            Directory.CreateDirectory(Path.Combine(installs, "Fabrikam UC Suite"));
            File.Copy(Path.Combine(Sandbox.Bin, "ProcDelay.exe"), Path.Combine(installs, "Fabrikam UC Suite", "ProcDelay.exe"));
        }
        Directory.CreateDirectory(Data);
        Directory.CreateDirectory(OldData);
        Directory.CreateDirectory(Path.Combine(Inst, "sub"));
        int launched = LaunchLines().Length;
        try
        {
            // Both prompts answered Yes; the asserts show that the data folders are removed and
            // the prerequisite uninstall is launched.
            var asked = Sandbox.Answering(() => Create("Service=1", "Prereq=Test Prereq").Uninstall(new Hashtable()),
                DialogResult.Yes, DialogResult.Yes);

            Assert.Equal(2, asked.Count);
            Assert.False(Directory.Exists(Data));
            Assert.False(Directory.Exists(OldData));
            // Subfolders of the install folder are removed, while the installer's own files stay.
            Assert.False(Directory.Exists(Path.Combine(Inst, "sub")));
            Assert.True(File.Exists(Path.Combine(Inst, "CustomInstaller.dll")));
            string[] lines = LaunchLines();
            Assert.Equal(launched + 1, lines.Length);
            // The new log line carries the launched process's ID as PID=n.
            int pid = int.Parse(Regex.Match(lines.Last(), @"PID=(\d+)").Groups[1].Value);
            string[] argv = new string[0];
            // Reads the command line from /proc up to 100 times 50 ms apart until it shows
            // ProcDelay.exe; the arguments are NUL-separated, so each one becomes its own entry.
            for (int i = 0; i < 100 && !argv.Any(a => a.EndsWith("ProcDelay.exe")); i++, Thread.Sleep(50))
                argv = File.ReadAllText("/proc/" + pid + "/cmdline").Split('\0');
            try
            {
                Assert.Contains("exe=MsiExec.exe", argv);
                Assert.Contains("exeargs=/passive /X" + code, argv);
                // pid= names this test process, whose exit ProcDelay waits for.
                Assert.Contains("pid=" + Process.GetCurrentProcess().Id, argv);
            }
            finally
            {
                // ProcDelay waits for this process to end before it runs the command.
                Process.GetProcessById(pid).Kill();
            }
        }
        finally
        {
            // Removes the uninstall entry even when an assertion fails.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + code);
            if (placed) Directory.Delete(installs, true);
        }
    }

    [Fact]
    public void ASilentUpgradeKeepsTheDataAndLeavesThePrerequisite()
    {
        Directory.CreateDirectory(Data);
        int launched = LaunchLines().Length;

        // With Silent and Upgrade set, Uninstall must show no prompt, keep Data and add no launch
        // line.
        var asked = Sandbox.Answering(() =>
            Create("Service=1", "Silent=true", "Prereq=Test Prereq", "Upgrade=true").Uninstall(new Hashtable()));

        Assert.Empty(asked);
        Assert.True(Directory.Exists(Data));
        Assert.Equal(launched, LaunchLines().Length);
    }
}
