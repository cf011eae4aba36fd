/*
 * Collects Win32 message and cursor constants and user32 P/Invoke declarations, so other code can
 * send rich edit messages, load a system cursor and suspend window redrawing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class NativeWin32
	{
		public const int IDC_HAND= 32649;
		public const int WM_PAINT = 0x000F;
		public const int WM_USER = 1024;

		public const int EM_LINEINDEX = 187;
		public const int EM_GETSCROLLPOS = WM_USER + 221;
		public const int EM_SETSCROLLPOS = WM_USER + 222;
        public const int EN_UPDATE = WM_USER + 0;

        [DllImport("user32.dll", EntryPoint = "LoadCursorA")]
        public static extern IntPtr LoadCursor(IntPtr hInstance, Int32 lpCursorID);

        [DllImport("user32", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// This overload marshals lParam as a pointer to a Point, which the scroll-position
        /// messages read or fill in place.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern Int32 SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, ref Point lParam);

        [DllImport("user32.dll")]
        public static extern int LockWindowUpdate(IntPtr hwndLock);
	}
}
