/*
 * Runs the service's DoBackup against a throwaway data folder and checks which files land in the
 * day's zip. The service's Globals and DoBackup are reached by reflection. InitGlobals must run
 * first to fill in the paths, and the backups ini must be written before DoBackup reads it. The
 * folder and the ini are removed afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class BackupTests
{
    /// <summary>
    /// Flags wide enough to reach static and instance members, public and non-public.
    /// </summary>
    const BindingFlags Any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    [Fact]
    public void TheFoldersListedInBackupsIniAreZippedIntoTheBackupFolder()
    {
        Assembly service = typeof(DraroTix.SELTELIO).Assembly;
        Type globals = service.GetType("DraroTix.Globals");
        globals.GetMethod("InitGlobals", Any).Invoke(null, null);
        string appData = (string)globals.GetField("AppDataPath", Any).GetValue(null);
        string backupPath = (string)globals.GetField("BackupPath", Any).GetValue(null);
        string iniFile = (string)globals.GetField("BackupIniFile", Any).GetValue(null);

        // A fresh folder name keeps runs apart and makes this test's entries easy to find in the
        // zip.
        string name = "backup-test-" + Guid.NewGuid().ToString("N");
        string folder = Path.Combine(appData, name);
        Directory.CreateDirectory(Path.Combine(folder, "Users"));
        File.WriteAllText(Path.Combine(folder, "Settings.xml"), "<Settings/>");
        File.WriteAllText(Path.Combine(folder, "Users", "201.xml"), "<User/>");
        File.WriteAllText(Path.Combine(folder, "log13.txt"), "a log file");
        File.WriteAllText(Path.Combine(folder, "notes.doc"), "not included");
        // The ini names the folder under AppDataPath and includes *.xml and *.txt.
        // ExcludeLogFiles=True must still drop log13.txt, and notes.doc matches no pattern.
        File.WriteAllText(iniFile, "[APP_DATA]\nData=" + name + "\n[INCLUSIONS]\nA=*.xml\nB=*.txt\n[FLAGS]\nExcludeLogFiles=True\n");
        try
        {
            var svc = new DraroTix.SELTELIO();
            typeof(DraroTix.SELTELIO).GetMethod("DoBackup", Any).Invoke(svc, null);

            // The zip is named by the day of the month; on the 7th it is DataFiles_07.zip.
            string zip = Path.Combine(backupPath, "DataFiles_" + DateTime.Today.ToString("dd") + ".zip");
            Assert.True(File.Exists(zip));
            using (var z = new ZipFile(zip))
            {
                string[] names = z.Cast<ZipEntry>().Select(e => e.Name).ToArray();
                // Entries end in the folder name plus the relative path, so the Users subfolder is
                // backed up as well.
                Assert.Contains(names, n => n.EndsWith(name + "/Settings.xml"));
                Assert.Contains(names, n => n.EndsWith(name + "/Users/201.xml"));
                Assert.DoesNotContain(names, n => n.EndsWith("log13.txt"));
                Assert.DoesNotContain(names, n => n.EndsWith("notes.doc"));
            }
        }
        finally
        {
            Directory.Delete(folder, true);
            File.Delete(iniFile);
        }
    }
}
