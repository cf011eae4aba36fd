using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Receives the text highlighted for the highlighted-dial feature.
	/// </summary>
	public delegate void HighlightTextHandler(string data);

	/// <summary>
	/// Highlighted dial: a system-wide hot key copies the text selected in the active window and
	/// hands it on through HighlightTextReceived. Used by the phone client (075) and the Outlook
	/// add-in (037).
	/// </summary>
	public class HighlightGrabber : NativeWindow, IDisposable
	{
		private const int WM_HOTKEY = 0x0312;
		private const int HOTKEY_ID = 0x4844;
		private const uint MOD_ALT = 1, MOD_CONTROL = 2, MOD_SHIFT = 4;

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		private bool m_registered;

		public event HighlightTextHandler HighlightTextReceived;
		public event HighlightTextHandler LogMessage;

		public HighlightGrabber()
		{
			CreateParams cp = new CreateParams();
			cp.Caption = "HighlightGrabber";
			CreateHandle(cp);
		}

		/// <summary>
		/// Registers hotkey (a key code with Control/Alt/Shift) in place of any earlier one.
		/// </summary>
		public bool RegisterHighlightedDialHotKey(Keys hotkey)
		{
			UnregisterHighlightedDialHotKey();
			uint mods = 0;
			if ((hotkey & Keys.Control) != 0) mods |= MOD_CONTROL;
			if ((hotkey & Keys.Alt) != 0) mods |= MOD_ALT;
			if ((hotkey & Keys.Shift) != 0) mods |= MOD_SHIFT;
			try
			{
				m_registered = RegisterHotKey(Handle, HOTKEY_ID, mods, (uint)(hotkey & Keys.KeyCode));
			}
			catch (Exception ex)
			{
				Log("HighlightGrabber: hot key not available: " + ex.Message);
				m_registered = false;
			}
			return m_registered;
		}

		public void UnregisterHighlightedDialHotKey()
		{
			if (m_registered)
			{
				try { UnregisterHotKey(Handle, HOTKEY_ID); }
				catch (Exception ex) { Log("HighlightGrabber: " + ex.Message); }
				m_registered = false;
			}
		}

		public bool Start(Keys hotkey)
		{
			return RegisterHighlightedDialHotKey(hotkey);
		}

		public void Stop()
		{
			UnregisterHighlightedDialHotKey();
		}

		public void Dispose()
		{
			Stop();
			DestroyHandle();
		}

		/// <summary>
		/// Copies the selection of the window that has the focus (Ctrl+C) and reads it from the
		/// clipboard, trimmed.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_HOTKEY && m.WParam.ToInt32() == HOTKEY_ID)
			{
				try
				{
					SendKeys.SendWait("^c");
					string text = Clipboard.ContainsText() ? Clipboard.GetText().Trim() : string.Empty;
					Log("HighlightGrabber: text received " + text);
					if (HighlightTextReceived != null)
					{
						HighlightTextReceived(text);
					}
				}
				catch (Exception ex)
				{
					Log("HighlightGrabber: " + ex.Message);
				}
				return;
			}
			base.WndProc(ref m);
		}

		private void Log(string msg)
		{
			if (LogMessage != null)
			{
				LogMessage(msg);
			}
		}
	}
}
