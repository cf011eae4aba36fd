/*
 * Drives the configuration tool against a Shared Services side that runs in its own AppDomain,
 * sets and reads its controls through ConfigSession, and checks what OK leaves in the settings
 * files, in the registry and in the running service. xUnit makes a new instance for each test and
 * disposes it afterwards, so every test starts with a snapshot of the three shared files in the
 * service's data folder and ends with that snapshot put back. Several tests reach private members
 * by reflection. Two tests work outside ConfigSession: one starts a whole run of the program in a
 * separate mono process, and one shows the file-copy dialog.
 */
using System;
using System.IO;
using System.Linq;
using ElriNia;
using Microsoft.Win32;
using Xunit;

public class ServiceConfigTests : IDisposable
{
    static readonly string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix", "Shared Services");
    static readonly string SettingsFile = Path.Combine(DataFolder, "Settings.xml");
    /// <summary>
    /// The order is relied on: index 1 is OMSettings.xml, which the last test checks to see that an
    /// O&amp;M fetch was saved.
    /// </summary>
    static readonly string[] Shared = { SettingsFile, Path.Combine(DataFolder, "OMSettings.xml"), Path.Combine(DataFolder, "PresenceStates.xml") };
    /// <summary>
    /// One entry per Shared file, in the same order, holding its bytes or null where the file did
    /// not exist.
    /// </summary>
    readonly byte[][] before;

    // The data folder is the one the service uses: what the tool saves there is put back after.
    public ServiceConfigTests()
    {
        // Read in the constructor, so the snapshot is taken before any session of the test opens
        // or saves.
        before = Shared.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
    }

    public void Dispose()
    {
        for (int i = 0; i < Shared.Length; i++)
        {
            // A null entry means the file did not exist before the test, so deleting it restores
            // that state; File.Delete does nothing when the file is absent.
            if (before[i] != null) File.WriteAllBytes(Shared[i], before[i]);
            else File.Delete(Shared[i]);
        }
    }

    [Fact]
    public void ConnectsToTheServiceAndTheLeftButtonsSwapThePages()
    {
        ConfigSession s = ConfigSession.Open();
        try
        {
            Assert.True(s.IsOpen);
            Assert.Equal("ServerSettings", s.Page);
            // Open has already started the service side, which wrote this port into the registry
            // values the tool reads, so the field shows the same number.
            Assert.Equal(ServiceSide.Port.ToString(), s.Get("txtServerPort"));
            s.Click("btnDialing");
            Assert.Equal("DialPrefs", s.Page);
            Assert.Equal("Dialing Rules", s.Title);
            // The dialing rules come from the running service.
            Assert.Equal(ServiceSide.Manager.EmergencyNumber, s.Get("txtEmergency"));
            s.Click("btnVM");
            Assert.Equal("VMailPrefs", s.Page);
            s.Click("btnPhone");
            Assert.Equal("SystemSettings", s.Page);
        }
        finally
        {
            ConfigSession.End(s);
        }
    }

    [Fact]
    public void OkSavesTheSettingsFileTheRegistryAndTheServiceAndTheNextRunShowsThem()
    {
        ConfigSession s = ConfigSession.Open();
        s.Click("btnPhone");
        s.Set("txtSipPort", "5091");
        s.Set("txtOMUser", "USER7");
        s.Click("btnDialing");
        s.Set("txtEmergency", "112");
        s.Click("btnVM");
        s.Set("tbPilot", "790");
        s.Click("btnServer");
        s.Set("chkMachineName", "True");
        s.Set("chkTrace", "True");
        // OK saves and closes the form, so IsOpen turns false because the form is disposed or
        // hidden.
        s.Click("btnOK");
        Assert.False(s.IsOpen);
        // Still needed after OK: End stops the form's presence client, which closing the form does
        // not do.
        ConfigSession.End(s);

        CygSettings saved = CygSettings.Load(SettingsFile);
        Assert.Equal(5091, saved.SipPort);
        Assert.Equal("USER7", saved.OMUser);
        Assert.True(saved.VerboseLogging);
        // A remoting proxy to the singleton CtiManager in the service's domain, so these values
        // are what the tool sent across, not local copies.
        ICtiManager manager = ServiceSide.Manager;
        Assert.Equal("112", manager.EmergencyNumber);
        Assert.Equal("790", manager.VoiceMailPilot);
        Assert.Equal(5091, manager.CygnusSettings.SipPort);
        Assert.True(manager.TraceLogging);
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\TorvoTix\CtiService"))
            Assert.Equal(bool.TrueString, key.GetValue("UseMachineName"));

        // A new session runs in a fresh AppDomain, so it can show only what the first run
        // persisted.
        ConfigSession again = ConfigSession.Open();
        try
        {
            Assert.Equal("True", again.Get("chkMachineName"));
            again.Click("btnPhone");
            Assert.Equal("5091", again.Get("txtSipPort"));
            again.Click("btnDialing");
            Assert.Equal("112", again.Get("txtEmergency"));
            again.Click("btnVM");
            Assert.Equal("790", again.Get("tbPilot"));
        }
        finally
        {
            ConfigSession.End(again);
            // The registry is not among the files that Dispose restores, and ServiceSide writes
            // this value only on its first start, so it is set back here for the tests that
            // follow.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\TorvoTix\CtiService"))
                key.SetValue("UseMachineName", bool.FalseString);
        }
    }

    [Fact]
    public void FeatureCodesAreFetchedFromThePbxThroughOAndMAndSentToTheService()
    {
        ConfigSession s = ConfigSession.Open();
        s.Click("btnPhone");
        s.Set("txtIP", "127.0.0.1");
        s.Set("txtOMPort", "8010");
        s.Set("txtOMUser", "USER1");
        s.Set("txtOMPass", "1111");
        s.Click("btnTelSettings");
        Assert.Equal("TelPrefs", s.Page);
        s.Click("btnFetch");
        // The date field shows the "Never" string until a fetch completes, so any other text means
        // codes came back.
        Assert.NotEqual(Constants.Strings.GetString("Never"), s.Get("txtDate"));
        s.Click("btnOK");
        ConfigSession.End(s);

        // Read from the service after OK, which shows the fetched codes were sent on, not only
        // shown on the page.
        FeatureCode[] codes = ServiceSide.Manager.CurrentSettings.AllFeatureCodes;
        Assert.Equal("*10", codes.First(c => c.Feature == FeatureCodes.NightService).AccessCode);
        Assert.Equal("*11", codes.First(c => c.Feature == FeatureCodes.CallForwardAll).AccessCode);
    }

    [Fact]
    public void ARefusedOAndMLoginFetchesNothing()
    {
        Type helper = typeof(ServiceConfig.frmSvcConfig2).Assembly.GetType("ServiceConfig.OMHelper");
        var fetch = helper.GetMethod("FetchOMInfo", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        // Calls the private static fetch directly with a password the O&M side refuses; a false
        // result means no settings were fetched.
        Assert.False((bool)fetch.Invoke(null, new object[] { "127.0.0.1", 8010, "USER1", "9999" }));
    }

    [Fact]
    public void WithTheOmniSystemThePresencePageShowsThePresenceServersStates()
    {
        // The form reads the PBX type from beside the program that runs it, here the test host.
        string beside = Path.Combine(System.Windows.Forms.Application.StartupPath, "SvcConfig.ini");
        // The ini is deleted afterwards only if this test wrote it, so a file that already existed
        // is left alone.
        bool own = !File.Exists(beside);
        if (own) File.WriteAllText(beside, ConfigSession.Options("AlcatelOmni"));
        ConfigSession s = ConfigSession.Open("AlcatelOmni");
        try
        {
            // The presence button becomes enabled later, not at once, so WaitEnabled keeps the
            // message loop running for up to 60 seconds.
            Assert.True(s.WaitEnabled("btnPresence", 60));
            s.Click("btnPresence");
            Assert.Equal("PresenceSettings", s.Page);
            // One row for each state but Unknown.
            string[] states = s.Column("dgvDetails", 1);
            Assert.Equal(13, states.Length);
            Assert.Contains("In the Office", states);
        }
        finally
        {
            ConfigSession.End(s);
            if (own) File.Delete(beside);
        }
    }

    [Fact]
    public void AfterSortingTheTrunkGroupsARowShowsItsOwnGroupsTrunks()
    {
        // The two groups carry different trunks, 11 and 22, so a row that shows the wrong group's
        // trunks fails the check.
        AcdCommon.TrunkGroup[] groups =
        {
            new AcdCommon.TrunkGroup { Number = 1, Name = "Sales", Trunks = new[] { new AcdCommon.TrunkDesc { Number = 11 } } },
            new AcdCommon.TrunkGroup { Number = 2, Name = "Support", Trunks = new[] { new AcdCommon.TrunkDesc { Number = 22 } } },
        };
        var page = new ServiceConfig.UcTrunkGroups { Dock = System.Windows.Forms.DockStyle.Fill };
        page.GetType().GetMethod("Setup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, new object[] { groups });
        using (var form = new System.Windows.Forms.Form())
        {
            form.Controls.Add(page);
            form.Show();
            System.Windows.Forms.Application.DoEvents();
            var grid = (System.Windows.Forms.DataGridView)page.Controls.Find("dgvGroups", true)[0];
            var trunks = (System.Windows.Forms.DataGridView)page.Controls.Find("dgvTrunks", true)[0];
            // A descending sort puts group 2 first; selecting row 0 must then show trunk 22 (shown
            // as "022"), not trunk 11 from the group that was first before the sort.
            grid.Sort(grid.Columns[0], System.ComponentModel.ListSortDirection.Descending);
            grid.CurrentCell = grid.Rows[0].Cells[0];
            Assert.Equal("02", grid.Rows[0].Cells[0].Value);
            Assert.Equal("022", trunks.Rows[0].Cells[0].Value);
        }
    }

    [Fact]
    public void InTheSortedPresenceGridResetTakesTheCustomIconOffTheRowsOwnState()
    {
        // The presence server holds a custom icon for In the Office.
        ElriNia.ICtiManager unused = ServiceSide.Manager;
        var glue = (PresenceCommon.PresenceSrvrGlu.IPresenceGlue)Activator.GetObject(typeof(PresenceCommon.PresenceSrvrGlu.IPresenceGlue), "tcp://127.0.0.1:" + ServiceSide.Port + "/PresenceGlue.binary");
        PresenceCommon.PresenceStateDescriptor[] held = null;
        // Up to 300 tries with 100 ms pauses, about 30 seconds, while the presence server is not
        // yet reachable; only RemotingException is retried.
        for (int i = 0; i < 300 && held == null; i++)
        {
            try { held = glue.StateDescriptors; }
            catch (System.Runtime.Remoting.RemotingException) { System.Threading.Thread.Sleep(100); }
        }
        // Marks In the Office on the local copy of the descriptors, then sends the whole array
        // back so the server holds the custom icon.
        held.First(d => d.State == PresenceCommon.PresenceStates.InTheOffice).HasCustomImage = true;
        glue.StateDescriptors = held;
        string beside = Path.Combine(System.Windows.Forms.Application.StartupPath, "SvcConfig.ini");
        bool own = !File.Exists(beside);
        if (own) File.WriteAllText(beside, ConfigSession.Options("AlcatelOmni"));
        ConfigSession s = ConfigSession.Open("AlcatelOmni");
        try
        {
            Assert.True(s.WaitEnabled("btnPresence", 60));
            s.Click("btnPresence");
            Assert.Equal(new[] { "InTheOffice" }, s.CustomImages());
            s.Sort("dgvDetails", 1);
            // Looks the row up in the grid after sorting; the assertion makes sure it is not the
            // first row, so the reset has to follow the sorted position rather than a fixed index.
            int row = Array.IndexOf(s.Column("dgvDetails", 1), "In the Office");
            Assert.NotEqual(0, row);
            s.ResetIcon(row);
            Assert.Empty(s.CustomImages());
        }
        finally
        {
            ConfigSession.End(s);
            if (own) File.Delete(beside);
            // The server's descriptors are put back in the finally block, so a failed assertion
            // does not leave the custom icon set for later runs.
            held.First(d => d.State == PresenceCommon.PresenceStates.InTheOffice).HasCustomImage = false;
            glue.StateDescriptors = held;
        }
    }

    // The copy of an install CD to the share (clientInstalls' load button): a file on the share
    // that is locked leaves the rest of the tree copied.
    [Fact]
    public void AFileThatFailsToCopyLeavesTheRestOfTheTreeCopied()
    {
        string root = Path.Combine(Path.GetTempPath(), "filecopy-" + Guid.NewGuid().ToString("N"));
        string source = Path.Combine(root, "cd"), dest = Path.Combine(root, "share");
        Directory.CreateDirectory(Path.Combine(source, "sub"));
        foreach (string f in new[] { "a.txt", "b.txt", Path.Combine("sub", "c.txt") })
            File.WriteAllText(Path.Combine(source, f), f);
        Directory.CreateDirectory(dest);

        // The share's b.txt is held open with FileShare.None, so the dialog's copy of that one
        // file fails; ShowDialog returns once the dialog closes.
        using (new FileStream(Path.Combine(dest, "b.txt"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
        using (var form = new ServiceConfig.frmFileCopy { Source = source, Dest = dest })
            form.ShowDialog();

        Assert.True(File.Exists(Path.Combine(dest, "a.txt")));
        Assert.True(File.Exists(Path.Combine(dest, "sub", "c.txt")));
        Directory.Delete(root, true);
    }

    // The program's own start in a process of its own (Program.cs): once the feature codes were
    // fetched over O&M and OK has closed the window, the process ends.
    [Fact]
    public void AfterAFetchAndOkTheProgramsProcessEnds()
    {
        // Starts the service side in this test process before the child runs, so the child's tool
        // finds it through the registry values.
        int port = ServiceSide.Port;
        // Written beside the test assembly, which is the child process's working directory.
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SvcConfig.ini"), ConfigSession.Options("SV8100"));
        DateTime start = DateTime.Now.AddSeconds(-1);
        // Runs this test assembly itself under mono; its Main steps through the form on a timer.
        var info = new System.Diagnostics.ProcessStartInfo("mono", "\"" + typeof(ServiceConfigTests).Assembly.Location + "\"")
        {
            UseShellExecute = false,
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
        };
        using (var p = System.Diagnostics.Process.Start(info))
        {
            // Waits up to 90 seconds, then kills the process so no run is left behind when the
            // assertion fails.
            bool ended = p.WaitForExit(90000);
            if (!ended) p.Kill();
            Assert.True(ended, "the process did not end");
        }
        // The start time is taken one second back, so a file written in the same second the child
        // started still counts as newer.
        Assert.True(File.GetLastWriteTime(Shared[1]) > start, "the feature codes were fetched");
        Assert.True(File.GetLastWriteTime(SettingsFile) > start, "OK saved the settings");
    }
}
