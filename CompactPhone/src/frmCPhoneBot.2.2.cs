/*
 * Runs a compact phone window that hosts up to several video partner panels and an owner-drawn
 * list box showing active calls, the call log or the directory, depending on topState. The panels
 * in m_children act as slots: a panel whose Tag holds a VideoPartnerInfo is in use, and a null Tag
 * marks it free. AddParty claims a slot, EndVideo and EndIndirectVideo release it, and
 * SessionCount counts the claimed ones. The list box is variable height: lbTop_MeasureItem fills
 * each CallListBoxItem with its text lines, sizes, picture and arrow button for the current
 * topState, and lbTop_DrawItem and lbTop_MouseClick rely on those cached values. Most members call
 * m_client, so the Client property has to be assigned before the form is used.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using System.Net.NetworkInformation;
using System.Media;
using CtiClientCommon;
using Constants;
using ElriNia;
using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using TorvoTix.Directory;
using Draterio.Windows.Forms.v1.EntryLib;
using Draterio.Windows.Forms.v1.Common;

namespace CompactPhone
{
	public partial class frmCPhoneBot : System.Windows.Forms.Form, IVideoWindow
	{
		#region public externally settable properties
		/// <summary>
		/// The setter registers this form as the client's main form and then binds the buttons, so
		/// the client must be assigned before BindButtons runs; assigning null throws a
		/// NullReferenceException at the MainForm assignment.
		/// </summary>
		public CtiClientCommon.ICtiClient Client
		{
			get{ return m_client; }
			set{ 
				m_client=value;
				m_client.MainForm=this;
				BindButtons();
			}
		}
		public ElriNia.GuiMode PreviousGuiMode
		{
			get{ return PreviousMode; }
			set{ PreviousMode=value; }
		}
		/// <summary>
		/// Counts panels whose Tag is non-null, whatever the Tag's type. For example, with three
		/// panels of which two carry a partner, the result is 2.
		/// </summary>
		public int SessionCount
		{
			get
			{
				int n=0;
				for(int i=0;i<m_children.Count;i++)
				{
					if(m_children[i].Tag!=null)
						n++;
				}
				return n;
			}
		}
		#endregion

		#region IVideoWindow implementation
		public void ShowVideo()
		{
			this.Show();
		}
		/// <summary>
		/// m_exit is set before CloseVideo is called, so the flag is already true while CloseVideo
		/// runs.
		/// </summary>
		public void ShutdownVideo()
		{
			m_exit=true;
			CloseVideo();
		}
		/// <summary>
		/// The clipboard timer is stopped before the viewer is disabled and its reference dropped.
		/// Any exception during teardown is logged through m_client rather than rethrown.
		/// </summary>
		public void Shutdown()
		{
		    try
		    {
            if (m_cbViewer != null)
            {
                tmrClipboard.Stop();
                m_cbViewer.Enabled = false;
                m_cbViewer = null;
            }
            UnregisterHighlightedDialHotKey();
            Console.WriteLine("frmCPhoneBot.Shutdown: UnregisterHighlightedDialHotKey");
		    }
		    catch(Exception x)
		    {
                m_client.Log("frmCPhoneBot.Shutdown Error: "+x.Message);
		    }
		}
		public void SwitchView()
		{
		}
		/// <summary>
		/// Does nothing unless the client reports video. When not yet in the TV view, it switches
		/// the bottom area to the menu and the top to TV and rebuilds the screen; when already in
		/// TV, it only makes the client's video window visible.
		/// </summary>
		public void SetVideoMode()
		{
			if (m_client.HasVideo)
			{
				if (topState!=TopStates.TV)
				{
					botState=BottomStates.menu;
					topState=TopStates.TV;
					buildBotScreen();
				}
				else 
				{
					m_client.VidWindow.Visible=true;
				}
			}
		}
		#endregion

		#region implmentation of multiple video window support
		/// <summary>
		/// Linear search of the panels by Handle. When nothing matches, a freshly constructed
		/// VideoPartnerInfo is returned instead of null, so callers get an object either way.
		/// </summary>
		public ElriNia.VideoPartnerInfo FindPartner(string handle)
		{
			ElriNia.VideoPartnerInfo info = new ElriNia.VideoPartnerInfo();
			for(int i=0;i<m_children.Count;i++)
			{
				if(m_children[i].Tag!=null&&m_children[i].Tag is ElriNia.VideoPartnerInfo)
				{	if(handle.Equals(((ElriNia.VideoPartnerInfo)m_children[i].Tag).Handle))
					{
						info=(ElriNia.VideoPartnerInfo)m_children[i].Tag;
						break;
					}
				}
			}
			return info;
		}
		/// <summary>
		/// Unlike FindPartner and AddParty, this matches on Extension rather than Handle, so two
		/// sessions with different handles but the same extension count as the same party.
		/// </summary>
		public bool HasParty(ElriNia.VideoPartnerInfo partner)
		{
			bool ret=false;
			for(int i=0;i<m_children.Count;i++)
			{
				if(m_children[i].Tag!=null&&m_children[i].Tag is ElriNia.VideoPartnerInfo)
				{	if(partner.Extension.Equals(((ElriNia.VideoPartnerInfo)m_children[i].Tag).Extension))
					{
						ret=true;
						break;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Picks the panel already bound to this partner's Handle, otherwise the first free panel
		/// (null Tag). If every panel is taken, the returned descriptor keeps its default values
		/// and no panel is bound, but the buttons are refreshed and the view still switches to TV.
		/// </summary>
		public ElriNia.VideoDescriptor AddParty(ElriNia.VideoPartnerInfo partner)
		{
			ElriNia.VideoDescriptor vid=new ElriNia.VideoDescriptor();
			ELRichPanel panel=null;
			//find existing
			for(int i=0;i<m_children.Count;i++)
			{
				if(m_children[i].Tag!=null&&m_children[i].Tag is ElriNia.VideoPartnerInfo)
				{	if(partner.Handle.Equals(((ElriNia.VideoPartnerInfo)m_children[i].Tag).Handle))
					{
						panel=m_children[i];
						break;
					}
				}
			}
			if(panel==null)
			{
				for(int i=0;i<m_children.Count;i++)
				{
					if(m_children[i].Tag==null)
					{
						panel=m_children[i];
						break;
					}
				}
			}
			if(panel!=null)
			{
				// Header text priority: a nickname, unless it is empty or equals "unknown"
				// ignoring case; otherwise the extension, prefixed with the contact name when a
				// directory entry matches (for example "Ann - 204"); otherwise the IP address.
				panel.Tag=partner;
				string text=partner.IPAddress;
				if(partner.NickName!=null&&partner.NickName.Length>0
					&&string.Compare(partner.NickName,"unknown",true)!=0)
				{
					text=partner.NickName;
				}
				else if(partner.Extension!=null&&partner.Extension.Length>0)
				{
					text=partner.Extension;
					ContactItem item=m_client.FindContactByPhone(text);
					if(item!=null&&((object)item.Name).ToString().Length>0)
					{
						text=string.Format("{0} - {1}",((object)item.Name).ToString(),text);
					}
				}
				panel.HeaderStyle.TextStyle.Text=text;
				panel.Visible=true;
				// Only a borderless form is widened, and only when the new panel would stick out
				// past its right edge. The width grows to rpVideo3.Right+24 while the centre is
				// kept. For example, Left 100 and Width 400 give centre 300, and a new width of
				// 600 puts Left at 0.
				if(this.FormBorderStyle==FormBorderStyle.None&&panel.Right>this.Width)
				{
					int center=this.Left+this.Width/2;
					this.Width=rpVideo3.Right+24;
					pnlBack.Width=this.Width;
					this.Left=center-this.Width/2;
					pnlBack.BackgroundImage=m_bmpVid4;
					// The exit button sits 60 pixels in from the background's right edge for
					// m_typeB, and 24 pixels in from the client area's right edge otherwise.
					if(m_typeB)
					{
						btnExit.Left=pnlBack.Width-60;
					}
					else
					{
						btnExit.Left=ClientSize.Width-24;
					}
					pnlOpened.Left=(pnlBack.Width-pnlOpened.Width)/2;
					// The form is clamped to the left screen edge first and then to the right edge
					// of the primary monitor's maximized area. If the form is wider than that
					// area, the second clamp wins and Left can end up negative.
					if(this.Left<0)
						this.Left=0;
					if(this.Right>SystemInformation.PrimaryMonitorMaximizedWindowSize.Width)
						this.Left=SystemInformation.PrimaryMonitorMaximizedWindowSize.Width-this.Width;
				}
				// The caller receives the partner handle plus the window handle and size of the
				// panel's first child control, so each panel is expected to contain at least one
				// child control.
				vid.Handle=partner.Handle;
				vid.Hwnd=panel.Controls[0].Handle;
				vid.Width=panel.Controls[0].Width;
				vid.Height=panel.Controls[0].Height;
			}
			EnableVideoButtons();
			// The previous top and bottom states are saved only when switching into TV. Repeated
			// AddParty calls while TV is already showing therefore keep the state from before
			// video started.
			if(topState!=TopStates.TV)
			{
				prevTopState = topState;
				prevBottomState = botState;
				botState=BottomStates.menu;
				topState=TopStates.TV;
				buildBotScreen();
			}
			this.Refresh();
			return vid;
		}
		/// <summary>
		/// Frees the first panel whose partner has this extension and, unlike EndVideo, also tells
		/// the client through VideoEnd. It does not shrink the window. When no extension matches,
		/// an empty VideoPartnerInfo is returned.
		/// </summary>
		public ElriNia.VideoPartnerInfo EndIndirectVideo(string ext)
		{
			ElriNia.VideoPartnerInfo info = new ElriNia.VideoPartnerInfo();
			foreach(ELRichPanel panel in m_children)
			{
				if(panel.Tag!=null&&panel.Tag is ElriNia.VideoPartnerInfo)
				{
					ElriNia.VideoPartnerInfo partner = (ElriNia.VideoPartnerInfo) panel.Tag;
					if(ext.Equals(partner.Extension))
					{
						panel.Tag=null;
						panel.Visible=false;
						m_client.VideoEnd(partner);
						info=partner;
						break;
					}
				}
			}
			EnableVideoButtons();
			return info;
		}
		/// <summary>
		/// Frees the panel bound to this handle without notifying the client, then shrinks a
		/// borderless form back to the single-panel width once rpVideo2 and rpVideo3 are both
		/// hidden.
		/// </summary>
		public ElriNia.VideoPartnerInfo EndVideo(string handle)
		{
			ElriNia.VideoPartnerInfo info = new ElriNia.VideoPartnerInfo();
			foreach(ELRichPanel panel in m_children)
			{
				if(panel.Tag!=null&&panel.Tag is ElriNia.VideoPartnerInfo)
				{
					ElriNia.VideoPartnerInfo partner = (ElriNia.VideoPartnerInfo) panel.Tag;
					if(handle.Equals(partner.Handle))
					{
						panel.Tag=null;
						panel.Visible=false;
						info=partner;
						break;
					}
				}
			}
			// The width check keeps the form from being resized again when it is already at
			// rpVideo1.Right+24 or narrower. The resize keeps the centre the same way AddParty
			// does, but without clamping to the screen.
			if(this.FormBorderStyle==FormBorderStyle.None&&
				!rpVideo2.Visible
				&&!rpVideo3.Visible
				&&this.Width>rpVideo1.Right+24)
			{
				int center=this.Left+this.Width/2;
				this.Width=rpVideo1.Right+24;
				pnlBack.Width=this.Width;
				this.Left=center-this.Width/2;
				pnlBack.BackgroundImage=m_bmpVid2;
				if(m_typeB)
				{
					btnExit.Left=pnlBack.Width-60;
				}
				else
				{
					btnExit.Left=ClientSize.Width-24;
				}
				pnlOpened.Left=(pnlBack.Width-pnlOpened.Width)/2;
			}
			EnableVideoButtons();
			this.Refresh();
			return info;
		}
		#endregion

		/// <summary>
		/// When called from a non-UI thread, it re-enters itself on the UI thread through the
		/// synchronous Invoke and returns, so VideoInvite always runs on the form's thread.
		/// </summary>
		public void IndirectInvite(ElriNia.VideoPartnerInfo partner)
		{
			if(this.InvokeRequired)
			{
				object[] args=new object[1];
				args[0]=partner;
				this.Invoke(new VideoInviteCallback(IndirectInvite),args);
				return;
			}
			VideoInvite(partner.Extension);
		}
		#region Event Handler
        #region Bottom Panels Events
        #region Video Panel Events
        #region Child Panel Events
        #region Event handler for MouseDown
        /// <summary>
        /// Clicking brings the self-view panel to the front. A drag start is recorded only on a
        /// form with a border, only for a left-button press inside the header strip; any other
        /// press resets MyMousePosition to Point.Empty. The video context menu's Tag is cleared on
        /// every press.
        /// </summary>
        private void rpSelf_MouseDown(object sender, MouseEventArgs e)
        {
            rpSelf.BringToFront();
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                if (e.Y < rpSelf.HeaderStyle.Height && e.Button == MouseButtons.Left)
                    MyMousePosition = new Point(e.X, e.Y);
                else
                    MyMousePosition = Point.Empty;
            }
            cmVideo.Tag = null;
            Console.WriteLine("cmVideo.Tag = null");
        }
        #endregion

        #region Event handler for MouseUp
        /// <summary>
        /// On release, the panel's first child is made visible again if it was hidden while the
        /// panel itself is shown.
        /// </summary>
        private void rpSelf_MouseUp(object sender, MouseEventArgs e)
        {
            if (rpSelf.Visible && rpSelf.Controls[0].Visible == false)
            {
                rpSelf.Controls[0].Visible = rpSelf.Visible;
            }
        }
        #endregion
        #endregion

        #region Event handler for top listbox
        /// <summary>
        /// Hit-tests the arrow button of the selected directory row. ButtonBounds is stored
        /// relative to the item, so Y is offset by the item's top, while X is compared directly
        /// because items start at the list's left edge.
        /// </summary>
        private void lbTop_MouseClick(object sender, MouseEventArgs e)
        {
            if (topState == TopStates.Dir
                && lbTop.SelectedIndex >= 0
                && lbTop.SelectedIndex <= m_contacts.Count)
            {
                RectangleF rcItem = lbTop.GetItemRectangle(lbTop.SelectedIndex);
                CallListBoxItem lbi = (CallListBoxItem)lbTop.SelectedItem;
                if (lbi.Button != null
                    && e.Y > rcItem.Top + lbi.ButtonBounds.Top
                    && e.Y < rcItem.Top + lbi.ButtonBounds.Bottom
                    && e.X >= lbi.ButtonBounds.Left
                    && e.X <= lbi.ButtonBounds.Right)
                {
                    ContactItem con = m_contacts[m_contacts.Keys[lbTop.SelectedIndex]];
                    if (con.AlternateNumbers.Count > 0)
                    {
                        // AlternateIndex cycles -1, 0, …, n-1 and back to -1, where -1 means the
                        // primary number. With two alternates the sequence is -1→0→1→-1, because 2
                        // >= 2 resets the index. The contact's CurrentAlternate is kept in step so
                        // that double-click dialing and RenderContact use the number now shown.
                        lbi.AlternateIndex++;
                        if (lbi.AlternateIndex >= con.AlternateNumbers.Count)
                            lbi.AlternateIndex = -1;
                        if (lbi.AlternateIndex < 0)
                        {
                            lbi.Line2 = con.Number;
                            con.CurrentAlternate = string.Empty;
                        }
                        else
                        {
                            lbi.Line2 = con.AlternateNumbers[lbi.AlternateIndex].Number;
                            con.CurrentAlternate = lbi.Line2;
                        }
                        // Only the clicked row is invalidated, and no re-measure happens. This
                        // works because Line2 is set here directly.
                        lbTop.Invalidate(lbTop.GetItemRectangle(lbTop.SelectedIndex));
                    }
                }
            }
        }
        #endregion

        #region Event handler for double click on top listbox
        /// <summary>
        /// Double-click acts according to the top view. In CallList it hands the entry to the
        /// client. In CallLog and Dir it dials, but only while btnDial is enabled. Every exception
        /// is swallowed, so a failed click does nothing.
        /// </summary>
        private void lbTop_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (topState == TopStates.CallList)
                {
                    if ((lbTop.SelectedIndex >= 0)
                        && (lbTop.SelectedIndex < m_client.CallEntries.Count))
                    {
                        CallTableEntry entry = m_client.CallEntries[lbTop.SelectedIndex];
                        if (entry != null)
                        {
                            m_client.ProcessEntryClick(entry);
                        }
                    }
                }
                else if (topState == TopStates.CallLog)
                {
                    if ((lbTop.SelectedIndex >= 0)
                        && (lbTop.SelectedIndex < m_curList.Count))
                    {
                        ElriNia.LogEntry entry = m_curList[lbTop.SelectedIndex];
                        if (!string.IsNullOrEmpty(entry.Number)
                            && btnDial.Enabled)
                        {
                            m_client.InitiateDial(entry.Number);
                        }
                    }
                }
                else if (topState == TopStates.Dir
                    && lbTop.SelectedIndex >= 0
                    && lbTop.SelectedIndex < m_contacts.Count)
                {
                    RectangleF rcItem = lbTop.GetItemRectangle(lbTop.SelectedIndex);
                    CallListBoxItem lbi = (CallListBoxItem)lbTop.SelectedItem;
                    // Prefers the Line2 text cached on the row, which reflects the alternate
                    // chosen by clicking. If that is empty, it falls back to the contact's current
                    // alternate or its primary number.
                    string number = lbi.Line2;
                    if (string.IsNullOrEmpty(number))
                    {
                        ContactItem con = m_contacts[m_contacts.Keys[lbTop.SelectedIndex]];
                        number = con.Number;
                        if (!string.IsNullOrEmpty(con.CurrentAlternate))
                            number = con.CurrentAlternate;
                    }
                    if (!string.IsNullOrEmpty(number)
                        && btnDial.Enabled)
                    {
                        m_client.InitiateDial(number);
                    }
                }
            }
            catch
            {
                //ignore
            }
        }
        #endregion

        #region Event handler for DrawItem
        /// <summary>
        /// Paints one row from the values cached by lbTop_MeasureItem. The background is a solid
        /// fill when selected and a horizontal gradient otherwise, and a gray separator line is
        /// drawn at the row's top. Text starts 32 pixels in, to leave room for the picture, and
        /// Line2 is placed directly below Line1 using Size1.Height.
        /// </summary>
        private void lbTop_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e.Graphics.FillRectangle(Brushes.CornflowerBlue, e.Bounds);
            }
            else
            {
                LinearGradientBrush highlightBrush
                    = new LinearGradientBrush(e.Bounds,
                        Color.FromArgb(51, 51, 85),
                        Color.FromArgb(22, 22, 49), LinearGradientMode.Horizontal);
                e.Graphics.FillRectangle(highlightBrush, e.Bounds);
                highlightBrush.Dispose();
            }
            e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y,
                e.Bounds.X + e.Bounds.Width, e.Bounds.Y);
            CallListBoxItem lbi = (CallListBoxItem)lbTop.Items[e.Index];
            Brush textBrush = new SolidBrush(lbTop.ForeColor);
            if (lbi.Picture != null)
            {
                e.Graphics.DrawImage(lbi.Picture, e.Bounds.Left + 2, e.Bounds.Y + 4);
            }
            int top = 2;
            if (!string.IsNullOrEmpty(lbi.Line1))
            {
                e.Graphics.DrawString(lbi.Line1, lbTop.Font, textBrush,
                    new RectangleF(e.Bounds.Left + 32,
                    e.Bounds.Top + top,
                    lbi.Size1.Width,
                    lbi.Size1.Height));
                // The Line2 offset starts at 2 and grows by Line1's measured height. With
                // Size1.Height 20, Line2 is drawn 22 pixels below the row's top.
                top += Convert.ToInt32(lbi.Size1.Height);
            }
            if (!string.IsNullOrEmpty(lbi.Line2))
            {
                e.Graphics.DrawString(lbi.Line2, lbTop.Font, textBrush,
                    new RectangleF(e.Bounds.Left + 32,
                    e.Bounds.Top + top,
                    lbi.Size2.Width,
                    lbi.Size2.Height));
            }
            if (lbi.Button != null)
            {
                e.Graphics.DrawImage(lbi.Button,
                    e.Bounds.Left + lbi.ButtonBounds.X,
                    e.Bounds.Top + lbi.ButtonBounds.Y);
            }
            textBrush.Dispose();
        }
        #endregion

        #region Event handler for RenderCall
        /// <summary>
        /// Renders a call row directly. In SIP-only mode without CTI, it shows the pre-dial text or
        /// m_line2. Otherwise it holds the lock on the client's CallEntries while reading them, so
        /// the list cannot change mid-draw. Lamp image 2 marks ringing, 1 held and 0 any other
        /// state.
        /// </summary>
        internal void RenderCall(DrawItemEventArgs e)
        {
            try
            {
                Brush brush = new SolidBrush(lbTop.ForeColor);
                if (m_client.CygnusSettings.SipOnly && !m_client.CygnusSettings.CtiMode)
                {
                    if (!string.IsNullOrEmpty(m_preDial))
                    {
                        e.Graphics.DrawString(m_preDial, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                    }
                    else
                    {
                        e.Graphics.DrawString(m_line2, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                    }
                }
                else
                {
                    CallEntryList entries = m_client.CallEntries;
                    lock (entries)
                    {
                        if (e.Index < entries.Count)
                        {
                            CallTableEntry te = entries[e.Index];
                            string label = te.DisplayName;
                            if (te.IsCall)
                            {
                                Image pic = null;
                                CallDescriptor call = te.FirstCall;
                                if (call.Inbound)
                                {
                                    label = call.CallerID;
                                }
                                else
                                {
                                    label = call.CalledID;
                                }
                                if (string.IsNullOrEmpty(label))
                                {
                                    label = unknown;
                                }
                                if (call.State == CallStates.idd_ringing)
                                {
                                    pic = ilLamps.Images[2];
                                    // A ringing call's label is wrapped in the localized CallFrom
                                    // format, for example around the caller ID or the unknown
                                    // text.
                                    label = Strings.Format(Strings.GetString("CallFrom"), label);
                                }
                                else if (call.State == CallStates.idd_heldLocal
                                    || call.State == CallStates.idd_heldRemote)
                                {
                                    pic = ilLamps.Images[1];
                                }
                                else
                                {
                                    pic = ilLamps.Images[0];
                                }
                                e.Graphics.DrawImage(pic,
                                    new Point(e.Bounds.X + 10, e.Bounds.Y + 16));
                                pic.Dispose();
                            }
                            e.Graphics.DrawString(label, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                        }
                        else if (e.Index == 0 && !string.IsNullOrEmpty(m_preDial))
                        {
                            RectangleF layout=new RectangleF(e.Bounds.X + 36, e.Bounds.Y + 2,
                                e.Bounds.Width - 36, e.Bounds.Height - 2);
                            e.Graphics.DrawString(m_preDial, lbTop.Font, brush, layout);
                        }
                    }
                }
                brush.Dispose();
            }
            catch (Exception x)
            {
                LogUtil.Log("frmCPhoneBot.RenderCall Error: "+x.Message);
            }
        }
        #endregion

        #region Event handler for RenderContact
        /// <summary>
        /// Draws the contact's name on the first line and, on the second line, the selected
        /// alternate when one is set or the primary number otherwise. The left-arrow image appears
        /// in the bottom-right corner only for contacts that have alternates.
        /// </summary>
        internal void RenderContact(DrawItemEventArgs e)
        {
            try
            {
                if (e.Index >= 0 && e.Index < m_contacts.Count)
                {
                    Brush brush = new SolidBrush(lbTop.ForeColor);
                    ContactItem ci = m_contacts[m_contacts.Keys[e.Index]];
                    string text = ((object)ci.Name).ToString();
                    e.Graphics.DrawString(text, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                    text = ci.Number;
                    if (!string.IsNullOrEmpty(ci.CurrentAlternate))
                        text = ci.CurrentAlternate;
                    e.Graphics.DrawString(text, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 24);
                    if (ci.AlternateNumbers.Count > 0)
                    {
                        e.Graphics.DrawImage(m_leftArrow, e.Bounds.Right - 22, e.Bounds.Bottom - 22);
                    }
                    brush.Dispose();
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("frmCPhoneBot.RenderContact Error: " + x.Message);
            }
        }
        #endregion

        #region Event handler for RenderLogEntry
        /// <summary>
        /// Picks the direction image 1 for outbound entries and 0 for inbound, then draws the
        /// number on the first line and the date on the second.
        /// </summary>
        internal void RenderLogEntry(DrawItemEventArgs e)
        {
            try
            {
                if (e.Index >= 0 && e.Index < m_curList.Count)
                {
                    Brush brush = new SolidBrush(lbTop.ForeColor);
                    ElriNia.LogEntry entry = m_curList[e.Index];
                    Image pic = null;
                    if (entry.Outbound)
                    {
                        pic = ilDirection.Images[1];
                    }
                    else
                    {
                        pic = ilDirection.Images[0];
                    }
                    e.Graphics.DrawImage(pic, new Point(e.Bounds.X + 2, e.Bounds.Y + 12));
                    string s = Strings.GetString("Unknown");
                    if (entry.Number != null && entry.Number.Length > 0)
                    {
                        s = entry.Number;
                        if (entry.Name != null && entry.Name.Length > 0)
                        {
                            s = s + " " + entry.Name;
                        }
                    }
                    e.Graphics.DrawString(
                        entry.Number,
                        lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                    e.Graphics.DrawString(
                        entry.Date.ToString(),
                        lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 24);
                    pic.Dispose();
                    brush.Dispose();
                }
            }
            catch (Exception x)
            {
                LogUtil.Log("frmCPhoneBot.RenderLogEntry Error: " + x.Message);
            }
        }
        #endregion

        #region Event handler for MeasureItemEvent
        /// <summary>
        /// Every row starts 48 pixels high and the list width minus 24 wide, then grows to fit its
        /// text. This is where each CallListBoxItem gets the lines, sizes, picture and button that
        /// lbTop_DrawItem and lbTop_MouseClick read later.
        /// </summary>
        private void lbTop_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 48;
            e.ItemWidth = lbTop.Width - 24;
            if (e.Index >= 0 && e.Index < lbTop.Items.Count)
            {
                #region Event handler for TopState.CallList
                CallListBoxItem lbi = (CallListBoxItem)lbTop.Items[e.Index];
                string number = string.Empty;

                if (topState == TopStates.CallList)
                {
                    if (e.Index < m_client.CallEntries.Count)
                    {
                        CallTableEntry entry = m_client.CallEntries[e.Index];
                        ContactItem con = null;
                        lbi.Line1 = entry.DisplayName;
                        Image pic = null;
                        string line3 = string.Empty, redirectName = string.Empty;
                        if (entry.IsCall)
                        {
                            // Walks every call in the entry and skips conference calls. For each
                            // remaining call, the number and name come from the caller side for
                            // inbound calls and from the called side for outbound calls, and a
                            // matching directory contact replaces the name.
                            for (int n = 0; n < entry.CallCount; n++)
                            {
                                CallDescriptor call = entry.getCallAt(n);
                                number = string.Empty;
                                redirectName = string.Empty;
                                if (!call.IsConferenceCall)
                                {
                                    if (call.Inbound)
                                    {
                                        number = call.CallerID;
                                        redirectName = call.CallerName;
                                    }
                                    else
                                    {
                                        number = call.CalledID;
                                        redirectName = call.CalledName;
                                    }
                                    if (!string.IsNullOrEmpty(number))
                                    {
                                        con = m_client.FindContactByPhone(number);
                                        if (con != null)
                                        {
                                            redirectName = ((object)con.Name).ToString();
                                        }
                                    }
                                    // Ringing always sets lamp image 2, even over a lamp chosen
                                    // for an earlier call. A recalling call reads "Recalling", or
                                    // the RecallFrom format applied to the redirecting ID, and the
                                    // extension is appended after a space when it is known.
                                    if (call.State == CallStates.idd_ringing)
                                    {
                                        pic = ilLamps.Images[2];
                                        if (call.IsRecalling)
                                        {
                                            string ext = number;
                                            if (string.IsNullOrEmpty(call.RedirectingID))
                                            {
                                                number = Strings.GetString("Recalling");
                                            }
                                            else
                                            {
                                                number = Strings.Format(Strings.GetString("RecallFrom"), call.RedirectingID);
                                            }
                                            if (!string.IsNullOrEmpty(ext))
                                                number = string.Format("{0} {1}", number, ext);
                                        }
                                        else
                                        {
                                            if (string.IsNullOrEmpty(number))
                                            {
                                                number = unknown;
                                            }
                                            number = Strings.Format(Strings.GetString("CallFrom"), number);
                                        }
                                    }
                                    else
                                    {
                                        if (string.IsNullOrEmpty(number))
                                        {
                                            number = unknown;
                                            // A call with no number but a positive trunk shows the
                                            // localized TrunkFmt with a three-digit trunk; trunk 7
                                            // gives "007".
                                            if (call.Trunk > 0)
                                            {
                                                number = Strings.Format(Strings.GetString("TrunkFmt"), call.Trunk.ToString("000"));
                                            }
                                        }
                                        // Held and other lamps are only set while no lamp has been
                                        // chosen yet. The first non-ringing call decides the lamp
                                        // unless a later call is ringing.
                                        if (call.State == CallStates.idd_heldLocal
                                            || call.State == CallStates.idd_heldRemote)
                                        {
                                            if (pic == null)
                                            {
                                                pic = ilLamps.Images[1];
                                            }
                                        }
                                        else if (pic == null)
                                        {
                                            pic = ilLamps.Images[0];
                                        }
                                    }
                                    // The first call that produces a label fills Line1 when the
                                    // entry has no display name. Each later call is appended to
                                    // line3, with lines separated by a newline.
                                    if (string.IsNullOrEmpty(lbi.Line1))
                                    {
                                        if (entry.CallCount > 1)
                                        {
                                            bool isConf = false;
                                            for (int c = 0; c < entry.CallCount; c++)
                                            {
                                                if (entry.getCallAt(c).IsConferenceCall)
                                                {
                                                    isConf = true;
                                                    break;
                                                }
                                            }
                                            // With several calls, number and name are joined as
                                            // "number/name", for example "201/Ann". If any call in
                                            // the entry is a conference, Line1 becomes the
                                            // localized "Conference" and the joined text moves to
                                            // line3.
                                            if (!string.IsNullOrEmpty(redirectName))
                                            {
                                                number = number + "/" + redirectName;
                                            }
                                            if (isConf)
                                            {
                                                lbi.Line1 = Strings.GetString("Conference");
                                                line3 = number;
                                            }
                                            else
                                            {
                                                lbi.Line1 = number;
                                            }
                                        }
                                        else
                                        {
                                            lbi.Line1 = number;
                                            if (!string.IsNullOrEmpty(redirectName))
                                            {
                                                line3 = redirectName;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(redirectName))
                                        {
                                            number = number + "/" + redirectName;
                                        }
                                        if (string.IsNullOrEmpty(line3))
                                        {
                                            line3 = number;
                                        }
                                        else if (!string.IsNullOrEmpty(number))
                                        {
                                            line3 += "\n";
                                            line3 += number;
                                        }
                                        else
                                        {
                                            LogUtil.Log("No label for call {0}",call);
                                        }
                                    }
                                }
                            }
                        }
                        // The text is measured with a width limit of the item width minus 32 so
                        // that long labels wrap, and the measured sizes give the row height below.
                        lbi.Picture = pic;
                        lbi.Size1 = e.Graphics.MeasureString(lbi.Line1, lbTop.Font, e.ItemWidth - 32);
                        if (!string.IsNullOrEmpty(line3))
                        {
                            lbi.Line2 = line3;
                            lbi.Size2 = e.Graphics.MeasureString(lbi.Line2, lbTop.Font, e.ItemWidth - 32);
                        }
                    }
                    else
                    {
                        // show predial, if any
                        if (!string.IsNullOrEmpty(m_preDial))
                        {
                            lbi.Line1 = m_preDial;
                        }
                        else if (m_client.CygnusSettings.SipOnly && !m_client.CygnusSettings.CtiMode)
                        {
                            lbi.Line1 = m_line2;
                        }
                        if (!string.IsNullOrEmpty(lbi.Line1))
                        {
                            lbi.Size1 = e.Graphics.MeasureString(lbi.Line1, lbTop.Font, e.ItemWidth - 32);
                        }
                    }
                }
                #endregion
                else if (topState == TopStates.CallLog)
                {
                    #region Event handler for TopState.CallLog
                    if (e.Index < m_curList.Count)
                    {
                        ElriNia.LogEntry entry = m_curList[e.Index];
                        if (entry.Number != null && entry.Number.Length > 0)
                        {
                            lbi.Line1 = entry.Number;
                            if (entry.Name != null && entry.Name.Length > 0)
                            {
                                lbi.Line1 = lbi.Line1 + " " + entry.Name;
                            }
                            lbi.Size1 = e.Graphics.MeasureString(lbi.Line1, lbTop.Font, e.ItemWidth - 32);
                        }
                        lbi.Line2 = entry.Date.ToString();
                        lbi.Size2 = e.Graphics.MeasureString(lbi.Line2, lbTop.Font, e.ItemWidth - 32);
                        if (entry.Outbound)
                        {
                            lbi.Picture = ilDirection.Images[1];
                        }
                        else
                        {
                            lbi.Picture = ilDirection.Images[0];
                        }
                    }
                    #endregion
                }
                #region Event handler for TopState.Dir
                else if (topState == TopStates.Dir)
                {
                    if (e.Index < m_contacts.Count)
                    {
                        ContactItem con = m_contacts.Values[e.Index];
                        lbi.Line1 = ((object)con.Name).ToString();
                        lbi.Size1 = e.Graphics.MeasureString(lbi.Line1, lbTop.Font, e.ItemWidth - 32);
                        number = con.Number;
                        // The stored AlternateIndex is checked against the contact's current
                        // alternates and reset to -1, the primary number, if the list has become
                        // shorter.
                        if (lbi.AlternateIndex >= 0)
                        {
                            if (lbi.AlternateIndex < con.AlternateNumbers.Count)
                                number = con.AlternateNumbers[lbi.AlternateIndex].Number;
                            else
                                lbi.AlternateIndex = -1;
                        }
                        lbi.Line2 = number;
                        // Line2 is measured 20 pixels narrower than Line1 to leave room for the
                        // 20-pixel arrow button at the row's right.
                        lbi.Size2 = e.Graphics.MeasureString(number, lbTop.Font, e.ItemWidth - 52);
                        if (con.AlternateNumbers.Count > 0)
                        {
                            lbi.Button = m_leftArrow;
                            // The button sits at y 26, or 2 pixels below Line1 when Line1 is
                            // taller than 24. Its x is the item width minus 22, and it is a 20×20
                            // square, the same rectangle lbTop_MouseClick tests against.
                            int buttonTop = 26;
                            if (lbi.Size1.Height > 24)
                                buttonTop = Convert.ToInt32(lbi.Size1.Height) + 2;
                            lbi.ButtonBounds = new Rectangle(e.ItemWidth - 22, buttonTop, 20, 20);
                        }
                    }
                }
                #endregion
                // Line1 is given at least 20 pixels of height, and the row grows to both lines
                // plus 4. For example, Size1 40 and Size2 20 give 64, which replaces the default
                // 48.
                if (lbi.Size1.Height < 20)
                    lbi.Size1.Height = 20;
                if (e.ItemHeight < lbi.Size1.Height + lbi.Size2.Height + 4)
                    e.ItemHeight = Convert.ToInt32(lbi.Size1.Height + lbi.Size2.Height + 4);
                // Both widths are padded to the full text width, so the drawing rectangles in
                // lbTop_DrawItem span the whole row.
                if (lbi.Size1.Width < e.ItemWidth - 32)
                {
                    lbi.Size1.Width = e.ItemWidth - 32;
                }
                if (lbi.Size2.Width < e.ItemWidth - 32)
                {
                    lbi.Size2.Width = e.ItemWidth - 32;
                }
            }
        }
        #endregion
        #endregion
        #region Event handler for volumeControl1

        /// <summary>
        /// Volume runs from 0 to 9. Each step updates both the client's phone volume and the
        /// control, and a click at the limit changes nothing.
        /// </summary>
        private void volumeControl1_VolumeUpClick(object sender, EventArgs e)
        {
            int volume = volumeControl1.Volume;
            if (volume < 9)
            {
                volume++;
                m_client.PhoneVolume = volume;
                volumeControl1.Volume = volume;
            }
        }

        private void volumeControl1_VolumeDownClick(object sender, EventArgs e)
        {
            int volume = volumeControl1.Volume;
            if (volume > 0)
            {
                volume--;
                m_client.PhoneVolume = volume;
                volumeControl1.Volume = volume;
            }
        }
        #endregion

        /// <summary>
        /// The key's position in dialpad is passed to DigitPress as the digit index. Marking the
        /// event handled stops matched keys from reaching other controls, while unmatched keys pass
        /// through.
        /// </summary>
        private void frmCPhoneBot_KeyPress(object sender, KeyPressEventArgs e)
        {
            int index = dialpad.IndexOf(e.KeyChar);
            if (index >= 0)
            {
                DigitPress(index);
                e.Handled = true;
            }
        }
        #endregion
        #endregion
    }
}
