/*
 * Runs a borderless phone window whose magenta areas are transparent, with floating video panels
 * that can be dragged. The constructor reads a registry flag for double buffering, sets up the
 * transparency key and event handlers, and gives each video panel one inner panel, which SizePanel
 * keeps fitted. CloseVideo ends the video sessions when the form closes and asks the user once
 * unless the program is exiting. When clipboard dialing is on, short clipboard text made only of
 * phone-number characters is put into the dial field and can be dialed at once. A global hotkey is
 * registered under an id taken from a global atom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CtiClientCommon;
using Draterio.Windows.Forms.v1.EntryLib;
using Draterio.Windows.Forms.v1.Common;
using Microsoft.Win32;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using ElriNia;
using Constants;

namespace CompactPhone
{
	public partial class frmCPhoneBot : Form, IVideoWindow
	{
		const string HELP_FILE = "PCPhone.chm";

		/// <summary>
		/// Windows sends this message when a hotkey registered with RegisterHotKey is pressed.
		/// </summary>
		const int WM_HOTKEY = 0x0312;
		/// <summary>
		/// ClipboardUpdate accepts digits plus these characters, and any other character rejects
		/// the whole text.
		/// </summary>
		const string validChars = "()-#* +.";
		const string dialpad = "0123456789*#";

        const int STANDARD_HEIGHT = 350;
		const int STANDARD_WIDTH = 230;
		const int VIDEO_HEIGHT = 230;
		const int VIDEO2_WIDTH = 420;
		const int VIDEO4_WIDTH = 800;

		/// <summary>
		/// Sending WM_NCLBUTTONDOWN with HT_CAPTION after ReleaseCapture makes Windows treat a
		/// press as being on the title bar, which starts a window drag.
		/// </summary>
		public const int WM_NCLBUTTONDOWN = 0xA1;
		public const int HT_CAPTION = 0x2;

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error read the failure code when RegisterHotKey
		/// returns zero.
		/// </summary>
		[DllImport("user32", SetLastError = true)]
		static extern int RegisterHotKey(IntPtr hwnd, int id, int fsModifiers, int vk);
		[DllImport("user32", SetLastError = true)]
		static extern int UnregisterHotKey(IntPtr hwnd, int id);
		/// <summary>
		/// GlobalAddAtom returns 0 on failure, and the atom it returns serves as the hotkey id.
		/// </summary>
		[DllImport("kernel32", SetLastError = true)]
		static extern Int16 GlobalAddAtom(String lpString);
		[DllImport("kernel32", SetLastError = true)]
		static extern Int16 GlobalDeleteAtom(Int16 nAtom);

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();


		#region Display State Objects
		/// <summary>
		/// topState and botState decide whether clipboard dialing may run, and CloseVideo acts only
		/// while topState is TV.
		/// </summary>
		TopStates topState = TopStates.blank;
		BottomStates botState = BottomStates.blank;
		TopStates prevTopState = TopStates.blank;
		BottomStates prevBottomState = BottomStates.blank;
		internal GuiMode PreviousMode = GuiMode.Tab4;
		#endregion

		#region Internal State Objects

		internal bool m_mouseDown = false;
		/// <summary>
		/// Holds the number shown in the dial field, and ClipboardUpdate writes it before
		/// rebuilding the bottom screen.
		/// </summary>
		internal string m_preDial = string.Empty;
		internal ICtiClient m_client;
		internal string m_lastDisplay = string.Empty;
		internal string m_line2 = string.Empty;
		internal Image imgEncrypt;
		internal Image imgRecord;
		internal Image imgRecStop;
		internal Bitmap m_leftArrow = new Bitmap(CtiClientCommon.Properties.Resources.LeftArrow);
		internal Bitmap bmpCti;
		internal Bitmap bmpSoft;
		internal TelephonyFeatures m_lastMask = TelephonyFeatures.Default;
		internal bool m_recording = false;
		internal bool m_destActive = false;
		internal bool is120 = false;
		internal bool m_dialing = false;
		internal bool m_typeB = false;
		internal bool loaded = false;
		internal List<LogEntry> m_curList;
		internal SortedList<string, ContactItem> m_contacts;
		/// <summary>
		/// These defaults are replaced by localized strings in the constructor.
		/// </summary>
		internal string unknown = "Unknown Caller";
		internal string connected = "Connected";
		internal string incoming = "Incoming";

		#endregion

		#region Internal Video Objects

		internal Bitmap m_bmpClosed;
		internal Bitmap m_bmpBottom;
		internal Bitmap m_bmpTop;
		internal Bitmap m_bmpVid2;
		internal Bitmap m_bmpVid4;
		internal bool m_paused = false;
		internal bool m_mirror = false;
		internal bool m_exit = false;
		internal bool m_loaded = false;
		internal ClipboardViewer m_cbViewer;
		internal bool m_clipping = false;
		internal Color m_transColor = Color.Transparent;

		/// <summary>
		/// Each point is where a left press landed inside a panel header, relative to that panel;
		/// Point.Empty means no drag is in progress.
		/// </summary>
		internal Point MyMousePosition = Point.Empty;
		internal Point RP1MousePosition = Point.Empty;
		internal Point RP2MousePosition = Point.Empty;
		internal Point RP3MousePosition = Point.Empty;


		/// <summary>
		/// Holds the three partner video panels, while rpSelf, the self view, is handled
		/// separately.
		/// </summary>
		internal List<ELRichPanel> m_children = new List<ELRichPanel>();

		#endregion
		public frmCPhoneBot()
		{
			bool doubleBuffer = true;
			// A missing key or value leaves double buffering on, and a value that bool.TryParse
			// cannot read, such as "yes", sets it to false and turns it off.
			RegistryKey RK = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\CaltetixPhone", false);
			if (RK != null)
			{
				string strDoubleBuffer = (string)RK.GetValue("DoubleBuffer", bool.TrueString);
				bool.TryParse(strDoubleBuffer, out doubleBuffer);
				RK.Close();
			}
			if (doubleBuffer)
			{
				this.DoubleBuffered = true;
			}
			else
			{
				LogUtil.Log("fromCPhoneBot:  Not setting DoubleBuffer");
			}
			InitializeComponent();
			// The final key is magenta, and because it is both BackColor and TransparencyKey,
			// every panel painted in it lets the desktop show through.
			Color colKey = Color.FromArgb(0, 0, 1);
			colKey = Color.Magenta;
			this.BackColor = colKey;
			this.TransparencyKey = colKey;
			pnlTop.BackColor = colKey;
			pnlOpened.BackColor = colKey;
			pnlBack.BackColor = colKey;
			pnlClosed.BackColor = colKey;
			FlowLayoutSettings LL=(FlowLayoutSettings)pnlButtons.LayoutSettings;
			LL.WrapContents=true;
			pnlButtons.Renderer = new MyToolStripRenderer();
			this.KeyPreview = true;
			// The closed panel and the form take the opened panel's height, so both layouts share
			// one height.
			pnlClosed.Height = pnlOpened.Height;
			this.Height = pnlOpened.Height;
			this.KeyPress += new KeyPressEventHandler(frmCPhoneBot_KeyPress);
			volumeControl1.VolumeDownClick +=new EventHandler(volumeControl1_VolumeDownClick);
			volumeControl1.VolumeUpClick +=new EventHandler(volumeControl1_VolumeUpClick);

			Activated +=new EventHandler(frmCPhoneBot_Activated);
			FormClosing +=new FormClosingEventHandler(frmCPhoneBot_FormClosing);
			lbTop.MeasureItem +=new MeasureItemEventHandler(lbTop_MeasureItem);
			lbTop.DrawItem += new DrawItemEventHandler(lbTop_DrawItem);
			lbTop.DoubleClick += new EventHandler(lbTop_DoubleClick);
			lbTop.MouseClick += new MouseEventHandler(lbTop_MouseClick);
			unknown = Strings.GetString("Unknown");
			connected = Strings.GetString("Connected");
			incoming = Strings.GetString("Incoming");
			m_children.Add(rpVideo1);
			m_children.Add(rpVideo2);
			m_children.Add(rpVideo3);

			rpVideo1.MouseDown += new MouseEventHandler(rpVideo1_MouseDown);
			rpVideo1.MouseMove += new MouseEventHandler(rpVideo1_MouseMove);
			rpVideo2.MouseDown += new MouseEventHandler(rpVideo2_MouseDown);
			rpVideo2.MouseMove += new MouseEventHandler(rpVideo2_MouseMove);
			rpVideo3.MouseDown += new MouseEventHandler(rpVideo3_MouseDown);
			rpVideo3.MouseMove += new MouseEventHandler(rpVideo3_MouseMove);
			rpSelf.MouseMove += new MouseEventHandler(rpSelf_MouseMove);
			rpSelf.MouseDown += new MouseEventHandler(rpSelf_MouseDown);
			rpSelf.MouseUp += new MouseEventHandler(rpSelf_MouseUp);

			tsVideo.Renderer = new MyToolStripRenderer();

			// Each video panel gets exactly one inner Panel as Controls[0], and SizePanel relies
			// on that index; only rpSelf re-fits its panel when resized.
			Panel pnl;
			pnl = new Panel();
			rpSelf.Controls.Add(pnl);
			rpSelf.SizeChanged +=new EventHandler(PanelSizeChanged); 
			pnl.Left = 0;
			pnl.Top = rpSelf.HeaderStyle.Height;
			SizePanel(rpSelf);

			// Partner panels start hidden, and PanelGotFocus makes whichever one gains focus the
			// target of the video context menu.
			for (int i = 0; i < m_children.Count; i++)
			{
				pnl = new Panel();
				m_children[i].Controls.Add(pnl);
				SizePanel(m_children[i]);

				m_children[i].GotFocus +=new EventHandler(PanelGotFocus); 
				m_children[i].Visible = false;
			}
			rpSelf.GotFocus +=new EventHandler(PanelGotFocus); 
			rpSelf.Visible = false;
			mnuSmall_Click(mnuSmall, null);

            pnlMenu.Scroll += new ScrollEventHandler(pnlMenu_Scroll);
        }

        /// <summary>
        /// Repaints the menu panel on every scroll step so its contents redraw at the new offset.
        /// </summary>
        void pnlMenu_Scroll(object sender, ScrollEventArgs e)
        {
            pnlMenu.Refresh();
        }

        /// <summary>
        /// Returning true from CloseVideo cancels the close, which keeps the form open when the
        /// user declines to end a video call.
        /// </summary>
        private void frmCPhoneBot_FormClosing(object sender, FormClosingEventArgs e)
		{
			e.Cancel = CloseVideo();
		}

		/// <summary>
		/// Returns true when the user refuses to end a call, and acts only in TV state. Only the
		/// first visible, tagged panel asks the user, and only when not exiting; after a Yes, the
		/// rest end without further prompts. For example, with two partners visible and Yes
		/// answered, both end and then the self view ends. A No stops the loop and keeps the self
		/// view unless m_exit is set.
		/// </summary>
		public bool CloseVideo()
		{
			bool retval = false;
			bool dialModeUsed = false;
			if (topState == TopStates.TV)
			{
				for (int i = 0; i < m_children.Count; i++)
				{
					if (m_children[i].Visible && m_children[i].Tag != null)
					{
						DialogResult Result = DialogResult.Yes;
						if (!m_exit && !dialModeUsed)
						{
							Result = MessageBox.Show(this, Strings.Format(Strings.GetString("VideoEndPrompt"), m_children[i].HeaderStyle.TextStyle.Text), Strings.GetString("VideoEnd"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							dialModeUsed = true;
						}
						if (Result == DialogResult.Yes)
						{
							// Only VideoPartnerInfo tags are passed to VideoEnd, and any other tag
							// is just cleared with the panel hidden.
							if (m_children[i].Tag is VideoPartnerInfo)
							{
								VideoPartnerInfo PI = (VideoPartnerInfo)(m_children[i].Tag);
								m_client.VideoEnd(PI);
							}

							m_children[i].Tag = null;
							m_children[i].Visible = false;
						}
						else
						{
							retval = true;
							break;
						}

					}
				}
				// The self view is ended when no call was refused, or always when exiting.
				if (!retval || m_exit)
				{
					if (rpSelf.Visible && rpSelf.Tag != null)
					{
						m_client.VideoEndSelf(rpSelf.Tag.ToString());
						rpSelf.Tag = null;
						rpSelf.Visible = false;
					}
				}
				// Video buttons are refreshed only when the form stays in use.
				if (!m_exit)
				{
					this.EnableVideoButtons();
				}
			}
			return retval;
		}

		#region Clipboard Support

		private void ClipboardChanged()
		{
			// Runs only while m_clipping is set, and text still 32 characters or longer after
			// trimming is ignored.
			if (Clipboard.ContainsText() && m_clipping)
			{
				string clipText = Clipboard.GetText();
				clipText = clipText.Trim();
				if (clipText.Length < 32)
				{
					lastClipText = clipText;
					ClipboardUpdate(clipText);
				}
			}
		}

		string lastClipText = string.Empty;

		private void ClipboardUpdate(string clipText)
		{
			// Clipboard notifications may arrive off the UI thread, so the call is re-posted with
			// BeginInvoke and returns at once.
			if (this.InvokeRequired)
			{
				ClipboardUpdateEvent d = new ClipboardUpdateEvent(ClipboardUpdate);
				this.BeginInvoke(d, new object[] { clipText });
				return;
			}
			// Text such as "(555) 123-4567" passes, while "555-CALL" fails at 'C'. Empty text
			// skips the loop and is accepted, which clears m_preDial.
			if (m_client.EnableHighlightedDial)
			{
				bool accept = true;
				for (int i = 0; i < clipText.Length; i++)
				{
					char c = clipText[i];
					if (!char.IsDigit(c) && validChars.IndexOf(c) < 0)
					{
						accept = false;
						break;
					}
				}
				if (accept)
				{
					// The number is placed only when the top screen is idle and the bottom screen
					// is the dial pad.
					if (topState == TopStates.blank)
					{
						if (botState == BottomStates.dial)
						{
							m_preDial = clipText;
							buildBotScreen();
							// With automatic dial on, the answer button handler starts the call,
							// and then the clipboard is overwritten with a single space so the
							// dialed number no longer sits there. If that fails, the clipboard is
							// cleared instead.
							if (m_client.EnableAutomaticDial)
							{
								btnAnswer_Click(btnAnswer, null);
								try
								{
									LogUtil.Log("frmCPhoneBot.ClipboardUpdate:  Set clipboard text to single space");
									Clipboard.SetText(" ");
								}
								catch (Exception exc)
								{
									LogUtil.Log("frmCPhoneBot.ClipboardUpdate:  Unable to set clipboard text to blank space: " + exc.Message);
									Clipboard.Clear();
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region Hotkey Support

		/// <summary>
		/// Atom-based hotkey id, where 0 means nothing is registered.
		/// </summary>
		short HighlightedDialHotkeyID = 0;

		/// <summary>
		/// Drops any earlier registration first and returns false after cleanup on any failure. The
		/// id string is the thread id as eight hex digits plus the form name, for example
		/// "0000000AfrmCPhoneBot" for thread 10.
		/// </summary>
		public bool RegisterHighlightedDialHotKey(Keys hotkey)
		{
			bool result = false;
			try
			{

				UnregisterHighlightedDialHotKey();
				Console.WriteLine("frmCPhoneBot.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");

				string Id = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.Name;

				HighlightedDialHotkeyID = GlobalAddAtom(Id);
				if (HighlightedDialHotkeyID == 0)
				{
					throw new Exception("Unable to generate unique hotkey ID. Error code: " + Marshal.GetLastWin32Error().ToString());
				}
				// Register the hotkey.
				int key = (int)hotkey;
				// For Keys.Control | Keys.D (0x20044), the high word is 2, giving MOD_CONTROL
				// 0x0002, and the key is 0x44.
				int modifiers = 0;
				// Keys stores modifiers in the high word: Shift (1) maps to MOD_SHIFT 0x0004,
				// Control (2) to MOD_CONTROL 0x0002 and Alt (4) to MOD_ALT 0x0001. Each bit set
				// in the high word adds its modifier, so combinations are kept.
				int highWord = (int)hotkey >> 16;
				if ((highWord & 1) != 0)
					modifiers |= 0x0004;
				if ((highWord & 2) != 0)
					modifiers |= 0x0002;
				if ((highWord & 4) != 0)
					modifiers |= 0x0001;
				// The low word carries the virtual-key code that RegisterHotKey expects.
				key = (int)key & 65535;

				if (RegisterHotKey(this.Handle, (int)HighlightedDialHotkeyID, (int)modifiers, (int)key) == 0)
				{
					// Win32 error 1409 means the hotkey is already registered, so the user is told
					// before the exception leads to cleanup.
					if (Marshal.GetLastWin32Error() == 1409)
						MessageBox.Show(Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " + String.Format(Strings.GetString("HotkeyInUse"), new AcceleratorKey(hotkey).ToKeyString()));
					throw new Exception("Unable to register hotkey. Error code: " + Marshal.GetLastWin32Error().ToString());
				}
				result = true;
			}
			catch (Exception ex)
			{
				LogUtil.Log("RegisterHighlightedDialHotKey: " + ex.Message);
				UnregisterHighlightedDialHotKey();
				Console.WriteLine("frmCPhoneBot.RegisterHighlightedDialHotKey: UnregisterHighlightedDialHotKey");
			}
			return result;
		}

		/// <summary>
		/// Does nothing when no id is held; otherwise it frees both the hotkey and its atom and
		/// resets the id to 0.
		/// </summary>
		private void UnregisterHighlightedDialHotKey()
		{
			if (HighlightedDialHotkeyID != 0)
			{
				UnregisterHotKey(this.Handle, (int)HighlightedDialHotkeyID);
				GlobalDeleteAtom(HighlightedDialHotkeyID);
				HighlightedDialHotkeyID = 0;
			}
		}

		#endregion

		private void frmCPhoneBot_Activated(object sender, EventArgs e)
		{
		}


		private void PanelSizeChanged(object sender, EventArgs e)
		{
			if (sender is ELRichPanel)
			{
				SizePanel((ELRichPanel)sender);
			}
		}
		
		/// <summary>
		/// Fits the inner panel 2 px in from each side and below the header. Its height subtracts
		/// the header when visible, plus the footer or 2 px. Example: a 200 px panel with a visible
		/// 20 px header and no footer gives 178.
		/// </summary>
		private void SizePanel(ELRichPanel rp)
		{
			Control pnl = rp.Controls[0];
			int h = 0;
			pnl.Left = 2;
			pnl.Top = rp.HeaderStyle.Height;
			pnl.Width = rp.Width - 4;
			if (rp.HeaderStyle.Visible)
			{
				h = rp.HeaderStyle.Height;
			}
			if (rp.FooterStyle.Visible)
			{
				h += rp.FooterStyle.Height;
			}
			else
			{
				h += 2;
			}
			pnl.Height = rp.Height - h;
		}

		/// <summary>
		/// cmVideo.Tag records which panel the video context menu acts on.
		/// </summary>
		private void PanelGotFocus(object sender, EventArgs e)
		{
				cmVideo.Tag = sender;
				Console.WriteLine("cmVideo.Tag = " + cmVideo.Tag);
		}


		/// <summary>
		/// Brings the panel forward and targets the menu at it. On a bordered form, a left press in
		/// the header stores the drag anchor, and any other press clears it.
		/// </summary>
		private void rpVideo3_MouseDown(object sender, MouseEventArgs e)
		{
			rpVideo3.BringToFront();
			cmVideo.Tag = rpVideo3;
			if (this.FormBorderStyle != FormBorderStyle.None)
			{
				if (e.Y < rpVideo3.HeaderStyle.Height && e.Button == MouseButtons.Left)
				{
					RP3MousePosition = new Point(e.X, e.Y);
					return;
				}
				RP3MousePosition = Point.Empty;
			}
		}

		/// <summary>
		/// New position equals the pointer's movement from the anchor plus the current location,
		/// clamped to 0..Width-20 and 0..Height-20 so the panel stays reachable. Example: Left 100,
		/// anchor X 10, pointer X 40 gives 130.
		/// </summary>
		private void rpVideo3_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && RP3MousePosition != Point.Empty)
			{
				int x = e.X - RP3MousePosition.X + rpVideo3.Left;
				int y = e.Y - RP3MousePosition.Y + rpVideo3.Top;
				if (x < 0) x = 0;
				if (x > this.Width - 20) x = this.Width - 20;
				if (y < 0) y = 0;
				if (y > this.Height - 20) y = this.Height - 20;
				rpVideo3.Location = new Point(x, y);
			}
		}

		/// <summary>
		/// Same anchoring rules as rpVideo3, using RP2MousePosition.
		/// </summary>
		private void rpVideo2_MouseDown(object sender, MouseEventArgs e)
		{
			rpVideo2.BringToFront();
			cmVideo.Tag = rpVideo2;
			if (this.FormBorderStyle != FormBorderStyle.None)
			{
				if (e.Y < rpVideo2.HeaderStyle.Height && e.Button == MouseButtons.Left)
				{
					RP2MousePosition = new Point(e.X, e.Y);
					return;
				}
				RP2MousePosition = Point.Empty;
			}
		}

		/// <summary>
		/// Same clamped drag as rpVideo3, applied to rpVideo2.
		/// </summary>
		private void rpVideo2_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && RP2MousePosition != Point.Empty)
			{
				int x = e.X - RP2MousePosition.X + rpVideo2.Left;
				int y = e.Y - RP2MousePosition.Y + rpVideo2.Top;
				if (x < 0) x = 0;
				if (x > this.Width - 20) x = this.Width - 20;
				if (y < 0) y = 0;
				if (y > this.Height - 20) y = this.Height - 20;
				rpVideo2.Location = new Point(x, y);
			}
		}

		/// <summary>
		/// Same anchoring rules as rpVideo3, using RP1MousePosition.
		/// </summary>
		private void rpVideo1_MouseDown(object sender, MouseEventArgs e)
		{
			rpVideo1.BringToFront();
			cmVideo.Tag = rpVideo1;
			Console.WriteLine("cmVideo.Tag = rpVideo1");
			if (this.FormBorderStyle != FormBorderStyle.None)
			{
				if (e.Y < rpVideo1.HeaderStyle.Height && e.Button == MouseButtons.Left)
				{
					RP1MousePosition = new Point(e.X, e.Y);
					return;
				}
				RP1MousePosition = Point.Empty;
			}
		}

		/// <summary>
		/// Same clamped drag as rpVideo3, applied to rpVideo1.
		/// </summary>
		private void rpVideo1_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && RP1MousePosition != Point.Empty)
			{
				int x = e.X - RP1MousePosition.X + rpVideo1.Left;
				int y = e.Y - RP1MousePosition.Y + rpVideo1.Top;
				if (x < 0) x = 0;
				if (x > this.Width - 20) x = this.Width - 20;
				if (y < 0) y = 0;
				if (y > this.Height - 20) y = this.Height - 20;
				rpVideo1.Location = new Point(x, y);
			}
		}

		/// <summary>
		/// Drags the self view with the same clamping, anchored by MyMousePosition.
		/// </summary>
		private void rpSelf_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && MyMousePosition != Point.Empty)
			{
				int x = e.X - MyMousePosition.X + rpSelf.Left;
				int y = e.Y - MyMousePosition.Y + rpSelf.Top;
				if (x < 0) x = 0;
				if (x > this.Width - 20) x = this.Width - 20;
				if (y < 0) y = 0;
				if (y > this.Height - 20) y = this.Height - 20;
				rpSelf.Location = new Point(x, y);
			}
		}
	}
}
