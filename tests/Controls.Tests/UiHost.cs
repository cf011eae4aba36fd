using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Controls.Tests
{
    /// <summary>A shown form that holds the controls under test, and input sent as Windows Forms sends it.</summary>
    public sealed class UiHost : IDisposable
    {
        public readonly Form Form = new Form { Width = 640, Height = 480, StartPosition = FormStartPosition.Manual };

        public UiHost(params Control[] controls)
        {
            Form.Controls.AddRange(controls);
            Form.Show();
            Application.DoEvents();
        }

        private static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        /// <summary>Types keys into a text box: a key that KeyPress leaves unhandled is inserted.</summary>
        public static void Type(TextBox box, string keys)
        {
            box.Focus();
            foreach (char key in keys)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                Raise(box, "OnKeyPress", e);
                if (!e.Handled)
                    box.SelectedText = key.ToString();
            }
        }

        public static void Click(Control c, int x, int y)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Raise(c, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            Raise(c, "OnMouseDown", e);
            Raise(c, "OnClick", e);
            Raise(c, "OnMouseClick", e);
            Raise(c, "OnMouseUp", e);
        }

        /// <summary>Runs the message loop until done() holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> done, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
