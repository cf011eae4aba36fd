/*
 * Adds a ShowDropDown method that opens this combo box's list by posting the Win32 CB_SHOWDROPDOWN
 * message to its window handle.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    public class OpenComboBox : ComboBox
    {
        private const uint CB_SHOWDROPDOWN = 0x014F;

        public void ShowDropDown()
        {
            // PostMessage queues the message and returns at once, so the list opens when the
            // message loop handles it; a wParam of 1 means show.
            PostMessage(this.Handle, CB_SHOWDROPDOWN, (IntPtr)1, IntPtr.Zero);
        }

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
