/*
 * Shows a scrolling panel of busy-lamp buttons, one per device, each a LabelEx holding a text
 * label (lbl), a picture (pic) and a name label (UserName), with an image for the device state and
 * text built from the number, the BLF label and any matching directory contact. AddLamp builds a
 * lamp and records it in two collections: m_buttons, keyed by display text so its order is the
 * layout order, and m_buttonList, keyed by number for lookup. Lamps only appear in the panel when
 * LayoutButtons (directly or through SortLamps) clears the panel and re-adds them. The shared
 * maxWidth field carries the widest measured text from AddLamp, RefreshLamps and UpdateNote into
 * LayoutButtons. Mouse down records m_curLamp, which GetNote, SetNote and CurrentLamp act on, and
 * hovering shows a balloon describing the current call.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Constants;
using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using Draterio.Windows.Forms.v1.EntryLib;
using ElriNia;
using PresenceClient;
using TorvoTix.Directory;

namespace CtiClientCommon
{
	/// <summary>
	/// Summary description for ucBlfs.
	/// </summary>
	public class ucBlfs : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Indices into m_images as LoadImages fills it: 0 idle, 1 busy, 2 ringing, 3 DND, 4
		/// forward, 5 the notes image, 6 inbound arrow and 7 outbound arrow; index 5 has no
		/// constant here.
		/// </summary>
		public const int IMG_OFF = 0;
		public const int IMG_BUSY = 1;
		public const int IMG_RINGING = 2;
		public const int IMG_DND = 3;
		public const int IMG_FORWARD = 4;
        public const int IMG_INBOUND = 6;
        public const int IMG_OUTBOUND = 7;

		/// <summary>
		/// Positions must stay in step with the IMG_ constants, because SetImage picks images by
		/// index.
		/// </summary>
		internal ArrayList m_images = new ArrayList();
        /// <summary>
        /// Set in the load handler when horizontal DPI exceeds 100; LayoutButtons then widens every
        /// button by a fifth.
        /// </summary>
        bool dpi120 = false;
		internal EventHandler ClickHandler;
		internal EventHandler DoubleClickHandler;
		internal MouseEventHandler MouseHandler;
		/// <summary>
		/// Number to LabelEx, used to reject duplicate numbers in AddLamp and to find a lamp in
		/// UpdateNote.
		/// </summary>
		internal Hashtable m_buttonList;
		/// <summary>
		/// Display key to LabelEx; LayoutButtons adds lamps to the panel in this list's sort order,
		/// and SortLamps replaces it with a list keyed by the chosen sort.
		/// </summary>
		internal SortedList m_buttons;
		internal TorvoTix.Controls.BalloonHelp m_callTip;
		internal BlfLabelModes m_mode = BlfLabelModes.Both;
		internal ICtiClient m_client;
		internal ContextMenu m_contextMenu;
		/// <summary>
		/// Inner label of the lamp last pressed; a press on empty panel space clears it to null.
		/// </summary>
		internal System.Windows.Forms.Label m_curLamp;
		internal Icon m_inIcon;
		internal Bitmap m_inImage;
		internal Icon m_outIcon;
		internal Bitmap m_outImage;
		/// <summary>
		/// Label highlighted cyan for the call balloon, so RecreateBalloon can restore its colour.
		/// </summary>
		internal Label m_tipLamp;
        /// <summary>
        /// Widest measured lamp text in pixels; AddLamp and UpdateNote only raise it, RefreshLamps
        /// recomputes it from scratch.
        /// </summary>
        internal int maxWidth;
		/// <summary>
		/// Set on every mouse down on a lamp; true for the right button, so the click that follows
		/// a context-menu press does not raise this control's Click or DoubleClick.
		/// </summary>
		internal bool ignoreClick;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private ELPanel pnlSearch;
        private ELEntryBox txtSearch;
        private Draterio.Windows.Forms.v1.Common.KRichToolTip toolTip1;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		public ucBlfs(ICtiClient ctiApp)
		{
			// This call is required by the Windows.Form Designer.
			InitializeComponent();
            
            //Get rid of flicker
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            // The search panel starts hidden.
            pnlSearch.Visible = false;

			// One delegate instance per event is shared by every lamp that AddLamp creates.
			ClickHandler = new EventHandler(LampButtonClick);
			DoubleClickHandler = new EventHandler(LampDoubleClick);
			MouseHandler = new MouseEventHandler(LampMouseDown);
			m_buttons = System.Collections.SortedList.Synchronized(new SortedList());
			m_buttonList = Hashtable.Synchronized(new Hashtable());
			m_client = ctiApp;
			flowLayoutPanel1.MouseDown += new MouseEventHandler(flowLayoutPanel1_MouseDown);
			// Images must be loaded before any AddLamp call, since AddLamp assigns m_images[0] as
			// the initial image.
			LoadImages();
			// Work that needs ParentForm is deferred to Load, because the parent form is not known
			// in the constructor.
			Load += new EventHandler(ucBlfs_Load);
		}

		public DeviceDescriptor CurrentLamp
		{
			get
			{
				DeviceDescriptor desc = null;
				// Returns null when no lamp is selected.
				if (m_curLamp != null)
				{
					desc = (DeviceDescriptor)m_curLamp.Tag;
				}
				return desc;
			}
		}

		public BlfLabelModes DisplayMode
		{
			get {return this.m_mode;}
			set 
			{
				// Changing the mode rewrites the text of every lamp, but sizes change only at the
				// next LayoutButtons.
				m_mode = value;
				RefreshLamps();
				
			}
		}

		private  void BlfMouseEnter(object sender, System.EventArgs e) 
		{ 
			try
			{
				// Walks up from the label to its enclosing LabelEx and stores its non-cyan
				// SolidBackColor in that LabelEx's Tag, only if nothing is stored yet, so
				// BlfMouseLeave can undo the cyan hover highlight.
				Label sLamp = sender as Label;
				Control ctrl = sLamp.Parent;
				while (ctrl is LabelEx == false)
				{
					ctrl = ctrl.Parent;
					if (ctrl == null) break;
				}
				if (ctrl != null)
				{
					LabelEx lamp = ctrl as LabelEx;
					if (lamp.SolidBackColor != Color.Cyan && lamp.Tag == null)
						lamp.Tag = lamp.SolidBackColor;

				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.BlfMouseEnter: {0}",ex.Message);
			}

		}

		private  void BlfMouseHover(object sender, System.EventArgs e)
		{
			try
			{
				// Acts only when the ShowCurrentCall setting is on and no balloon is showing, and
				// only shows a balloon for a device with a current call.
				if (m_client.CurSettings.BlfSettings.ShowCurrentCall &&
					!m_callTip.Visible)
				{
					Label sLamp = sender as Label;
					DeviceDescriptor desc = sLamp.Tag as DeviceDescriptor;
					if (desc != null && desc.CurrentCall != null)
					{
						sLamp.BackColor = Color.Cyan;
						m_tipLamp = sLamp;
						string title = String.Empty;
						string content = String.Empty;
						// Elapsed time runs from the connect time for connected calls, otherwise
						// from the last state change.
						DateTime connectTime = desc.CurrentCall.LastStateChangeTime;
						if (desc.CurrentCall.State == CallState.Connected)
							connectTime = desc.CurrentCall.ConnectTime;
						// For example a call connected 75 seconds ago gives the title text "01:15"
						// after the direction word.
						string ts = convertSecondsToString(DateTime.Now.Subtract(connectTime));
						if (desc.CurrentCall.Inbound)
						{
							if (m_inIcon != null)
								m_callTip.Icon = m_inIcon;
							title = Strings.GetString("Inbound");
							title += "    ";
							title += ts;
							// Content is the id, followed by "/" and the name only when both are
							// present; with no id it stays empty.
							if (!string.IsNullOrEmpty(desc.CurrentCall.CallerID))
							{
								content += desc.CurrentCall.CallerID;
								if (!string.IsNullOrEmpty(desc.CurrentCall.CallerName))
								{
									content += "/";
									content += desc.CurrentCall.CallerName;
								}
							}
						}
						else
						{
							if (m_outIcon != null)
								m_callTip.Icon = m_outIcon;
							title = Strings.GetString("Outbound");
							title += "    ";
							title += ts;
							if (!string.IsNullOrEmpty(desc.CurrentCall.CalledID))
							{
								content += desc.CurrentCall.CalledID;
								if (!string.IsNullOrEmpty(desc.CurrentCall.CalledName))
								{
									content += "/";
									content += desc.CurrentCall.CalledName;
								}
							}
						}
						m_callTip.Caption = title;
						m_callTip.Content = content;
						// The balloon is anchored to the lamp's label.
						m_callTip.ShowBalloon(sLamp);
					}
					sLamp.Refresh();
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.BlfMouseHover: {0}",ex.Message);
			}
		}

		private  void BlfMouseLeave(object sender, System.EventArgs e) 
		{ 
			try
			{
				// Restores the colour stored in the enclosing LabelEx's Tag and clears the Tag, so
				// the next mouse enter captures the colour afresh.
				Label sLamp = sender as Label;
				Control ctrl = sLamp.Parent;
				while (ctrl is LabelEx == false)
				{
					ctrl = ctrl.Parent;
					if (ctrl == null) break;
				}
				if (ctrl != null)
				{
					if (ctrl.Tag is Color)
						sLamp.BackColor = (Color)ctrl.Tag;
					ctrl.Tag = null;
					// The balloon hides whenever the pointer leaves a lamp.
					if (m_callTip.Visible)
						m_callTip.Hide();
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.BlfMouseLeave: {0}",ex.Message);
			}
		}

		private void flowLayoutPanel1_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// A press on empty panel space deselects, so GetNote and SetNote then do nothing.
				m_curLamp = null;
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.flowLayoutPanel1_MouseDown: {0}",ex.Message);
			}
		}

		private void LampButtonClick(object sender, EventArgs e)
		{
			try
			{
				if (!ignoreClick)
				{
					// Re-raises the lamp click as this control's own Click, so owners subscribe
					// once rather than per lamp.
					this.OnClick(e);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.LampButtonClick: {0}",ex.Message);
			}
		}

		private void LampDoubleClick(object sender, EventArgs e)
		{
			try
			{
				if (!ignoreClick)
				{
					this.OnDoubleClick(e);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.LampDoubleClick: {0}",ex.Message);
			}
		}

		private void LampMouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// Runs before Click and DoubleClick; the sender is the LabelEx because AddLamp
				// attaches the handler to the layout, not to its inner label.
				ignoreClick = (e.Button==MouseButtons.Right);
				if (sender is LabelEx)
					m_curLamp = ((LabelEx)sender).lbl;
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.LampMouseDown: {0}",ex.Message);
			}
		}

		private void ParentForm_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// While minimized, AutoScroll follows whether the horizontal scrollbar is showing;
				// otherwise scrolling is always on.
				if (this.ParentForm.WindowState == FormWindowState.Minimized)
					flowLayoutPanel1.AutoScroll = flowLayoutPanel1.HorizontalScroll.Visible;
				else
					flowLayoutPanel1.AutoScroll = true;
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.ParentForm_SizeChanged: {0}",ex.Message);
			}

		}

		private void RecreateBalloon(object sender, EventArgs e)
		{
			try
			{
				// Also the Disposed handler of every balloon, so a disposed balloon is replaced at
				// once and BlfMouseHover always has one to show.
				if (m_callTip != null && this.ParentForm != null)
					this.ParentForm.RemoveOwnedForm(m_callTip);
				if (m_tipLamp != null)
				{
					// Restores any lamp left highlighted by the old balloon, the same way
					// BlfMouseLeave does.
					Control ctrl = m_tipLamp.Parent;
					while (ctrl is LabelEx == false)
					{
						ctrl = ctrl.Parent;
						if (ctrl == null) break;
					}
					if (ctrl != null)
					{
						LabelEx lamp = ctrl as LabelEx;
						if (ctrl.Tag is Color)
						{
							m_tipLamp.BackColor = (Color)ctrl.Tag;
							LogUtil.Log("BlfPanel.RecreateBalloon:  Reset back color to {0}",lamp.SolidBackColor);
						}
						else
							LogUtil.Log("BlfPanel.RecreateBalloon:  Don't change back color from {0}",lamp.SolidBackColor);
						ctrl.Tag = null;
					}
					m_tipLamp = null;
				}
				m_callTip = new BalloonHelp();
				m_callTip.Timeout = 5000;
				// A timeout is stored but disabled, so the balloon closes through BlfMouseLeave's
				// Hide.
				m_callTip.EnableTimeout = false;
				if (this.ParentForm != null)
					this.ParentForm.AddOwnedForm(m_callTip);
				m_callTip.Disposed += new EventHandler(RecreateBalloon);
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.RecreateBalloon: {0}",ex.Message);
			}
		}

		private void ucBlfs_Load(object sender, EventArgs e)
		{
            // At 120 DPI DpiX is 120, which passes the 100 test, so lamp text is remeasured and
            // buttons relaid with the wider width.
            if (this.CreateGraphics().DpiX > 100.0f)
            {
                dpi120 = true;
                RefreshLamps();
                LayoutButtons();
            }
			// ParentForm must be set by the time Load runs, since it is used here without a null
			// check.
			this.ParentForm.SizeChanged += new EventHandler(ParentForm_SizeChanged);
			RecreateBalloon(this,null);
			try
			{
				// Arrow icons shown in the call balloon for inbound and outbound calls.
				m_inIcon = CtiClientCommon.Properties.Resources.ArrowLeft;
				m_inImage = m_inIcon.ToBitmap();
				m_outIcon = CtiClientCommon.Properties.Resources.ArrowRight;
				m_outImage = m_outIcon.ToBitmap();
			}
			catch (Exception ex)
			{
				LogUtil.Log("ucBlfs_Load: {0}",ex.Message);
			}
		}

		public void AddLamp(DeviceDescriptor lamp)
		{
			try
			{
				// Each lamp starts 100 by 20 pixels with its label at the left edge.
				LabelEx layout = new LabelEx();
				Label btn = layout.lbl;
				btn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
				btn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				btn.Height = 20;
				btn.Width = 100;
				layout.Height = btn.Height;
				layout.Width = btn.Width;
				layout.lbl.Top = layout.Height - btn.Height;
				layout.lbl.Left = 0;
				layout.Margin = new Padding(0);
				// Lamps whose device has BLF disabled are built and kept but stay hidden.
				layout.Visible = lamp.BlfEnabled;

				// With presence allowed, non-phantom lamps get a 20 by 20 picture at the left and
				// the label moves right, so the layout widens from 100 to 100 + 20 + 5 = 125.
				if (m_client.PresenceAllowed && lamp.DeviceType != DeviceTypes.Phantom)
				{
					layout.pic.Height = btn.Height;
					layout.pic.Width = btn.Height;
					layout.pic.Left = 0;
					layout.pic.Top = btn.Top;
					layout.Width += layout.pic.Width + 5;
					layout.lbl.Left = layout.pic.Width + 5;

					layout.UserName.TextAlign = ContentAlignment.MiddleLeft;
					layout.UserName.Top = 0;
					layout.UserName.Left = 0;
					layout.UserName.Height = btn.Height;
					layout.UserName.Width = layout.Width;
					layout.UserName.Margin = new Padding(0);
					layout.UserName.BackColor = Color.WhiteSmoke;
				}

				btn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				btn.Margin = new System.Windows.Forms.Padding(0);
				int size = 80;
				layout.BorderStyle = BorderStyle.FixedSingle;
				btn.BackColor = Color.WhiteSmoke;
				layout.UserName.BackColor = Color.WhiteSmoke;
				ContactItem contact;
				string buttonLabel = string.Empty;
				string nameButton = string.Empty;
				contact = m_client.FindContactByPhone(lamp.Number);
				// A contact with notes turns the lamp khaki with a rich tooltip of the notes;
				// without notes it gets an empty tooltip and stays WhiteSmoke.
				if (contact != null)
				{
					if (m_client.PresenceAllowed && lamp.DeviceType != DeviceTypes.Phantom)
						layout.UserName.Text = contact.Name.ToString();
					else
						btn.Text = contact.Name.ToString();
					if (string.IsNullOrEmpty(contact.Notes))
					{
						this.toolTip1.SetRichToolTip(btn, new Draterio.Windows.Forms.v1.Common.KRichToolTipItem());
						btn.BackColor = System.Drawing.Color.WhiteSmoke;
					}
					else
					{
						Draterio.Windows.Forms.v1.Common.KRichToolTipItem tip = new Draterio.Windows.Forms.v1.Common.KRichToolTipItem(contact.Notes);
						this.toolTip1.SetRichToolTip(btn, tip);
						btn.BackColor = System.Drawing.Color.Khaki;
					}
				}
				// In Both mode the text is "number - label", the label being the contact name when
				// non-empty, else BlfLabel; for example 201 with label Front Desk gives "201 -
				// Front Desk", and an empty label leaves just "201".
				if (m_mode == BlfLabelModes.Both)
				{
					nameButton = lamp.Number;
					buttonLabel = lamp.BlfLabel;
					if (lamp.DeviceType != DeviceTypes.Phantom)
					{
						contact = m_client.FindContactByPhone(lamp.Number);
						if (contact != null)
						{
							string newLabel = contact.Name.ToString();
							if (!string.IsNullOrEmpty(newLabel))
								buttonLabel = newLabel;
						}
					}
					if (buttonLabel != null && buttonLabel.Length > 0)
					{
						nameButton += " - ";
						nameButton += buttonLabel;
					}
				}
				else if (m_mode == BlfLabelModes.LabelOnly)
				{
					buttonLabel = lamp.BlfLabel;
					contact = m_client.FindContactByPhone(lamp.Number);
					if (contact != null)
					{
						string newLabel = contact.Name.ToString();
						if (!string.IsNullOrEmpty(newLabel))
							buttonLabel = newLabel;
					}
					if (buttonLabel != null && buttonLabel.Length > 0)
						nameButton = buttonLabel;
					else
						nameButton = lamp.Number;
				}
				else
				{
					nameButton = lamp.Number;
					size = 80;
				}
				// The leading spaces keep the text clear of the state image, which is also aligned
				// MiddleLeft.
				nameButton = "      " + nameButton;
				// Because the key ends with the number, a number accepted below cannot collide
				// with an existing key in m_buttons.
				string buttonKey = nameButton + ":" + lamp.Number;
			
				// A repeated number is logged and dropped before anything is added to either
				// collection.
				if (m_buttonList.ContainsKey(lamp.Number) == true)
				{
					LogUtil.Log("Ignoring duplicate BLF for " + lamp.Number);
					return;
				}
				string name = nameButton;
				btn.Tag = lamp;
				// maxWidth is first raised to at least 80, then to the measured text width if
				// wider.
				if (size > maxWidth) maxWidth = size;
				Graphics gr = btn.CreateGraphics();
				SizeF sz = gr.MeasureString(name,btn.Font);
				gr.Dispose();
				if (sz.Width > maxWidth)
					maxWidth = Convert.ToInt32(sz.Width);
				btn.Text = name;
				// Starts on the idle image; SetImage then picks the image for the device's current
				// state.
				if (m_images.Count > 0)
					btn.Image = (Bitmap)m_images[0];
				btn.MouseHover +=new EventHandler(BlfMouseHover);
				btn.MouseLeave += new EventHandler(BlfMouseLeave);
				btn.MouseEnter += new EventHandler(BlfMouseEnter);
				// Both branches wire the same click handlers; only non-phantom lamps get the
				// context menu.
				if (lamp.DeviceType != DeviceTypes.Phantom)
				{
					btn.ContextMenu = m_contextMenu;
					layout.Click += ClickHandler;
					layout.DoubleClick += DoubleClickHandler;
					layout.MouseDown += MouseHandler;
					layout.pic.ContextMenu = this.m_contextMenu;
				}
				else
				{
					layout.Click += ClickHandler;
					layout.DoubleClick += DoubleClickHandler;
					layout.MouseDown += MouseHandler;
				}
				SetImage(lamp, btn);
				m_buttons.Add(buttonKey,layout);
				// The lamp is now in both collections but not in the panel until LayoutButtons
				// runs.
				m_buttonList.Add(lamp.Number,layout);
			}
			catch (Exception ex)
			{
				LogUtil.Log("ucBlfs.AddLamp: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Formats as [h:]mm:ss with negative spans shown as zero; for example 3725 seconds gives
		/// "1:" for the hour, 125 left, then "02" and "05", so "1:02:05".
		/// </summary>
		protected string convertSecondsToString(TimeSpan ts)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				long hours;
				int seconds = Convert.ToInt32(ts.TotalSeconds);
				if (seconds < 0) seconds = 0;
				if (seconds >= 3600)
				{
					sb.Append(seconds/3600);
					sb.Append(':');
					seconds = seconds % 3600;
				}
				hours = (seconds/60);
				if(hours < 10)
				{
					sb.Append('0');
				} 
				sb.Append(hours);
				seconds = seconds%60;
				sb.Append(':');
				if (seconds < 10)
				{
					sb.Append('0');
				}
				sb.Append(seconds);
				return sb.ToString();
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.convertSecondsToString: {0}",ex.Message);
			}
			return string.Empty;
		}

		public string GetNote()
		{
			// Returns the notes of the directory contact matching the selected lamp's number, or
			// an empty string when there is no lamp, contact or note.
			string Notes = string.Empty;
			try
			{
				if (m_curLamp != null)
				{
					DeviceDescriptor desc = (DeviceDescriptor)m_curLamp.Tag;
					ContactItem item = m_client.FindContactByPhone(desc.Number);
					if ((item != null) && (item.Notes != null))
						Notes = item.Notes;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.GetNote: {0}",ex.Message);
			}
			return Notes;
		}

		/// <summary>
		/// Rebuilds the panel: computes one button width from maxWidth, clears the panel and
		/// re-adds every lamp in m_buttons order.
		/// </summary>
		internal void LayoutButtons()
		{
			try
			{
				int buttonWidth = 88;
				if (m_buttons == null) return;
				// Hidden and undocked while rebuilding, then redocked to Fill and shown at the
				// end.
				flowLayoutPanel1.Visible = false;
				flowLayoutPanel1.Dock = DockStyle.None;
				flowLayoutPanel1.Height = 300;
				if (m_buttons.Count > 0)
				{
					//determine the number of rows and columns available with 
					//maximum space available:
					if (m_client != null) this.DisplayMode = m_client.BlfDisplayMode;
					// For example maxWidth 110 gives 118, at high DPI 118 + 23 = 141; anything
					// under 88 is raised to 88.
					buttonWidth = maxWidth + 8;

                    if (dpi120)
                    {
                        buttonWidth += buttonWidth / 5;
                        LogUtil.Log("LayoutButtons:  120 DPI Adjust Width to {0}", buttonWidth);
                    }
					if (buttonWidth < 88)
						buttonWidth= 88;
					Label firstLabel = ((LabelEx)m_buttons.GetByIndex(0)).lbl;
					int rows = flowLayoutPanel1.Width / buttonWidth;
					int columns = flowLayoutPanel1.Height / firstLabel.Height;
				}
				flowLayoutPanel1.Controls.Clear();
				for (int i = 0; i < m_buttons.Count; i++)
				{
					//size the button
					LabelEx lamp = (LabelEx)m_buttons.GetByIndex(i);
					Label btn = lamp.lbl;
					btn.Width = buttonWidth;
					// A label left of zero only when AddLamp placed a presence picture, so those
					// lamps add the picture width plus 5.
					if (lamp.lbl.Left > 0)
						lamp.Width = buttonWidth + lamp.pic.Width + 5;
					else
						lamp.Width = buttonWidth;
                    flowLayoutPanel1.Controls.Add(lamp);
					if (i == 0)
						LogUtil.Log("ucBlfs.LayoutButtons Set button width to {0}",btn.Width);
				}
				flowLayoutPanel1.Dock = DockStyle.Fill;
				flowLayoutPanel1.Visible = true;
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.LayoutButtons: {0}",ex.Message);
			}

		}

		private void LoadImages()
		{
			try
			{
				int imageCount = 0;
				// Order of the Add calls fixes each image's index; if a resource throws, the list
				// stops short and SetImage's range checks fall back.
				m_images.Clear();
				Bitmap testImage = CtiClientCommon.Properties.Resources.idle;
				m_images.Add(testImage);
				imageCount++;
				testImage = CtiClientCommon.Properties.Resources.busy;
				m_images.Add(testImage);
				imageCount++;
				testImage = CtiClientCommon.Properties.Resources.ringing;
				m_images.Add(testImage);
				imageCount++;
				testImage = CtiClientCommon.Properties.Resources.dnd;
				m_images.Add(testImage);
				imageCount++;
				testImage = CtiClientCommon.Properties.Resources.forward;
				m_images.Add(testImage);
				imageCount++;
                Bitmap annotate = CtiClientCommon.Properties.Resources.Notes.ToBitmap();
				// The notes icon is scaled to 16 by 16 to match the state images.
				Bitmap sizedImage = new Bitmap(annotate, new Size(16, 16));
				m_images.Add(sizedImage);
				//Add Direction Arrows:
				sizedImage = new Bitmap(CtiClientCommon.Properties.Resources.Inbound_Designator_24, new Size(16, 16));
				// Magenta pixels in the arrow images become transparent after scaling.
				sizedImage.MakeTransparent(Color.Magenta);
				m_images.Add(sizedImage);
				sizedImage = new Bitmap(CtiClientCommon.Properties.Resources.Outbound_Designator_24, new Size(16, 16));
				sizedImage.MakeTransparent(Color.Magenta);
				m_images.Add(sizedImage);
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.LoadImages: " + ex.Message);
			}
		}

        /// <summary>
        /// Rewrites every lamp's text by the current mode using the same rules as AddLamp and
        /// resets maxWidth to the widest measured text; sizes change only in LayoutButtons.
        /// </summary>
        public void RefreshLamps()
		{
			try
			{
                int maxLabelWidth = 0;
                maxWidth = 0;
				for (int i = 0; i < m_buttons.Count; i++)
				{
					//size the button
					Label lamp = ((LabelEx)m_buttons.GetByIndex(i)).lbl;
					DeviceDescriptor item = (DeviceDescriptor)lamp.Tag;
					string name = string.Empty;
					if (this.m_mode == BlfLabelModes.Both)
					{
						name = item.Number;
						string label = item.BlfLabel;
						ContactItem contact = m_client.FindContactByPhone(item.Number);
						if (contact != null)
						{
							string newLabel = contact.Name.ToString();
							if (!string.IsNullOrEmpty(newLabel))
								label = newLabel;
						}
						if (label != null && label.Length > 0)
						{
							name += " - ";
							name += label;
						}
					}
					else if (this.m_mode == BlfLabelModes.LabelOnly)
					{
						string label = item.BlfLabel;
						ContactItem contact = m_client.FindContactByPhone(item.Number);
						if (contact != null)
						{
							string newLabel = contact.Name.ToString();
							if (!string.IsNullOrEmpty(newLabel))
								label = newLabel;
						}
						if (label != null && label.Length > 0)
							name = label;
						else
							name = item.Number;
					}
					else
					{
						name = item.Number;
					}
					lamp.Tag = item;
					Graphics gr = lamp.CreateGraphics();
					name = "      " + name;
					SizeF sz = gr.MeasureString(name,lamp.Font);
					gr.Dispose();
                    if (sz.Width > maxLabelWidth)
                        maxLabelWidth = Convert.ToInt32(sz.Width);
					lamp.Text = name;
				}
                if (maxLabelWidth > maxWidth)
                    maxWidth = maxLabelWidth;
            }
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.RefreshLamps: " + ex.Message);
			}
		}

		internal void SetImage(DeviceDescriptor desc, Label btn)
		{
			try
			{
				if (btn != null)
				{
					int imageCount = 0;
					// Maps the device state to an index into m_images; the image is left unchanged
					// if the index is beyond the list.
					switch(desc.CurrentState)
					{
						case DeviceStates.Idle:
							imageCount=0;
							break;

						case DeviceStates.Busy:
						case DeviceStates.Blocked:
							imageCount = 1;
							// With ShowCallDirection on and a current call, busy lamps show the
							// inbound or outbound arrow, falling back to the busy image when the
							// list lacks index 6 or 7.
							if (m_client.CurSettings.BlfSettings.ShowCallDirection && desc.CurrentCall!=null)
							{
								if (desc.CurrentCall.Inbound)
									imageCount = IMG_INBOUND;
								else
									imageCount = IMG_OUTBOUND;

								if (imageCount>=this.m_images.Count)
									imageCount = 1;
							}
							break;

						case DeviceStates.Ringing:
							imageCount = 2;
							// Ringing shows the inbound arrow when direction display is on and the
							// arrows were loaded.
							if (m_client.CurSettings.BlfSettings.ShowCallDirection && this.m_images.Count>6)
								imageCount = IMG_INBOUND;
							break;

						case DeviceStates.DND:
							imageCount = 3;
							break;

						case DeviceStates.Forward:
							imageCount = 4;
							break;

						default:
							imageCount = 0;
							break;
					}
					if (imageCount < m_images.Count)
					{
						btn.Image = (Bitmap)m_images[imageCount];
					}
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.SetImage: " + ex.Message);
			}
		}

		public void SetNote(string note)
		{
			try
			{
				// A null note is handled like an empty one, which clears the tooltip and resets
				// the colour.
				if (note == null) note = string.Empty;
				if (m_curLamp != null)
				{
					if (note.Length > 0)
					{
						m_curLamp.BackColor = System.Drawing.Color.Khaki;
						Draterio.Windows.Forms.v1.Common.KRichToolTipItem tip = new Draterio.Windows.Forms.v1.Common.KRichToolTipItem(note);
						this.toolTip1.SetRichToolTip(m_curLamp, tip);
					}
					else
					{
						m_curLamp.BackColor = System.Drawing.Color.WhiteSmoke;
						this.toolTip1.SetRichToolTip(m_curLamp, null);
					}
					// The note is stored on the matching directory contact and saved through the
					// company directory; without a contact only the display changes.
					DeviceDescriptor desc = (DeviceDescriptor)m_curLamp.Tag;
					ContactItem item = m_client.FindContactByPhone(desc.Number);
					if (item != null)
					{						
						item.Notes = note;
						m_client.CompanyDirectory.UpdateEntry(item);
					}
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.SetNote: " + ex.Message);
			}
		}

		public void SortLamps(BlfSortModes sortMode)
		{
			try
			{
				// Progress is logged only for lists of more than 100 lamps.
				if (m_buttons.Count > 100)
					LogUtil.Log("BlfPanel.SortLamps");
				SortedList list = new SortedList();
				string sortKey;
				DeviceDescriptor desc;
				ContactItem item;
				Label lbl;
				LabelEx lmp;
				for (int i = 0; i < m_buttons.Count; i++)
				{
					lmp = (LabelEx)m_buttons.GetByIndex(i);
					lbl = (Label) lmp.lbl;
					
					sortKey = string.Empty;
					// Keys: Extension sorts by number; FirstName by "first last number"; LastName
					// by "last first number"; without a contact, BlfLabel then number; without a
					// descriptor, the label text; any other mode leaves the key empty.
					switch(sortMode)
					{
						case BlfSortModes.Extension:
							desc = (DeviceDescriptor)lbl.Tag;
							if (desc != null)
							{
								sortKey = desc.Number;
							}
							else
							{
								sortKey = lbl.Text;
							}
							break;
						case BlfSortModes.FirstName:
							desc = (DeviceDescriptor)lbl.Tag;
							if (desc != null)
							{
								item = m_client.FindContactByPhone(desc.Number);
								if (item != null)
									sortKey = item.Name.First + " " + item.Name.Last + " " + desc.Number;
								else
									sortKey = desc.BlfLabel + " " + desc.Number;
							}
							else
							{
								sortKey = lbl.Text;
							}
							break;
						case BlfSortModes.LastName:
							desc = (DeviceDescriptor)(lbl.Tag);
							if (desc != null)
							{
								item = m_client.FindContactByPhone(desc.Number);
								if (item != null)
									sortKey = item.Name.Last + " " + item.Name.First + " " + desc.Number;
								else
									sortKey = desc.BlfLabel + " " + desc.Number;
							}
							else
							{
								sortKey = lbl.Text;
							}
							break;
					}
					try
					{
						// SortedList rejects duplicate keys, so a clash gets a new GUID appended
						// and is added again; for example under an unhandled mode every lamp after
						// the first gets a GUID suffix.
						list.Add(sortKey,lmp);
					}
					catch(Exception ex)
					{
						LogUtil.Log("Error Sorting Blfs: " + ex.Message);
						sortKey += System.Guid.NewGuid().ToString();
						list.Add(sortKey,lmp);
					}

				}
				// The new list replaces the old one before layout, so the panel is rebuilt in the
				// new order.
				m_buttons = list;
				if (m_buttons.Count > 100)
					LogUtil.Log("BlfPanel.LayoutButtons");
				LayoutButtons();
				if (m_buttons.Count > 100)
					LogUtil.Log("BlfPanel.SortLamps Complete");
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.SortLamps: " + ex.Message);
			}
		}

		public void UpdateNote(ContactItem item)
		{
			try
			{
				// Finds the lamp by the contact's number and redoes its note colour and tooltip
				// the same way SetNote does.
				if (m_buttonList.ContainsKey(item.Number))
				{
					Label lamp = ((LabelEx)m_buttonList[item.Number]).lbl;
					if (lamp != null)
					{
						if ((item.Notes == null) || (item.Notes.Length == 0))
						{
							this.toolTip1.SetRichToolTip(lamp, null);
							lamp.BackColor = System.Drawing.Color.WhiteSmoke;
						}
						else
						{
							Draterio.Windows.Forms.v1.Common.KRichToolTipItem tip = new Draterio.Windows.Forms.v1.Common.KRichToolTipItem(item.Notes);
							this.toolTip1.SetRichToolTip(lamp, tip);
							lamp.BackColor = System.Drawing.Color.Khaki;
						}
						string name = string.Empty;
						if (this.m_mode == BlfLabelModes.Both)
						{
							name = item.Number;
							// Here the contact name wins, then the device's BlfLabel, then the
							// number alone.
							string label = item.Name.ToString();
							if (String.IsNullOrEmpty(label))
							{
								DeviceDescriptor device = m_client.GetDevices().FindByNumber(item.Number);
								if (device != null) label = device.BlfLabel;
							}
							if (!String.IsNullOrEmpty(label))
							{
								name += " - ";
								name += label;
							}
						}
						else if (this.m_mode == BlfLabelModes.LabelOnly)
						{
							string label = item.Name.ToString();
							if (String.IsNullOrEmpty(label))
							{
								DeviceDescriptor device = m_client.GetDevices().FindByNumber(item.Number);
								if (device != null) label = device.BlfLabel;
							}
							if (!String.IsNullOrEmpty(label))
								name = label;
							else
								name = item.Number;
						}
						else
						{
							// In number-only mode the text does not depend on the contact, so only
							// the note display changes.
							return;
						}
						Graphics gr = lamp.CreateGraphics();
						name = "      " + name;
						SizeF sz = gr.MeasureString(name,lamp.Font);
						gr.Dispose();
						lamp.Text = name;
						// Only growth triggers a relayout; narrower text keeps the old width until
						// RefreshLamps recomputes maxWidth.
						if (sz.Width > maxWidth)
						{
							maxWidth = Convert.ToInt32(sz.Width);
							this.LayoutButtons();
						}
					}
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("ucBlfs.UpdateNote: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the designer container also disposes the tooltip component created with
			// it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucBlfs));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlSearch = new Draterio.Windows.Forms.v1.EntryLib.ELPanel();
            this.txtSearch = new Draterio.Windows.Forms.v1.EntryLib.ELEntryBox();
            this.toolTip1 = new Draterio.Windows.Forms.v1.Common.KRichToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pnlSearch)).BeginInit();
            this.pnlSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolTip1)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flowLayoutPanel1_MouseDown);
            // 
            // pnlSearch
            // 
            this.pnlSearch.BackgroundStyle.GradientAngle = 45F;
            this.pnlSearch.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Gradient;
            this.pnlSearch.Controls.Add(this.txtSearch);
            resources.ApplyResources(this.pnlSearch, "pnlSearch");
            this.pnlSearch.Name = "pnlSearch";
            // 
            // txtSearch
            // 
            this.txtSearch.CaptionStyle.FlashStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.txtSearch.CaptionStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.txtSearch.CaptionStyle.TextStyle.Text = resources.GetString("resource.Text");
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.ValidationStyle.PasswordChar = '\0';
            this.txtSearch.Value = "";
            // 
            // ucBlfs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.flowLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "ucBlfs";
            ((System.ComponentModel.ISupportInitialize)(this.pnlSearch)).EndInit();
            this.pnlSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolTip1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
