using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ClientParts.Tests
{
    /// <summary>Acts on modal windows while a test's call waits for them: each tick hands every
    /// visible window to the test's handler, which returns true once it has acted on it.</summary>
    sealed class Dialogs : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 50 };
        readonly DateTime until = DateTime.Now.AddSeconds(20);
        public readonly List<string> Seen = new List<string>();

        public Dialogs(Func<Form, bool> handler)
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.Modal || f.GetType().Name.Contains("MessageBox"))).ToList())
                {
                    if (handler(f))
                        Seen.Add(f.GetType().Name);
                    else if (f.GetType().Name.Contains("MessageBox") || DateTime.Now > until)
                    {
                        // Message boxes are acknowledged; anything left open too long is closed.
                        Seen.Add(f.GetType().Name + ":" + f.Text);
                        f.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
                T t = Find<T>(c);
                if (t != null) return t;
            }
            return null;
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
