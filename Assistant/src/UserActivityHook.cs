using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Assistant
{
    /// <summary>
    /// The toolbar's hook on the user's mouse and keyboard activity. A system-wide hook is a
    /// Windows facility that Mono does not have; this one follows the mouse inside this program
    /// (an application message filter) and keeps the window the last button went down on, which
    /// the "dial highlighted text" copy sends WM_COPY to.
    /// </summary>
    public class UserActivityHook : IMessageFilter
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private bool m_mouse;
        private bool m_keyboard;

        [DllImport("user32", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>The window that the last mouse button went down on.</summary>
        public IntPtr LastHwnd { get; private set; }

        public void Start(bool installMouseHook, bool installKeyboardHook)
        {
            if (!m_mouse && !m_keyboard && (installMouseHook || installKeyboardHook))
                Application.AddMessageFilter(this);
            m_mouse |= installMouseHook;
            m_keyboard |= installKeyboardHook;
        }

        public void Stop(bool uninstallMouseHook, bool uninstallKeyboardHook, bool throwExceptions)
        {
            if (uninstallMouseHook)
                m_mouse = false;
            if (uninstallKeyboardHook)
                m_keyboard = false;
            if (!m_mouse && !m_keyboard)
                Application.RemoveMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m_mouse && (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN))
                LastHwnd = m.HWnd;
            return false;
        }
    }
}
