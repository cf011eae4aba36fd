/*
 * Extends the WinForms font dialog so it can be raised and closed from outside through
 * ICommonDialog. HookProc sees the dialog's messages; it records the window handle on
 * WM_INITDIALOG and clears it on WM_DESTROY. Activate and Close post two private messages that
 * HookProc turns into SetForegroundWindow and EndDialog. Show simply runs ShowDialog, so it blocks
 * until the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace  CALTETIX.Softphone.DataMeeting.Common
{
    public class FontDialogEx : FontDialog, ICommonDialog
    {
        [DllImport("user32.dll")]
        private static extern int PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool EndDialog(IntPtr hDlg, IntPtr nResult);

        private const int WM_INITDIALOG = 0x110;            // from WinUser.h
        private const int WM_CLOSE      = 0x0010;           // from WinUser.h
        private const int WM_DESTROY    = 0x0002;           // from WinUser.h
        private const int WM_USER       = 0x0400;           // from WinUser.h
        private const int WM_USER_ACTIVEDLG = 0x464;         // user defined message
        private const int WM_USER_CLOSEDLG  = 0x4c8;        // user defined message

        private IntPtr hWnd = IntPtr.Zero;

        public IntPtr Handle
        {
            get
            {
                return hWnd;
            }
        }

        /// <summary>
        /// Blocking; returns whatever ShowDialog reports.
        /// </summary>
        public DialogResult Show()
        {
            return ShowDialog();
        }

        /// <summary>
        /// Does nothing before WM_INITDIALOG or after WM_DESTROY, since hWnd is zero then.
        /// </summary>
        public void Activate()
        {
            if (hWnd != IntPtr.Zero)
            {
                PostMessage(hWnd, WM_USER_ACTIVEDLG, 0, 0);
            }
        }

        public void Close()
        {
            if (hWnd != IntPtr.Zero)
            {
                // It is not necessary to close common dialog by super class. Sending user defined message is enough.
                PostMessage(hWnd, WM_USER_CLOSEDLG, 0, 0);
                hWnd = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Every message, including the two private ones, is still passed to base.HookProc so
        /// FontDialog's own handling is kept.
        /// </summary>
        protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            switch (msg)
            {
                case WM_INITDIALOG:
                    {
                        // set the handle
                        this.hWnd = hWnd;
                        break;
                    }
                case WM_DESTROY:
                    {
                        this.hWnd = IntPtr.Zero;
                        break;
                    }
                case WM_USER_ACTIVEDLG:
                    {
                        // Uses the hook's hWnd parameter, which is the dialog window itself.
                        SetForegroundWindow(hWnd);
                        break;
                    }
                case WM_USER_CLOSEDLG:
                    {
                        // EndDialog is sent to the hooked window, which is the font dialog itself.
                        EndDialog(hWnd, IntPtr.Zero);
                        break;
                    }
            }

            return base.HookProc(hWnd, msg, wparam, lparam);
        }
    }
}
