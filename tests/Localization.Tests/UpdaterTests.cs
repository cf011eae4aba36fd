using System;
using System.Collections.Generic;
using System.IO;
using ClientUpdater;
using Xunit;

namespace Localization.Tests
{
    /// <summary>
    /// The updater reads \\&lt;ServerName&gt;\RP_Updates; with MONO_IOMAP=all a server name such as
    /// "tmp/x" points that share at the local folder /tmp/x/RP_Updates.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// A fresh root per test instance, named from a new GUID, so manifests from different tests
        /// never mix.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "l1u_" + Guid.NewGuid().ToString("N"));
        readonly string share, save;
        readonly List<string> events = new List<string>();

        public UpdaterTests()
        {
            share = Path.Combine(root, "RP_Updates");
            save = Path.Combine(root, "saved");
            Directory.CreateDirectory(share);
            Directory.CreateDirectory(save);
            File.WriteAllText(Path.Combine(share, "RP_Manifest.xml"),
                "<?xml version=\"1.0\"?><ArrayOfProduct>" +
                "<Product><Executable>Other.exe</Executable><Installer>Other-9_0_0</Installer><Major>9</Major></Product>" +
                "<Product><Executable>CtiConsole.exe</Executable><Installer>CtiConsole-2_1_5.msi</Installer>" +
                "<Major>2</Major><Minor>1</Minor><Build>5</Build><Revision>0</Revision></Product></ArrayOfProduct>");
            File.WriteAllText(Path.Combine(share, "CtiConsole-2_1_5.msi"), "installer");
        }

        public void Dispose() { Directory.Delete(root, true); }

        Updater Make(Version current)
        {
            Updater u = new Updater();
            // The leading / is removed so that \\<ServerName>\RP_Updates resolves back to
            // root/RP_Updates.
            u.ServerName = root.TrimStart('/');
            u.CurrentVersion = current;
            u.Executable = "CtiConsole.exe";
            // Each handler appends a tagged entry, so events keeps the order in which events were
            // raised across calls and across several updaters in one test.
            u.ErrorEvent += s => events.Add("error " + s);
            u.UpdateAvailableEvent += s => events.Add("update " + s);
            u.NoUpdateAvailableEvent += () => events.Add("none");
            u.UpdaterSavedEvent += () => events.Add("saved");
            return u;
        }

        [Fact]
        public void Run_NewerInstaller_RaisesUpdateAvailable_AndSaveInstallerCopiesIt()
        {
            Updater u = Make(new Version(2, 1, 4, 9));
            u.Run();
            Assert.Equal(new[] { "update update avaliable from 2.1.4.9 to 2.1.5.0." }, events);
            Assert.Equal("CtiConsole-2_1_5.msi", u.InstallerName);

            u.SaveInstaller(save);
            Assert.Equal("installer", File.ReadAllText(Path.Combine(save, "CtiConsole-2_1_5.msi")));
            Assert.Equal("saved", events[1]);
        }

        [Fact]
        public void Run_SameOrNewerVersion_RaisesNoUpdate()
        {
            Make(new Version(2, 1, 5, 0)).Run();
            Make(new Version(3, 0, 0, 0)).Run();
            Assert.Equal(new[] { "none", "none" }, events);
        }

        [Fact]
        public void Run_ErrorPaths_MissingSettingManifestOrInstaller()
        {
            Updater u = Make(new Version(1, 0));
            u.Executable = "";
            u.Run();
            Assert.Equal("error No executable provided", events[0]);

            // newer entry whose installer file is absent: no update
            File.Delete(Path.Combine(share, "CtiConsole-2_1_5.msi"));
            // events[0] is the error above, so this Run's result is events[1].
            Make(new Version(1, 0)).Run();
            Assert.Equal("none", events[1]);

            // an installer name that leaves the share is refused on save
            File.WriteAllText(Path.Combine(share, "RP_Manifest.xml"),
                "<?xml version=\"1.0\"?><ArrayOfProduct><Product><Executable>CtiConsole.exe</Executable>" +
                "<Installer>../evil-2_0</Installer><Major>2</Major></Product></ArrayOfProduct>");
            // The file exists one level above the share, so Run finds it and offers version 2.0
            // over 1.0 as events[2]. The refusal must then come from SaveInstaller, as events[3].
            File.WriteAllText(Path.Combine(root, "evil-2_0"), "x");
            u = Make(new Version(1, 0));
            u.Run();
            u.SaveInstaller(save);
            Assert.StartsWith("error Updater.SaveInstaller: Installer path is outside", events[3]);

            File.Delete(Path.Combine(share, "RP_Manifest.xml"));
            Make(new Version(1, 0)).Run();
            // The last entry is checked because earlier entries from this test come before it.
            Assert.Equal("error manifest not found.", events[events.Count - 1]);
        }
    }
}
