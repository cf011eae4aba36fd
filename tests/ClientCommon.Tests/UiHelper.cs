using System;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ClientCommon.Tests
{
    /// <summary>
    /// Runs an action on the first open form of the given type while a modal dialog (ShowDialog,
    /// MessageBox) holds the UI thread; a WinForms timer ticks inside the dialog's message loop.
    /// </summary>
    public sealed class OnDialog : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly Func<Form, bool> _handle;

        public OnDialog(Func<Form, bool> handle)
        {
            _handle = handle;
            _timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.Visible && f.Modal && _handle(f)) return;
            };
            _timer.Start();
        }

        /// <summary>Mono's MessageBox.Show window.</summary>
        public static bool IsMessageBox(Form f) { return f.GetType().Name == "MessageBoxForm"; }

        public void Dispose() { _timer.Stop(); _timer.Dispose(); }

        /// <summary>Pumps messages until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }
    }
}
