// Stand-in for the outside ShellLib library (application desktop toolbar, "AppBar"), which
// 055 Assistant uses to dock its window at a screen edge. Written from 055's calls: it places
// the form along the chosen edge of the working area, or leaves it floating, and with AutoHide
// hides it until ShowAutoHideAppBar(true) brings it back. No shell AppBar is registered.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AppBarEdges = TorvoTix.Controls.PopupNotify.AppBarEdges;

namespace ShellLib
{
    public class ApplicationDesktopToolbar
    {
        private readonly Form m_form;
        private AppBarEdges m_edge = AppBarEdges.Float;
        private bool m_autoHide;
        private bool m_hidden;

        public event CancelEventHandler BeforeHide;

        public int PreferredHeight = 54;
        public int PreferredWidth = 120;

        public ApplicationDesktopToolbar(Form form)
        {
            m_form = form;
            m_form.Deactivate += delegate { if (m_autoHide) ShowAutoHideAppBar(false); };
        }

        public AppBarEdges Edge
        {
            get { return m_edge; }
            set { m_edge = value; Place(); }
        }

        public bool AutoHide
        {
            get { return m_autoHide; }
            set
            {
                m_autoHide = value;
                if (!value && m_hidden)
                    ShowAutoHideAppBar(true);
            }
        }

        /// <summary>True while an auto-hidden toolbar is out of sight.</summary>
        public bool IsHidden
        {
            get { return m_hidden; }
        }

        public bool IsActive
        {
            get { return m_form.ContainsFocus; }
        }

        /// <summary>Shows an auto-hide toolbar, or hides it unless a BeforeHide handler cancels.</summary>
        public void ShowAutoHideAppBar(bool show)
        {
            if (!show)
            {
                CancelEventArgs e = new CancelEventArgs();
                if (BeforeHide != null)
                    BeforeHide(this, e);
                if (e.Cancel)
                    return;
            }
            m_hidden = !show;
            m_form.Visible = show || m_edge == AppBarEdges.Float;
        }

        private void Place()
        {
            if (m_edge == AppBarEdges.Float)
                return;
            Rectangle area = Screen.FromControl(m_form).WorkingArea;
            switch (m_edge)
            {
                case AppBarEdges.Top:
                    m_form.Bounds = new Rectangle(area.Left, area.Top, area.Width, PreferredHeight);
                    break;
                case AppBarEdges.Bottom:
                    m_form.Bounds = new Rectangle(area.Left, area.Bottom - PreferredHeight, area.Width, PreferredHeight);
                    break;
                case AppBarEdges.Left:
                    m_form.Bounds = new Rectangle(area.Left, area.Top, PreferredWidth, area.Height);
                    break;
                case AppBarEdges.Right:
                    m_form.Bounds = new Rectangle(area.Right - PreferredWidth, area.Top, PreferredWidth, area.Height);
                    break;
            }
        }
    }

    /// <summary>The window calls 055 makes: the foreground window is the active form of this program.</summary>
    public static class ShellApi
    {
        public static IntPtr GetForegroundWindow()
        {
            Form f = Form.ActiveForm;
            return f == null ? IntPtr.Zero : f.Handle;
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            Form f = Control.FromHandle(hWnd) as Form;
            if (f == null)
                return false;
            f.Activate();
            return true;
        }
    }
}
