/*
 * Tests Uninstaller.run against uninstall entries written into the sandbox registry. The static
 * constructor puts a shell script named MsiExec.exe first on PATH, and the script records its
 * arguments in msiexec.args. A started uninstall therefore shows up as that file and its contents.
 * Each test begins with the file removed and ends by deleting the uninstall key and the installer
 * UserData tree, because tests in the Installer collection share one registry.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Errors = Uninstaller.Uninstaller.Errors;

// Uninstaller.run against uninstall entries that the tests write; MsiExec is a recording command on PATH.
[Collection("Installer")]
public class UninstallerTests : IDisposable
{
    static readonly string MsiArgs = Path.Combine(Sandbox.Root, "msiexec.args");
    const string App = "Test App";
    const string Code = "{12345678-9ABC-DEF0-1234-56789ABCDEF0}";

    static UninstallerTests()
    {
        string tools = Path.Combine(Sandbox.Root, "tools");
        Directory.CreateDirectory(tools);
        string msiexec = Path.Combine(tools, "MsiExec.exe");
        // Each run overwrites MsiArgs with all of the script's arguments.
        File.WriteAllText(msiexec, "#!/bin/sh\necho \"$@\" > '" + MsiArgs + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x '" + msiexec + "'").WaitForExit();
        // The ':' separator, the sh script and chmod all assume a Unix-like host.
        Environment.SetEnvironmentVariable("PATH", tools + ":" + Environment.GetEnvironmentVariable("PATH"));
    }

    public UninstallerTests()
    {
        File.Delete(MsiArgs);
    }

    public void Dispose()
    {
        // Passing false means no error is raised when a test never created the key.
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + Code, false);
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18", false);
    }

    static void Entry(string version, string location)
    {
        using (RegistryKey k = Sandbox.Uninstall(Code))
        {
            k.SetValue("DisplayName", App);
            k.SetValue("DisplayVersion", version);
            k.SetValue("UninstallString", "MsiExec.exe /I" + Code);
            k.SetValue("InstallLocation", location);
        }
    }

    [Fact]
    public void RunFindsAnOlderVersionAndStartsItsUninstall()
    {
        // Version 1.5 is older than the 2.0 being installed, so run is expected to start the
        // removal.
        Entry("1.5", @"C:\Program Files\Test App\");
        var u = new Uninstaller.Uninstaller();

        Assert.Equal(Errors.E_OK, u.run(App, "2.0", true));

        Assert.Equal("1.5", u.InstalledVersionString);
        Assert.Equal(@"C:\Program Files\Test App\", u.InstalledDirectory);
        Assert.Equal(Code, u.UninstallKey, ignoreCase: true);
        // The stored UninstallString holds /I, but the test expects MsiExec to receive a quiet
        // /q/x removal with the same code.
        Assert.Equal("/q/x" + Code, File.ReadAllText(MsiArgs).Trim(), ignoreCase: true);
    }

    [Fact]
    public void RunStartsNothingForAnInstallThatIsNotOlderOrNotThere()
    {
        Entry("2.0", @"C:\Program Files\Test App\");
        var u = new Uninstaller.Uninstaller();

        Assert.Equal(Errors.E_NEWER_VERSION, u.run(App, "2.0", true));
        // The two-argument overload, given an unknown name, finds no uninstall entry.
        Assert.Equal(Errors.E_GET_UNINSTALL_KEY, u.run("Other App", true));
        Assert.False(File.Exists(MsiArgs));
    }

    [Fact]
    public void RunLeavesAnInstallWhoseTwoDigitMinorVersionIsNewer()
    {
        // Compared as numbers, minor 10 beats 2, so 6.10 is newer than 6.2; an ordinal string
        // comparison would put "6.10" first.
        Entry("6.10", @"C:\Program Files\Test App\");
        var u = new Uninstaller.Uninstaller();

        Assert.Equal(Errors.E_NEWER_VERSION, u.run(App, "6.2", true));
        Assert.False(File.Exists(MsiArgs));
    }

    [Fact]
    public void RunFindsTheInstallFolderOfTheComponentsUnderThePackedProductCode()
    {
        // An empty InstallLocation means the folder has to come from the installer component entry
        // written below.
        Entry("1.5", "");
        // The packed product code; Mono's registry hands key names back in lower case.
        using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Components\0123ABCD"))
            k.SetValue("87654321cba90fed21436587a9cbed0f", @"C:\Program Files\Test App\bin\app.exe");
        var u = new Uninstaller.Uninstaller();

        Assert.Equal(Errors.E_OK, u.run(App, false));

        // The expected folder is the component's file path cut back to the product folder, not the
        // bin folder that holds app.exe.
        Assert.Equal(@"C:\Program Files\Test App\", u.InstalledDirectory);
        Assert.False(File.Exists(MsiArgs));
    }
}
