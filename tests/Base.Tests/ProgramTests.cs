/*
 * Runs the built ProcDelay and RemoteObjectServerReStart programs as child processes. It judges
 * them only by their visible effects: a marker file created by the launched command, the elapsed
 * time and the console text.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void ProcDelayStartsTheProgramOnlyAfterTheWatchedProcessExits()
    {
        string dir = Path.Combine(Path.GetTempPath(), "procdelay-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string marker = Path.Combine(dir, "launched");
        // The watched process sleeps 2 seconds, and its id is handed to ProcDelay.
        var watched = Process.Start(new ProcessStartInfo("sleep", "2") { UseShellExecute = false });
        var sw = Stopwatch.StartNew();
        var pd = Paths.StartProgram("ProcDelay.exe", "exe=touch exeargs=" + marker + " pid=" + watched.Id);
        // Output is read to the end before WaitForExit, so a full pipe cannot block the child
        // while the test waits on it.
        string output = pd.StandardOutput.ReadToEnd();
        Assert.True(pd.WaitForExit(30000));
        Assert.True(watched.HasExited);
        Assert.True(File.Exists(marker), output);
        // The sleep began before the stopwatch, so less than its full 2000 ms may be measured;
        // 1500 leaves that margin.
        Assert.True(sw.ElapsedMilliseconds >= 1500, output);
        Assert.Contains("Launched touch", output);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ProcDelayRefusesABadPidAndLaunchesNothing()
    {
        string marker = Path.Combine(Path.GetTempPath(), "procdelay-bad-" + Guid.NewGuid().ToString("N"));
        var pd = Paths.StartProgram("ProcDelay.exe", "exe=touch exeargs=" + marker + " pid=abc");
        // Answers its "hit any key" prompt; it may have ended already.
        try { pd.StandardInput.Write("x"); pd.StandardInput.Close(); }
        catch (IOException) { }
        string output = pd.StandardOutput.ReadToEnd();
        Assert.True(pd.WaitForExit(30000));
        Assert.Contains("Input error.", output);
        Assert.False(File.Exists(marker));
    }

    [Fact]
    public void RemoteObjectServerReStartStartsTheServerFromTheCommonFilesFolder()
    {
        string common = Path.Combine(Path.GetTempPath(), "cpf-" + Guid.NewGuid().ToString("N"));
        string binDir = Path.Combine(common, "CALTETIX-i", "CygnusClientApiLIB", "BIN");
        Directory.CreateDirectory(binDir);
        string marker = Path.Combine(common, "started");
        string server = Path.Combine(binDir, "RemoteObjectServer.exe");
        // The server at the expected path is a shell script whose only effect is creating the
        // marker.
        File.WriteAllText(server, "#!/bin/sh\ntouch " + marker + "\n");
        Process.Start("chmod", "+x " + server).WaitForExit();

        // CommonProgramFiles points the program at the temporary tree built above.
        var p = Paths.StartProgram("RemoteObjectServerReStart.exe", "", ("CommonProgramFiles", common), ("MONO_IOMAP", "all"));
        Assert.True(p.WaitForExit(30000));
        // The restarter may exit before the server it launched has run, so the marker is polled up
        // to 50 times at 100 ms, five seconds in all.
        for (int i = 0; i < 50 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(100);
        Assert.True(File.Exists(marker));
        Directory.Delete(common, true);
    }
}
