/*
 * Owner-draws and measures the rows of the top list box, handles the volume buttons and typed dial
 * keys, and manages the video panels held in m_children. lbTop_MeasureItem chooses each row's
 * text, lamp or direction picture and sizes for the current topState (active calls, call log or
 * directory). The Render methods draw rows straight from the client's call entries, m_contacts or
 * m_curList. A video panel is free while its Tag is null and belongs to a partner while its Tag
 * holds that partner's ElriNia.VideoPartnerInfo. Invite, add and end methods claim or release
 * panels, widen or narrow the borderless form around its centre, and refresh the video buttons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using VolumeControl = TorvoTix.Controls.VolumeControl;

using ELRichPanel = Draterio.Windows.Forms.EntryLib.v1.ELRichPanel;

using LogUtil = TorvoTix.UdpEvent.LogUtil;

using Strings = Constants.Strings;

namespace CompactPhone
{
    public partial class frmCPhoneBot : Form, CtiClientCommon.IVideoWindow
    {
        #region Rendering
        /// <summary>
        /// Draws one row of the call list. In SIP-only mode without CTI it draws just the pre-dial
        /// text, or m_line2 when there is none. Otherwise it reads the call entry at the row index.
        /// Text starts 36 pixels from the left edge, and a lamp image sits at x+10, y+16. Any
        /// exception is logged and not rethrown, so one bad row does not break the paint of the
        /// whole list.
        /// </summary>
        internal void RenderCall( DrawItemEventArgs e )
        {
            try
            {
                Brush brush = new SolidBrush( lbTop.ForeColor );
                // This test matches the one in lbTop_MeasureItem, so a row is measured and drawn
                // with the same text source.
                if (m_client.CygnusSettings.SipOnly && !m_client.CygnusSettings.CtiMode)
                {
                    if (!String.IsNullOrEmpty(m_preDial))
                    {
                        e.Graphics.DrawString( m_preDial, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2 );
                    }
                    else
                    {
                        e.Graphics.DrawString(m_line2, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                    }
                }
                else
                {
                    CtiClientCommon.CallEntryList entries = this.m_client.CallEntries;

                    // The count check and the indexed read stay under one lock on the entry list,
                    // so another thread that locks the same list cannot shrink it between them.
                    lock (entries)
                    {
                        // Indexes past the last call entry draw nothing, except row 0, which shows
                        // the pre-dial text. That text is drawn into a rectangle so it wraps
                        // inside the row.
                        if ( e.Index < entries.Count )
                        {
                            CtiClientCommon.CallTableEntry r_ent = entries[e.Index];
                            string q_text = r_ent.DisplayName;
                            // For a real call the display name is replaced by the first call's
                            // caller ID when inbound, or its called ID when outbound. An empty ID
                            // falls back to the unknown text.
                            if ( r_ent.IsCall )
                            {
                                Image q_img = null;
                                ElriNia.CallDescriptor callDesc = r_ent.FirstCall;
                                if (callDesc.Inbound)
                                {
                                    q_text = callDesc.CallerID;
                                }
                                else
                                {
                                    q_text = callDesc.CalledID;
                                }

                                if (String.IsNullOrEmpty(q_text))
                                {
                                    q_text = unknown;
                                }

                                // Lamps are ilLamps image 2 for offering, 1 for on hold and 0 for
                                // any other state. Only an offering call has its text wrapped in
                                // the localized "CallFrom" format.
                                if (callDesc.State == ElriNia.CallStates.Offering)
                                {
                                    q_img = ilLamps.Images[2];
                                    q_text = Strings.Format(Strings.GetString("CallFrom"), q_text);
                                }
                                else if (callDesc.State == ElriNia.CallStates.OnHold)
                                {
                                    q_img = ilLamps.Images[1];
                                }
                                else
                                {
                                    q_img = ilLamps.Images[0];
                                }

                                e.Graphics.DrawImage(q_img, new Point(e.Bounds.X + 10, e.Bounds.Y + 16));
                                q_img.Dispose();
                            }
                            e.Graphics.DrawString(q_text, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2);
                        }
                        else if (e.Index == 0 && !String.IsNullOrEmpty(m_preDial))
                        {
                            RectangleF rect = new RectangleF(e.Bounds.X + 36, e.Bounds.Y + 2, e.Bounds.Width - 36, e.Bounds.Height - 2);
                            e.Graphics.DrawString(m_preDial, lbTop.Font, brush, rect);
                        }
                    }
                }
                brush.Dispose( );
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmCPhoneBot.RenderCall Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Draws one directory row: the contact name on the first line (y+2) and a number on the
        /// second (y+24). The current alternate number is preferred when one is set. A left arrow
        /// is drawn 22 pixels in from the bottom-right corner when the contact has alternate
        /// numbers. Out-of-range indexes draw nothing, and errors are logged.
        /// </summary>
        internal void RenderContact( DrawItemEventArgs e )
        {
            try
            {
                if ( e.Index >= 0 && e.Index < m_contacts.Count )
                {
                    Brush brush = new SolidBrush( lbTop.ForeColor );
                    // The row index picks a key by position, and that key then fetches the
                    // contact, so row order follows the order of m_contacts.Keys.
                    TorvoTix.Directory.ContactItem entry = m_contacts[m_contacts.Keys[e.Index]];
                    string value = entry.Name.ToString();
                    e.Graphics.DrawString( value, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2 );
                    value = entry.Number;
                    if (!String.IsNullOrEmpty(entry.CurrentAlternate))
                    {
                        value = entry.CurrentAlternate;
                    }
                    e.Graphics.DrawString(value, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 24);
                    if (entry.AlternateNumbers.Count > 0)
                    {
                        e.Graphics.DrawImage(m_leftArrow, e.Bounds.Right - 22, e.Bounds.Bottom - 22);
                    }
                    brush.Dispose( );
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmCPhoneBot.RenderContact Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Draws one call-log row. ilDirection image 1 at x+2, y+12 marks outbound calls and image
        /// 0 marks inbound ones. The first line is the number followed by the name, and the second
        /// line is the entry's date.
        /// </summary>
        internal void RenderLogEntry( DrawItemEventArgs e )
        {
            try
            {
                if ( e.Index >= 0 && e.Index < m_curList.Count )
                {
                    Brush brush = new SolidBrush( lbTop.ForeColor );
                    ElriNia.LogEntry entry = m_curList[e.Index];
                    Image image = null;
                    if ( entry.Outbound )
                    {
                        image = ilDirection.Images[1];
                    }
                    else
                    {
                        image = ilDirection.Images[0];
                    }
                    e.Graphics.DrawImage( image, new Point( e.Bounds.X + 2, e.Bounds.Y + 12 ) );
                    // The localized "Unknown" stays only when the number is empty; a name without
                    // a number is not shown. For example, number "555" with name "Ann" gives "555
                    // Ann".
                    string value = Strings.GetString("Unknown");
                    if ( !String.IsNullOrEmpty( entry.Number ) )
                    {
                        value = entry.Number;
                        if ( !String.IsNullOrEmpty( entry.Name ) )
                        {
                            value = value + " " + entry.Name;
                        }
                    }
                    e.Graphics.DrawString( value, lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 2 );
                    e.Graphics.DrawString( entry.Date.ToString(), lbTop.Font, brush, e.Bounds.X + 36, e.Bounds.Y + 24 );
                    image.Dispose();
                    brush.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmCPhoneBot.RenderLogEntry Error: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Runs before a row is drawn. It starts every row at 48 pixels high and the list width
        /// minus 24 wide. It then fills the row's CallListBoxItem with its lines, picture and
        /// measured sizes for the current topState, and finally grows the height to fit both lines.
        /// Text is measured with a wrap width of ItemWidth-32.
        /// </summary>
        private void lbTop_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 48;
            e.ItemWidth = lbTop.Width - 24;
            if ( e.Index >= 0 && e.Index < lbTop.Items.Count )
            {
                CallListBoxItem cbItem = (CallListBoxItem)lbTop.Items[e.Index];
                string s = String.Empty;

                if ( topState == TopStates.Dial )
                {
                    // Rows inside the call table are built from that call entry. Rows beyond it
                    // show only the pre-dial text or m_line2 (see the else branch below).
                    if (e.Index < m_client.CallEntries.Count)
                    {
                        CtiClientCommon.CallTableEntry cte = m_client.CallEntries[e.Index];
                        TorvoTix.Directory.ContactItem ci = null;

                        // Line1 starts as the entry's display name. The loop below fills Line1
                        // only when that name is empty; otherwise every call label goes to the
                        // second line.
                        cbItem.Line1 = cte.DisplayName;
                        Image pic = null;

                        string name1 = String.Empty;
                        string name2 = String.Empty;

                        if (cte.IsCall)
                        {
                            // Every call descriptor of the entry is visited, but conference legs
                            // contribute no label of their own.
                            for (int i = 0; i < cte.CallCount; i++)
                            {
                                ElriNia.CallDescriptor cd = cte.getCallAt(i);

                                s = String.Empty;
                                name2 = String.Empty;
                                if (!cd.IsConferenceCall)
                                {
                                    // The number and name come from the caller side for inbound
                                    // calls and from the called side for outbound calls. A
                                    // directory match on the number then replaces the name with
                                    // the contact's name.
                                    if (cd.Inbound)
                                    {
                                        s = cd.CallerID;
                                        name2 = cd.CallerName;
                                    }
                                    else
                                    {
                                        s = cd.CalledID;
                                        name2 = cd.CalledName;
                                    }
                                    if (!String.IsNullOrEmpty(s))
                                    {
                                        ci = m_client.FindContactByPhone(s);
                                        if (ci != null)
                                        {
                                            name2 = ci.Name.ToString();
                                        }
                                    }

                                    // An offering call always sets lamp 2, even over a lamp chosen
                                    // by an earlier call. A recalling call shows "Recalling", or
                                    // "RecallFrom" with the redirecting ID, and the original
                                    // number is then appended after a space.
                                    if (cd.State == ElriNia.CallStates.Offering)
                                    {
                                        pic = ilLamps.Images[2];
                                        if (cd.IsRecalling)
                                        {
                                            string original = s;
                                            if (String.IsNullOrEmpty(cd.RedirectingID))
                                            {
                                                s = Strings.GetString("Recalling");
                                            }
                                            else
                                            {
                                                s = Strings.Format(Strings.GetString("RecallFrom"), cd.RedirectingID);
                                            }
                                            if (!String.IsNullOrEmpty(original))
                                            {
                                                s = String.Format("{0} {1}", s, original);
                                            }
                                        }
                                        else
                                        {
                                            // A plain offering call with no number uses the
                                            // unknown text before it is wrapped in "CallFrom".
                                            if (String.IsNullOrEmpty(s))
                                            {
                                                s = unknown;
                                            }
                                            s = Strings.Format(Strings.GetString("CallFrom"), s);
                                        }
                                    }
                                    else
                                    {
                                        // For calls that are not offering, an empty number becomes
                                        // the unknown text. If the call has a trunk above 0, the
                                        // number becomes the "TrunkFmt" text with the trunk padded
                                        // to three digits, so trunk 7 gives "007".
                                        if (String.IsNullOrEmpty(s))
                                        {
                                            s = unknown;
                                            if (cd.Trunk > 0)
                                            {
                                                s = Strings.Format(Strings.GetString("TrunkFmt"), cd.Trunk.ToString("000"));
                                            }
                                        }
                                        // Hold and active lamps only fill an empty picture. So an
                                        // offering lamp stays once set, and otherwise the first
                                        // call that is not offering decides between hold and
                                        // active.
                                        if (cd.State == ElriNia.CallStates.OnHold)
                                        {
                                            if (pic == null) // Higher priority always wins
                                            {
                                                pic = ilLamps.Images[1];
                                            }
                                        }
                                        else
                                        {
                                            if (pic == null)
                                            {
                                                pic = ilLamps.Images[0];
                                            }
                                        }
                                    }

                                    // This branch handles the first labelled call when the display
                                    // name was empty. With several calls, any conference leg turns
                                    // Line1 into "Conference" and moves "number/name" to the
                                    // second line. Without a conference leg, Line1 gets
                                    // "number/name" directly. A single call puts its number on
                                    // Line1 and its name on the second line.
                                    if (String.IsNullOrEmpty(cbItem.Line1))
                                    {
                                        // If first one
                                        if (cte.CallCount > 1)
                                        {
                                            // Check for conference call
                                            bool conference = false;
                                            for (int j = 0; j < cte.CallCount; j++)
                                            {
                                                if (cte.getCallAt(j).IsConferenceCall)
                                                {
                                                    conference = true;
                                                    break;
                                                }
                                            }

                                            if (!String.IsNullOrEmpty(name2))
                                            {
                                                s = s + "/" + name2;
                                            }

                                            // Now display results
                                            if (conference)
                                            {
                                                cbItem.Line1 = Strings.GetString("Conference");
                                                name1 = s;
                                            }
                                            else
                                            {
                                                cbItem.Line1 = s;
                                            }
                                        }
                                        else
                                        {
                                            cbItem.Line1 = s;
                                            if (!String.IsNullOrEmpty(name2))
                                            {
                                                name1 = name2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Later calls add their "number/name" label to the second
                                        // line, one per line. For example, "301/Ann" followed by
                                        // "302" gives "301/Ann\n302". A call that ends up with no
                                        // label is only logged.
                                        if (!String.IsNullOrEmpty(name2))
                                        {
                                            s = s + "/" + name2;
                                        }
                                        if (String.IsNullOrEmpty(name1))
                                        {
                                            name1 = s;
                                        }
                                        else if (!String.IsNullOrEmpty(s))
                                        {
                                            name1 += "\n";
                                            name1 += s;
                                        }
                                        else
                                        {
                                            LogUtil.Log("No label for call {0}", cd);
                                        }
                                    }
                                }
                            }
                        }

                        // The picture is whatever lamp the loop left, and it is null when the
                        // entry holds no call.
                        cbItem.Picture = pic;

                        cbItem.Size1 = e.Graphics.MeasureString(cbItem.Line1, lbTop.Font, e.ItemWidth - 32);
                        // Line2 and Size2 are set only when a second-line text exists; otherwise
                        // the item keeps the values it already had.
                        if (!String.IsNullOrEmpty(name1))
                        {
                            cbItem.Line2 = name1;
                            cbItem.Size2 = e.Graphics.MeasureString(cbItem.Line2, lbTop.Font, e.ItemWidth - 32);
                        }
                    }
                    else
                    {
                        // Rows past the call entries prefer the pre-dial text, then m_line2 in
                        // SIP-only mode. Size1 is measured only when one of them supplied text.
                        if (!String.IsNullOrEmpty(m_preDial))
                        {
                            cbItem.Line1 = m_preDial;
                        }
                        else if (m_client.CygnusSettings.SipOnly && !m_client.CygnusSettings.CtiMode)
                        {
                            cbItem.Line1 = m_line2;
                        }
                        if (!String.IsNullOrEmpty(cbItem.Line1))
                        {
                            cbItem.Size1 = e.Graphics.MeasureString(cbItem.Line1, lbTop.Font, e.ItemWidth - 32);
                        }
                    }
                }
                else if (topState == TopStates.CallLog)
                {
                    // The log row uses the same text as RenderLogEntry, except that an empty
                    // number leaves Line1 and Size1 untouched instead of showing "Unknown".
                    if (e.Index < m_curList.Count)
                    {
                        ElriNia.LogEntry le = m_curList[e.Index];
                        if (!String.IsNullOrEmpty(le.Number))
                        {
                            cbItem.Line1 = le.Number;
                            if (!String.IsNullOrEmpty(le.Name))
                            {
                                cbItem.Line1 = cbItem.Line1 + " " + le.Name;
                            }
                            cbItem.Size1 = e.Graphics.MeasureString(cbItem.Line1, lbTop.Font, e.ItemWidth - 32);
                        }

                        cbItem.Line2 = le.Date.ToString();
                        cbItem.Size2 = e.Graphics.MeasureString(cbItem.Line2, lbTop.Font, e.ItemWidth - 32);

                        if (le.Outbound)
                        {
                            cbItem.Picture = ilDirection.Images[1];
                        }
                        else
                        {
                            cbItem.Picture = ilDirection.Images[0];
                        }
                    }
                }
                else if (topState == TopStates.Dir)
                {
                    if (e.Index < m_contacts.Count)
                    {
                        // The contact is taken by position from m_contacts.Values, while
                        // RenderContact goes through m_contacts.Keys.
                        TorvoTix.Directory.ContactItem ci = m_contacts.Values[e.Index];
                        cbItem.Line1 = ci.Name.ToString();
                        cbItem.Size1 = e.Graphics.MeasureString(cbItem.Line1, lbTop.Font, e.ItemWidth - 32);

                        s = ci.Number;
                        // The row's AlternateIndex picks an alternate number. An index past the
                        // contact's alternates is reset to -1 so the main number shows, and a
                        // later measure starts from the main number.
                        if (cbItem.AlternateIndex >= 0)
                        {
                            if (cbItem.AlternateIndex < ci.AlternateNumbers.Count)
                            {
                                s = ci.AlternateNumbers[cbItem.AlternateIndex].Number;
                            }
                            else
                            {
                                cbItem.AlternateIndex = -1;
                            }
                        }
                        cbItem.Line2 = s;
                        // The second line is measured 20 pixels narrower than the others to leave
                        // room for the arrow button.
                        cbItem.Size2 = e.Graphics.MeasureString(s, lbTop.Font, e.ItemWidth - 52);

                        // The arrow button is 20x20 at x = ItemWidth-22. Its top is 26, unless the
                        // first line is taller than 24; then the top is that height rounded plus
                        // 2. For example, a height of 37.6 rounds to 38, giving a top of 40.
                        if (ci.AlternateNumbers.Count > 0)
                        {
                            cbItem.Button = m_leftArrow;
                            int top = 26;
                            if (cbItem.Size1.Height > 24)
                            {
                                top = Convert.ToInt32(cbItem.Size1.Height) + 2;
                            }
                            cbItem.ButtonBounds = new Rectangle(e.ItemWidth - 22, top, 20, 20);
                        }
                    }
                }
                // Final sizing: the first line is at least 20 high, and the row grows to both line
                // heights plus 4 but never below the 48 set above. For example, 20 + 35 + 4 = 59.
                // Both widths are padded out to ItemWidth-32.
                if (cbItem.Size1.Height < 20)
                {
                    cbItem.Size1.Height = 20;
                }
                if (e.ItemHeight < (cbItem.Size1.Height + cbItem.Size2.Height + 4))
                {
                    e.ItemHeight = Convert.ToInt32(cbItem.Size1.Height + cbItem.Size2.Height + 4);
                }
                if (cbItem.Size1.Width < (e.ItemWidth - 32))
                {
                    cbItem.Size1.Width = e.ItemWidth - 32;
                }
                if (cbItem.Size2.Width < (e.ItemWidth - 32))
                {
                    cbItem.Size2.Width = e.ItemWidth - 32;
                }
            }
        }

        /// <summary>
        /// Raises the volume by one step up to a ceiling of 9. The client's phone volume and the
        /// control are changed together, and at 9 nothing changes.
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

        /// <summary>
        /// Lowers the volume by one step down to a floor of 0, keeping the client and the control
        /// in step.
        /// </summary>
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

        private void frmCPhoneBot_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The digit passed on is the key's position within dialpad, not its numeric value.
            // Keys not in dialpad are left unhandled for other handlers.
            int digit = dialpad.IndexOf(e.KeyChar);
            if (digit >= 0)
            {
                DigitPress(digit);
                e.Handled = true;
            }
        }

        #region Public
        #region Public Properties

        /// <summary>
        /// Setting the client also registers this form as the client's MainForm and binds the
        /// buttons, so it must happen before members that use m_client. A null value throws at the
        /// MainForm assignment.
        /// </summary>
        public CtiClientCommon.ICtiClient Client
        {
            get
            {
                return m_client;
            }
            set
            {
                m_client = value;

                m_client.MainForm = this;
                BindButtons( );
            }
        }

        /// <summary>
        /// Stores the mode in PreviousMode without any checks.
        /// </summary>
        public ElriNia.GuiMode PreviousGuiMode
        {
            get
            {
                return this.PreviousMode;
            }
            set
            {
                this.PreviousMode = value;
            }
        }

        /// <summary>
        /// Counts panels whose Tag is set, whatever object the Tag holds, so it counts panels in
        /// use rather than confirmed partners.
        /// </summary>
        public int SessionCount
        {
            get
            {
                int count = 0;
                for ( int i = 0; i < m_children.Count; i++ )
                {
                    if ( m_children[i].Tag != null )
                    {
                        count++;
                    }
                }
                return count;
            }
        }
        #endregion

        #region Public Methods
        public void ShowVideo()
        {
            this.Show();
        }

        /// <summary>
        /// m_exit is set before CloseVideo runs, so the flag is already set while the window
        /// closes.
        /// </summary>
        public void ShutdownVideo()
        {
            m_exit = true;
            this.CloseVideo();
        }

        /// <summary>
        /// Stops clipboard watching and unregisters the highlighted-dial hot key. A failure is
        /// logged through the client, and any step after the failing one is skipped.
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
            catch ( Exception ex )
            {
                m_client.Log( "frmCPhoneBot.Shutdown Error: " + ex.Message );
            }
        }

        public void SwitchView()
        {
        }

        /// <summary>
        /// Does nothing without video. If the TV view is already on, it only makes the client's
        /// video window visible. Otherwise it switches to the TV view with the menu at the bottom.
        /// Unlike AddParty, it does not save the previous views.
        /// </summary>
        public void SetVideoMode( )
        {
            if ( m_client.HasVideo )
            {
                if ( this.topState == TopStates.TV )
                {
                    m_client.VidWindow.Visible = true;
                    return;
                }

                this.botState = BottomStates.menu;
                this.topState = TopStates.TV;
                buildBotScreen( );
            }
        }

        /// <summary>
        /// Returns the partner of the first panel whose handle matches. It never returns null: when
        /// nothing matches, a new empty VideoPartnerInfo comes back.
        /// </summary>
        public ElriNia.VideoPartnerInfo FindPartner( string handle )
        {
            ElriNia.VideoPartnerInfo result = new ElriNia.VideoPartnerInfo( );
            for ( int i = 0; i < m_children.Count; i++ )
            {
                if ( m_children[i].Tag != null && m_children[i].Tag is ElriNia.VideoPartnerInfo &&
                    handle.Equals( ((ElriNia.VideoPartnerInfo)m_children[i].Tag).Handle ) )
                {
                    result = (ElriNia.VideoPartnerInfo)m_children[i].Tag;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches panels by extension rather than handle.
        /// </summary>
        public bool HasParty( ElriNia.VideoPartnerInfo partner )
        {
            bool result = false;
            for ( int i = 0; i < m_children.Count; i++ )
            {
                if ( m_children[i].Tag != null && m_children[i].Tag is ElriNia.VideoPartnerInfo &&
                    partner.Extension.Equals( ( (ElriNia.VideoPartnerInfo)m_children[i].Tag ).Extension ) )
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Puts a partner into a video panel. It reuses the panel already showing that handle, or
        /// else takes the first free one, and fills the descriptor from that panel's first child
        /// control. If every panel is busy, the descriptor comes back unfilled, but the buttons and
        /// view are still updated.
        /// </summary>
        public ElriNia.VideoDescriptor AddParty( ElriNia.VideoPartnerInfo partner )
        {
            ElriNia.VideoDescriptor vd = new ElriNia.VideoDescriptor( );
            ELRichPanel target = null;
            for ( int i = 0; i < m_children.Count; i++ )
            {
                if ( m_children[i].Tag != null && m_children[i].Tag is ElriNia.VideoPartnerInfo &&
                     partner.Handle.Equals( ( (ElriNia.VideoPartnerInfo)m_children[i].Tag ).Handle ) )
                {
                    target = m_children[i];
                    break;
                }
            }
            if ( target == null )
            {
                for ( int i = 0; i < m_children.Count; i++ )
                {
                    if ( m_children[i].Tag == null )
                    {
                        target = m_children[i];
                        break;
                    }
                }
            }
            if ( target != null )
            {
                target.Tag = partner;
                string s = partner.IPAddress;
                // The header shows the nickname unless it is empty or "unknown" in any letter
                // case. Next it tries the extension, prefixed with a directory name as "Name -
                // ext". The IP address is the last fallback.
                if ( !String.IsNullOrEmpty( partner.NickName ) && String.Compare( partner.NickName, @"unknown", true ) != 0 )
                {
                    s = partner.NickName;
                }
                else if ( partner.Extension != null && partner.Extension.Length > 0 )
                {
                    s = partner.Extension;
                    TorvoTix.Directory.ContactItem ce = m_client.FindContactByPhone( s );
                    if ( ce != null && !String.IsNullOrEmpty( ce.Name.ToString( ) ) )
                    {
                        s = String.Format( "{0} - {1}", ce.Name.ToString( ), s );
                    }
                }
                target.HeaderStyle.TextStyle.Text = s;
                target.Visible = true;
                // A borderless form is widened to reach rpVideo3 while keeping its centre. For
                // example, Left 100 and Width 400 give a centre of 300, and a new width of 800
                // would put Left at -100, which is clamped to 0. The right edge is kept within the
                // primary monitor's maximized width.
                if ( this.FormBorderStyle == FormBorderStyle.None &&
                    target.Right > Width )
                {
                    int left = this.Left + Width / 2;
                    Width = rpVideo3.Right + 24;
                    pnlBack.Width = Width;
                    Left = left - Width / 2;
                    pnlBack.BackgroundImage = m_bmpVid4;
                    // The exit button sits 60 pixels from the right of the backing panel in the
                    // m_typeB layout, and 24 pixels from the client edge otherwise.
                    if ( m_typeB )
                    {
                        btnExit.Left = pnlBack.Width - 60;
                    }
                    else
                    {
                        btnExit.Left = this.ClientSize.Width - 24;
                    }
                    pnlOpened.Left = ( pnlBack.Width - pnlOpened.Width ) / 2;
                    if ( Left < 0 )
                    {
                        Left = 0;
                    }
                    if ( Right > SystemInformation.PrimaryMonitorMaximizedWindowSize.Width )
                    {
                        Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - Width;
                    }
                }
                vd.Handle = partner.Handle;
                vd.Hwnd = target.Controls[0].Handle;
                vd.Width = target.Controls[0].Width;
                vd.Height = target.Controls[0].Height;
            }

            EnableVideoButtons( );

            // Previous views are saved only when leaving a non-TV view, so repeated AddParty calls
            // do not overwrite them with the TV state.
            if ( this.topState != TopStates.TV )
            {
                this.prevTopState = this.topState;
                this.prevBottomState = this.botState;
                this.botState = BottomStates.menu;
                this.topState = TopStates.TV;
                buildBotScreen( );
            }

            this.Refresh( );
            return vd;
        }

        /// <summary>
        /// Frees the first panel whose partner has this extension: it clears the Tag, hides the
        /// panel and tells the client to end that video. It does not resize the form. It returns
        /// the freed partner, or an empty one when nothing matched.
        /// </summary>
        public ElriNia.VideoPartnerInfo EndIndirectVideo( string ext )
        {
            ElriNia.VideoPartnerInfo result = new ElriNia.VideoPartnerInfo( );
            foreach ( ELRichPanel p in m_children )
            {
                if ( p.Tag != null && p.Tag is ElriNia.VideoPartnerInfo )
                {
                    ElriNia.VideoPartnerInfo vpi = (ElriNia.VideoPartnerInfo)p.Tag;
                    if ( ext.Equals( vpi.Extension ) )
                    {
                        p.Tag = null;
                        p.Visible = false;
                        m_client.VideoEnd( vpi );
                        result = vpi;
                        break;
                    }
                }
            }

            EnableVideoButtons( );

            return result;
        }

        /// <summary>
        /// Frees the first panel whose partner has this handle, without calling the client's
        /// VideoEnd. It returns that partner, or an empty one when nothing matched.
        /// </summary>
        public ElriNia.VideoPartnerInfo EndVideo( string handle )
        {
            ElriNia.VideoPartnerInfo result = new ElriNia.VideoPartnerInfo( );
            foreach ( ELRichPanel p in m_children )
            {
                if ( p.Tag != null && p.Tag is ElriNia.VideoPartnerInfo )
                {
                    ElriNia.VideoPartnerInfo vpi = (ElriNia.VideoPartnerInfo)p.Tag;
                    if ( handle.Equals( vpi.Handle ) )
                    {
                        p.Tag = null;
                        p.Visible = false;
                        result = vpi;
                        break;
                    }
                }
            }

            // Once panels 2 and 3 are hidden, a borderless form is narrowed back to rpVideo1 plus
            // 24, keeping its centre, with the two-panel background. Unlike the widening path, no
            // screen clamp follows.
            if ( this.FormBorderStyle == FormBorderStyle.None &&
                rpVideo2.Visible == false &&
                rpVideo3.Visible == false &&
                Width > 24 + rpVideo1.Right )
            {
                int left = this.Left + Width / 2;
                Width = 24 + rpVideo1.Right;
                pnlBack.Width = Width;
                Left = left - Width / 2;
                pnlBack.BackgroundImage = m_bmpVid2;
                if ( m_typeB )
                {
                    btnExit.Left = pnlBack.Width - 60;
                }
                else
                {
                    btnExit.Left = this.ClientSize.Width - 24;
                }
                pnlOpened.Left = ( pnlBack.Width - pnlOpened.Width ) / 2;
            }

            EnableVideoButtons( );
            this.Refresh( );
            return result;
        }

        public void IndirectInvite( ElriNia.VideoPartnerInfo partner )
        {
            // Calls from other threads are marshalled onto the UI thread with a blocking Invoke.
            // The invite itself always runs on the UI thread and uses the partner's extension.
            if ( this.InvokeRequired )
            {
                VideoInviteCallback cb = new VideoInviteCallback( IndirectInvite );
                object[] o = new object[1];
                o[0] = partner;
                this.Invoke( cb, o );
            }
            else
            {
                VideoInvite( partner.Extension );
            }
        }

        /// <summary>
        /// Starts video with a destination. An empty destination opens the remote-party chooser,
        /// and a cancel leaves it empty so only the buttons are refreshed. A destination whose
        /// extension or IP matches a panel in use is ignored.
        /// </summary>
        public void VideoInvite( string dest )
        {
            if ( String.IsNullOrEmpty( dest ) )
            {
                CtiClientCommon.frmRmtChoose frmRmt = new CtiClientCommon.frmRmtChoose();
                frmRmt.Setup( m_client );
                DialogResult dr = frmRmt.ShowDialog( this );
                if ( dr == DialogResult.OK )
                {
                    dest = frmRmt.SelectedParty;
                }
            }
            if ( !String.IsNullOrEmpty( dest ) )
            { 
                for ( int i = 0; i < m_children.Count; i++ )
                {
                    if ( m_children[i].Tag != null && m_children[i].Tag is ElriNia.VideoPartnerInfo )
                    {
                        ElriNia.VideoPartnerInfo vpi = (ElriNia.VideoPartnerInfo)m_children[i].Tag;
                        if ( dest.Equals( vpi.Extension ) )
                        {
                            m_client.Log( "Ignore VideoInvite to existing party " + dest );
                            return;
                        }
                        else if ( dest.Equals( vpi.IPAddress ) )
                        {
                            m_client.Log( "Ignore VideoInvite to existing party " + dest );
                            return;
                        }
                    }
                }
                // The destination moves to the front of the shared MRU list without duplicates,
                // and the list is trimmed to 20 entries. The MRU changes even if no free panel is
                // left to start the video.
                if ( m_client.CurSettings.SharedMru.IndexOf( dest ) >= 0 )
                {
                    m_client.CurSettings.SharedMru.Remove( dest );
                }
                m_client.CurSettings.SharedMru.Insert( 0, dest );
                while ( m_client.CurSettings.SharedMru.Count > 20 )
                {
                    m_client.CurSettings.SharedMru.RemoveAt(20);
                }
                for ( int i = 0; i < m_children.Count; i++ )
                {
                    if ( m_children[i].Tag == null )
                    {
                        ELRichPanel p = m_children[i];
                        p.Visible = true;
                        // The first free panel is shown before VideoStart is given its child
                        // control's handle and size. An empty IP address in the result counts as
                        // failure, and the panel is hidden again with no further panels tried.
                        ElriNia.VideoPartnerInfo vpi = m_client.VideoStart( dest, p.Controls[0].Handle, p.Controls[0].Width, p.Controls[0].Height );
                        if ( String.IsNullOrEmpty( vpi.IPAddress ) )
                        {
                            p.Visible = false;
                            break;
                        }
                        p.Tag = vpi;
                        string s = dest;
                        TorvoTix.Directory.ContactItem ce = m_client.FindContactByPhone( dest );
                        if ( ce != null && !String.IsNullOrEmpty( ce.Name.ToString( ) ) )
                        {
                            s = String.Format( "{0} - {1}", ce.Name.ToString( ), dest );
                        }
                        p.HeaderStyle.TextStyle.Text = s;

                        // This widening matches AddParty's, but it runs without checking that the
                        // form is borderless.
                        if ( p.Right > this.Width )
                        {
                            int left = this.Left + Width / 2;
                            Width = rpVideo3.Right + 24;
                            pnlBack.Width = Width;
                            Left = left - Width/2;
                            pnlBack.BackgroundImage = m_bmpVid4;
                            if ( m_typeB )
                            {
                                btnExit.Left = pnlBack.Width - 60;
                            }
                            else
                            {
                                btnExit.Left = this.ClientSize.Width - 24;
                            }
                            pnlOpened.Left = ( pnlBack.Width - pnlOpened.Width ) / 2;

                            if ( Left < 0 )
                            {
                                Left = 0;
                            }
                            if ( Right > SystemInformation.PrimaryMonitorMaximizedWindowSize.Width )
                            {
                                Left = SystemInformation.PrimaryMonitorMaximizedWindowSize.Width - Width;
                            }
                        }
                        break;
                    }
                }
            }
            EnableVideoButtons();
        }
        #endregion
        #endregion
    }
}
