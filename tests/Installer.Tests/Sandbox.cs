using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Removes the tests' folder, registry included, after the last test.
public class SandboxCleanup : IDisposable
{
    public void Dispose()
    {
        if (Directory.Exists(Sandbox.Root)) Directory.Delete(Sandbox.Root, true);
    }
}

// The tests share one registry, one install folder and the process's dialogs: one collection, run in turn.
[CollectionDefinition("Installer")]
public class InstallerCollection : ICollectionFixture<SandboxCleanup> { }

// A registry and folders of the tests' own, and a user who answers the dialogs.
static class Sandbox
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "i1_" + Guid.NewGuid().ToString("N"));
    public static readonly string Bin;

    static Sandbox()
    {
        string d = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(d, "CtiSuite.sln"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
        Bin = Path.Combine(d, "bin");
        // Mono keeps HKLM under MONO_REGISTRY_PATH and HKCU under the home folder that it read at
        // start; both stores are pointed at this test's folder before the first registry access.
        Type store = typeof(Microsoft.Win32.Registry).Assembly.GetType("Microsoft.Win32.KeyHandler");
        store.GetField("machine_store", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(Root, "machine"));
        store.GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(Root, "user"));
        Directory.CreateDirectory(Root);
    }

    public static Microsoft.Win32.RegistryKey Uninstall(string name)
    {
        return Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + name);
    }

    /// <summary>
    /// Runs the action and answers each modal dialog that it opens with the next answer: a
    /// DialogResult, or a number typed into the dialog's number box before OK. Returns the captions.
    /// </summary>
    public static List<string> Answering(Action run, params object[] answers)
    {
        var queue = new Queue<object>(answers);
        var seen = new List<string>();
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!f.Modal || !f.Visible) continue;
                    seen.Add(f.Text);
                    object a = queue.Count > 0 ? queue.Dequeue() : DialogResult.Cancel;
                    if (a is int n)
                    {
                        f.Controls.OfType<NumericUpDown>().Single().Value = n;
                        a = DialogResult.OK;
                    }
                    f.DialogResult = (DialogResult)a;
                }
            };
            timer.Start();
            run();
        }
        return seen;
    }
}
