namespace Draterio.Windows.Forms.EntryLib.v1
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Native window that keeps its frame drawn as active when it loses activation.
    /// </summary>
    internal class NoDeactivateWindow : NativeWindow
    {
        private const int WM_NCACTIVATE = 0x0086;

        public NoDeactivateWindow(IntPtr handle)
        {
            AssignHandle(handle);
        }

        public NoDeactivateWindow()
        {
        }

        // Methods
        protected override void WndProc(ref Message m)
        {
            // A WM_NCACTIVATE with wParam 0 asks for the frame to be drawn inactive. That request
            // is swallowed so the frame stays drawn as active, and every other message goes to the
            // default handling.
            if ((m.Msg == WM_NCACTIVATE) && ((int) m.WParam == 0))
            {
                m.Result = IntPtr.Zero;
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
