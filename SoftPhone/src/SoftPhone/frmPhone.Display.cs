/*
 * Sets up and drives the phone form's visible face: the constructor wires the dialpad, registers
 * the 100 key buttons under fixed numbers in m_BlfKeys and prepares four background bitmaps, each
 * made transparent using a sampled pixel colour. A left press on the form body starts a native
 * caption drag, so the borderless window can be moved. The button mouse handlers swap each button
 * between an even "normal" and an odd "lit" image index. SetAddOns picks the background and width
 * for the add-on flags and then calls AdjustButtons to shift the dss column. OnDisplayChange
 * marshals to the UI thread and splits the display text into four label rows, shrinking fonts and
 * escaping ampersands as needed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.UdpEvent;
using Constants;
using TorvoTix.Controls;

namespace SoftPhone
{
	public partial class frmPhone : Form, IPhoneForm
	{
		internal Point MyMousePos = Point.Empty;
		/// <summary>
		/// Expected key colour of imgLarge; the constructor overwrites it for each bitmap, so
		/// afterwards it holds imgSmall's key colour.
		/// </summary>
		internal Color transColor = Color.FromArgb(237, 38, 144);

		/// <summary>
		/// Maps key numbers to buttons: 1–24 are lk keys, 25–40 opt keys and 41–100 dss keys; Add
		/// throws on a repeated number.
		/// </summary>
		internal Dictionary<int, PicListButton> m_BlfKeys = new Dictionary<int, PicListButton>();
		internal Dictionary<int, KeyLamp> m_CurLamps = new Dictionary<int, KeyLamp>();
		internal Dictionary<PicListButton, LampChangeArgs> m_FixedLamps = new Dictionary<PicListButton, LampChangeArgs>();
		internal Queue<LampChangeArgs> m_lampEvents = new Queue<LampChangeArgs>();
		internal string m_display = string.Empty;

		internal object m_evtLock = new object();

		public frmPhone()
		{
			InitializeComponent();

			// Connect Dialpad clicks
			dial0.Click += dialpad_Click;
			dial1.Click += dialpad_Click;
			dial2.Click += dialpad_Click;
			dial3.Click += dialpad_Click;
			dial4.Click += dialpad_Click;
			dial5.Click += dialpad_Click;
			dial6.Click += dialpad_Click;
			dial7.Click += dialpad_Click;
			dial8.Click += dialpad_Click;
			dial9.Click += dialpad_Click;
			dialStar.Click += dialpad_Click;
			dialPound.Click += dialpad_Click;

			// Subscribe to Keypress events and save their image indexes
			lk1.MouseClick += Blf_Click; m_BlfKeys.Add(1, lk1);
			lk2.MouseClick += Blf_Click; m_BlfKeys.Add(2, lk2);
			lk3.MouseClick += Blf_Click; m_BlfKeys.Add(3, lk3);
			lk4.MouseClick += Blf_Click; m_BlfKeys.Add(4, lk4);
			lk5.MouseClick += Blf_Click; m_BlfKeys.Add(5, lk5);
			lk6.MouseClick += Blf_Click; m_BlfKeys.Add(6, lk6);
			lk7.MouseClick += Blf_Click; m_BlfKeys.Add(7, lk7);
			lk8.MouseClick += Blf_Click; m_BlfKeys.Add(8, lk8);
			lk9.MouseClick += Blf_Click; m_BlfKeys.Add(9, lk9);
			lk10.MouseClick += Blf_Click; m_BlfKeys.Add(10, lk10);
			lk11.MouseClick += Blf_Click; m_BlfKeys.Add(11, lk11);
			lk12.MouseClick += Blf_Click; m_BlfKeys.Add(12, lk12);
			lk13.MouseClick += Blf_Click; m_BlfKeys.Add(13, lk13);
			lk14.MouseClick += Blf_Click; m_BlfKeys.Add(14, lk14);
			lk15.MouseClick += Blf_Click; m_BlfKeys.Add(15, lk15);
			lk16.MouseClick += Blf_Click; m_BlfKeys.Add(16, lk16);
			lk17.MouseClick += Blf_Click; m_BlfKeys.Add(17, lk17);
			lk18.MouseClick += Blf_Click; m_BlfKeys.Add(18, lk18);
			lk19.MouseClick += Blf_Click; m_BlfKeys.Add(19, lk19);
			lk20.MouseClick += Blf_Click; m_BlfKeys.Add(20, lk20);
			lk21.MouseClick += Blf_Click; m_BlfKeys.Add(21, lk21);
			lk22.MouseClick += Blf_Click; m_BlfKeys.Add(22, lk22);
			lk23.MouseClick += Blf_Click; m_BlfKeys.Add(23, lk23);
			lk24.MouseClick += Blf_Click; m_BlfKeys.Add(24, lk24);

			// opt keys continue the numbering at 25, so the numbers stay contiguous with the lk
			// keys.
			opt1.MouseClick += Blf_Click; m_BlfKeys.Add(25, opt1);
			opt2.MouseClick += Blf_Click; m_BlfKeys.Add(26, opt2);
			opt3.MouseClick += Blf_Click; m_BlfKeys.Add(27, opt3);
			opt4.MouseClick += Blf_Click; m_BlfKeys.Add(28, opt4);
			opt5.MouseClick += Blf_Click; m_BlfKeys.Add(29, opt5);
			opt6.MouseClick += Blf_Click; m_BlfKeys.Add(30, opt6);
			opt7.MouseClick += Blf_Click; m_BlfKeys.Add(31, opt7);
			opt8.MouseClick += Blf_Click; m_BlfKeys.Add(32, opt8);
			opt9.MouseClick += Blf_Click; m_BlfKeys.Add(33, opt9);
			opt10.MouseClick += Blf_Click; m_BlfKeys.Add(34, opt10);
			opt11.MouseClick += Blf_Click; m_BlfKeys.Add(35, opt11);
			opt12.MouseClick += Blf_Click; m_BlfKeys.Add(36, opt12);
			opt13.MouseClick += Blf_Click; m_BlfKeys.Add(37, opt13);
			opt14.MouseClick += Blf_Click; m_BlfKeys.Add(38, opt14);
			opt15.MouseClick += Blf_Click; m_BlfKeys.Add(39, opt15);
			opt16.MouseClick += Blf_Click; m_BlfKeys.Add(40, opt16);

			// dss keys take 41 through 100.
			dss1.MouseClick += Blf_Click; m_BlfKeys.Add(41, dss1);
			dss2.MouseClick += Blf_Click; m_BlfKeys.Add(42, dss2);
			dss3.MouseClick += Blf_Click; m_BlfKeys.Add(43, dss3);
			dss4.MouseClick += Blf_Click; m_BlfKeys.Add(44, dss4);
			dss5.MouseClick += Blf_Click; m_BlfKeys.Add(45, dss5);
			dss6.MouseClick += Blf_Click; m_BlfKeys.Add(46, dss6);
			dss7.MouseClick += Blf_Click; m_BlfKeys.Add(47, dss7);
			dss8.MouseClick += Blf_Click; m_BlfKeys.Add(48, dss8);
			dss9.MouseClick += Blf_Click; m_BlfKeys.Add(49, dss9);
			dss10.MouseClick += Blf_Click; m_BlfKeys.Add(50, dss10);
			dss11.MouseClick += Blf_Click; m_BlfKeys.Add(51, dss11);
			dss12.MouseClick += Blf_Click; m_BlfKeys.Add(52, dss12);
			dss13.MouseClick += Blf_Click; m_BlfKeys.Add(53, dss13);
			dss14.MouseClick += Blf_Click; m_BlfKeys.Add(54, dss14);
			dss15.MouseClick += Blf_Click; m_BlfKeys.Add(55, dss15);
			dss16.MouseClick += Blf_Click; m_BlfKeys.Add(56, dss16);
			dss17.MouseClick += Blf_Click; m_BlfKeys.Add(57, dss17);
			dss18.MouseClick += Blf_Click; m_BlfKeys.Add(58, dss18);
			dss19.MouseClick += Blf_Click; m_BlfKeys.Add(59, dss19);
			dss20.MouseClick += Blf_Click; m_BlfKeys.Add(60, dss20);
			dss21.MouseClick += Blf_Click; m_BlfKeys.Add(61, dss21);
			dss22.MouseClick += Blf_Click; m_BlfKeys.Add(62, dss22);
			dss23.MouseClick += Blf_Click; m_BlfKeys.Add(63, dss23);
			dss24.MouseClick += Blf_Click; m_BlfKeys.Add(64, dss24);
			dss25.MouseClick += Blf_Click; m_BlfKeys.Add(65, dss25);
			dss26.MouseClick += Blf_Click; m_BlfKeys.Add(66, dss26);
			dss27.MouseClick += Blf_Click; m_BlfKeys.Add(67, dss27);
			dss28.MouseClick += Blf_Click; m_BlfKeys.Add(68, dss28);
			dss29.MouseClick += Blf_Click; m_BlfKeys.Add(69, dss29);
			dss30.MouseClick += Blf_Click; m_BlfKeys.Add(70, dss30);
			dss31.MouseClick += Blf_Click; m_BlfKeys.Add(71, dss31);
			dss32.MouseClick += Blf_Click; m_BlfKeys.Add(72, dss32);
			dss33.MouseClick += Blf_Click; m_BlfKeys.Add(73, dss33);
			dss34.MouseClick += Blf_Click; m_BlfKeys.Add(74, dss34);
			dss35.MouseClick += Blf_Click; m_BlfKeys.Add(75, dss35);
			dss36.MouseClick += Blf_Click; m_BlfKeys.Add(76, dss36);
			dss37.MouseClick += Blf_Click; m_BlfKeys.Add(77, dss37);
			dss38.MouseClick += Blf_Click; m_BlfKeys.Add(78, dss38);
			dss39.MouseClick += Blf_Click; m_BlfKeys.Add(79, dss39);
			dss40.MouseClick += Blf_Click; m_BlfKeys.Add(80, dss40);
			dss41.MouseClick += Blf_Click; m_BlfKeys.Add(81, dss41);
			dss42.MouseClick += Blf_Click; m_BlfKeys.Add(82, dss42);
			dss43.MouseClick += Blf_Click; m_BlfKeys.Add(83, dss43);
			dss44.MouseClick += Blf_Click; m_BlfKeys.Add(84, dss44);
			dss45.MouseClick += Blf_Click; m_BlfKeys.Add(85, dss45);
			dss46.MouseClick += Blf_Click; m_BlfKeys.Add(86, dss46);
			dss47.MouseClick += Blf_Click; m_BlfKeys.Add(87, dss47);
			dss48.MouseClick += Blf_Click; m_BlfKeys.Add(88, dss48);
			dss49.MouseClick += Blf_Click; m_BlfKeys.Add(89, dss49);
			dss50.MouseClick += Blf_Click; m_BlfKeys.Add(90, dss50);
			dss51.MouseClick += Blf_Click; m_BlfKeys.Add(91, dss51);
			dss52.MouseClick += Blf_Click; m_BlfKeys.Add(92, dss52);
			dss53.MouseClick += Blf_Click; m_BlfKeys.Add(93, dss53);
			dss54.MouseClick += Blf_Click; m_BlfKeys.Add(94, dss54);
			dss55.MouseClick += Blf_Click; m_BlfKeys.Add(95, dss55);
			dss56.MouseClick += Blf_Click; m_BlfKeys.Add(96, dss56);
			dss57.MouseClick += Blf_Click; m_BlfKeys.Add(97, dss57);
			dss58.MouseClick += Blf_Click; m_BlfKeys.Add(98, dss58);
			dss59.MouseClick += Blf_Click; m_BlfKeys.Add(99, dss59);
			dss60.MouseClick += Blf_Click; m_BlfKeys.Add(100, dss60);
			
			// SetAddOns chooses among these four bitmaps according to which add-on panels are
			// present.
			imgLarge = Properties.Resources.JapanBase_16_60;
			imgMedLarge = Properties.Resources.JapanBase_60;
			imgMedium = Properties.Resources.JapanBase_16;
			imgSmall = Properties.Resources.JapanBase;

			// Set Background and transparent color
			if (!transColor.Equals(imgLarge.GetPixel(1, 1)))
			{
				LogUtil.Log("Transparency Mismatch Expected: {0} Got {1}",transColor,imgLarge.GetPixel(1,1));
				transColor = imgLarge.GetPixel(1,1);
			}
			imgLarge.MakeTransparent(transColor);
			// The two medium bitmaps are sampled near their top-right corner (Width-2, 1), the
			// others at (1,1); the small bitmap is sampled last, which leaves its colour in
			// transColor for BackColor below.
			transColor = imgMedLarge.GetPixel(imgMedLarge.Width - 2, 1); imgMedLarge.MakeTransparent(transColor);
			transColor = imgMedium.GetPixel(imgMedium.Width-2,1); imgMedium.MakeTransparent(transColor);
			transColor = imgSmall.GetPixel(1, 1); imgSmall.MakeTransparent(transColor);

			BackgroundImageChanged += frmPhone_BackgroundImageChanged;
			// The handler is attached before the first assignment so it also fires for the initial
			// image.
			BackgroundImage = imgLarge;
			BackColor = transColor;

			MouseDown += frmPhone_MouseDown;
			MouseMove += frmPhone_MouseMove;
			MouseUp += frmPhone_MouseUp;

			btnMenu.Enabled = false;
		}

		private void frmPhone_BackgroundImageChanged(object sender, EventArgs e)
		{
		}

		private void frmPhone_MouseUp(object sender, MouseEventArgs e)
		{
		}

		private void frmPhone_MouseMove(object sender, MouseEventArgs e)
		{
		}

		private void frmPhone_MouseDown(object sender, MouseEventArgs e)
		{
			// ReleaseCapture followed by WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the
			// press as a title-bar drag.
			if (e.Button == MouseButtons.Left)
			{
				ReleaseCapture();
				SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
			}
		}

		private void button_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button != MouseButtons.Left) return;
				PicListButton pb = (PicListButton)sender;
				// Image lists hold pairs: even index is normal and odd is lit. Clearing the low
				// bit and adding 1 lights the button, e.g. 6 -> 7, while 7 stays 7. MouseUp does
				// the same as MouseDown, so a released button stays lit until MouseLeave.
				int idx = pb.ImageIndex % 2;
				int newIdx = pb.ImageIndex - idx + 1;
				pb.ImageIndex = newIdx;
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", ex.Message);
			}
		}

		private void button_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button != MouseButtons.Left) return;
				PicListButton pb = (PicListButton)sender;
				int idx = pb.ImageIndex % 2;
				int newIdx = pb.ImageIndex - idx + 1;
				pb.ImageIndex = newIdx;
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", ex.Message);
			}
		}

		private void button_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				PicListButton pb = (PicListButton)sender;
				int idx = pb.ImageIndex % 2;
				// Already normal; otherwise drop to the even partner, e.g. 7 -> 6.
				if (idx == 0) return;
				int newIdx = pb.ImageIndex - idx;
				pb.ImageIndex = newIdx;
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", ex.Message);
			}
		}

		private void button_MouseHover(object sender, EventArgs e)
		{
			try
			{
				PicListButton pb = (PicListButton)sender;
				int idx = pb.ImageIndex % 2;
				// Already lit, so the index is left unchanged.
				if (idx == 1) return;
				int newIdx = pb.ImageIndex - idx + 1;
				pb.ImageIndex = newIdx;
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", ex.Message);
			}
		}

		#region IPhoneForm Members

		public ICtiClient Client
		{
			get { return m_client; }
			set { m_client = value; }
		}

		public void SetAddOns(bool opt16, bool dss60)
		{
			// A positive widthLarge is read as a sign that widths were recorded. The flag is taken
			// before any width changes, and AdjustButtons runs only when it is set.
			bool resetButtons = (widthLarge>0);
			if (dss60)
			{
				if (opt16)
				{
					BackgroundImage = imgLarge; 
					if (widthLarge > 0) Width = widthLarge;
				}
				else
				{
					BackgroundImage = imgMedLarge;
					if (widthLarge > 0) Width = widthMedLarge;
				}
			}
			else
			{
				if (opt16)
				{
					BackgroundImage = imgMedium; 
					if (widthMedium > 0) Width = widthMedium;
				}
				else
				{ 
					BackgroundImage = imgSmall;
					if (widthSmall > 0) Width = widthSmall;
				}
			}
			// This must follow the BackgroundImage assignment, because AdjustButtons decides the
			// layout by comparing BackgroundImage.
			if (resetButtons) AdjustButtons();
		}

		internal void AdjustButtons()
		{
			// Horizontal gap between the dss and opt columns. With optLeft 400 and dssLeft 470,
			// adj is 70, and dss1 moves from 470 to 400 in the medium-large layout.
			int adj = dssLeft - optLeft;
			if (BackgroundImage == imgMedLarge)
			{
				// In the medium-large layout (dss without opt) the opt keys are hidden and the dss
				// keys slide left into their column. The Left comparison guards the shift, so
				// repeated calls do not move the keys twice.
				if (opt1.Left != dss1.Left)
				{
					// Only the form's direct child controls are scanned, matched by name prefix.
					foreach (Control cc in Controls)
					{
						if (cc.Name.StartsWith("opt"))
						{
							cc.Visible = false;
						}
						else if (cc.Name.StartsWith("dss"))
						{
							cc.Left -= adj;
							cc.Visible = true;
						}
					}
				}
			}
			else
			{
				// In the other layouts, if the dss keys sit in the opt column they are shifted
				// back right by adj and both sets are shown.
				if (opt1.Left == dss1.Left)
				{
					foreach (Control cc in Controls)
					{
						if (cc.Name.StartsWith("opt"))
						{
							cc.Visible = true;
						}
						else if (cc.Name.StartsWith("dss"))
						{
							cc.Left += adj;
							cc.Visible = true;
						}
					}
				}
			}
		}

		public void Shutdown()
		{
			// The flag is set before Close, so it is already true while the closing handlers run.
			stopping = true;
			Close();
		}

		#endregion
		#region AppLogic Methods

		void OnDisplayChange(string display)
		{
			// The call can come from a non-UI thread; Invoke re-enters this method synchronously
			// on the UI thread, and the worker call then returns.
			if (InvokeRequired)
			{
				DisplayChangeEvent dde = OnDisplayChange;
				Invoke(dde, new object[] { display });
				return;
			}

			try
			{
				// we need a fixed display size (4 rows)
				string[] displayLines = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
				// endIdx is the next newline; startIdx is the start of the current row's text.
				int endIdx = display.IndexOf("\n");
				int startIdx = 0;
				if (this.Visible) LogUtil.Log("frmPhone.OnDisplayChange: {0}", display);
				for (int i = 0; i < 4; i++)
				{
					string line = string.Empty;
					// Text runs up to the newline, with a trailing '\r' dropped; a bare "\r\n"
					// leaves the row empty.
					if (endIdx > startIdx)
					{
						if (display[endIdx - 1] == '\r')
						{  // trim carriage-return
							if (endIdx - 1 > startIdx)
								line = display.Substring(startIdx, endIdx - startIdx - 1);
						}
						else
						{
							line = display.Substring(startIdx, endIdx - startIdx);
						}
					}
					else if ((i == 3 || endIdx < 0) && startIdx < display.Length - 1)
					{
						line = display.Substring(startIdx);
					}

					// Step past the newline, or to the end when none was found, so later rows stay
					// empty.
					startIdx = (endIdx < 0) ? display.Length : endIdx + 1;
					// Only non-empty text overwrites the preset string.Empty.
					if (!string.IsNullOrEmpty(line)) displayLines[i] = line;

					// The search only runs while text remains, since IndexOf with a start index
					// past the end throws.
					if (startIdx < display.Length) endIdx = display.IndexOf("\n", startIdx);
					else endIdx = -1;
				}

				// Fit is measured on the raw text, before SetText doubles any ampersands.
				EnsureFit(lblRow1, displayLines[0]); lblRow1.Text = SetText(displayLines[0]);
				EnsureFit(lblRow2, displayLines[1]); lblRow2.Text = SetText(displayLines[1]);
				EnsureFit(lblRow3, displayLines[2]); lblRow3.Text = SetText(displayLines[2]);
				EnsureFit(lblRow4, displayLines[3]); lblRow4.Text = SetText(displayLines[3]);

				// Refresh repaints the panel immediately rather than waiting for the message loop.
				tlpDisplay.Refresh();
				if (this.Visible) LogUtil.Log("frmPhone.OnDisplayChange Refresh");

			}
			catch (Exception ex)
			{
				LogUtil.Log("frmPhone.OnDisplayChange Error: {0}", ex.Message);
				LogUtil.Log(ex.StackTrace);
			}

		}

		private void EnsureFit(Label lbl, string text)
		{
			// The font drops one point per pass until the measured width is below the label's
			// width. The smaller font is kept on the label, so later text starts from it and the
			// font never grows back.
			Graphics g = lbl.CreateGraphics();
			SizeF size = g.MeasureString(text, lbl.Font);
			while (size.Width >= lbl.Width)
			{
				lbl.Font = new Font(lbl.Font.FontFamily, lbl.Font.Size - 1);
				size = g.MeasureString(text, lbl.Font);
				if (this.Visible) LogUtil.Log("frmPhone.EnsureFit:  Reduce font size to {0}", lbl.Font.Size);
			}
		}

		private string SetText(string text)
		{
			// escape "&" so Labels don't treat it as a mnemonic prefix
			if (text.IndexOf('&') >= 0) text = text.Replace("&", "&&");
			return text;
		}
		#endregion

	}
}
