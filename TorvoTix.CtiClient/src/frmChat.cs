/*
 * Runs a chat window that holds any number of chat sessions plus one separate sharing or
 * whiteboard session. Chat sessions sit in m_sessions, and row i of lbName and lbStatus always
 * describes m_sessions[i], so adds and removals must touch all three at the same index. Every sent
 * or received line goes into m_msgList and lbChat together, because the owner-draw handlers read
 * m_msgList by lbChat item index. Session events from the client arrive through AddSession,
 * SessionStateChange, ReceiveMessage and MemberUpdate, and the form hides itself when its last
 * chat session ends. A user close only hides the form; Shutdown is the one path that really closes
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using CtiClientCommon;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1;
using ElriNia;

namespace TorvoTix.CtiClient
{
    public class frmChat : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used three ways: the height added per extra session row, the width trimmed from lbChat
        /// when measuring, and the space added under the wrapped message text for the sender line.
        /// </summary>
        private const int ROW_HEIGHT = 24;
        internal CtiClientCommon.ICtiClient m_client = null;
        /// <summary>
        /// Holds at most one non-chat session; AddSession overwrites it, and it is cleared on end,
        /// on EndShareSession and when it drops to Disconnected or Idle.
        /// </summary>
        internal RtcSession m_shareSession = null;
        /// <summary>
        /// Set only by Shutdown; OnFormClosing reads it to choose between hiding and really
        /// closing.
        /// </summary>
        private bool   m_exit = false;
        /// <summary>
        /// Set on every size change and cleared by tmrResize_Tick, so a tick that arrives with
        /// nothing pending does no work.
        /// </summary>
        private bool resize = false;
        /// <summary>
        /// Last non-final state of the shared session; an end that follows InProgress is reported
        /// to the user as declined.
        /// </summary>
        private ElriNia.RtcSessionState m_prevState = RtcSessionState.Idle;
        /// <summary>
        /// One chat line. Sender is already formatted as "[name] ", and IsInbound selects the red
        /// or lime sender colour when drawn.
        /// </summary>
        internal class MsgDesc
        {
            public string Sender = string.Empty;
            public string Msg = string.Empty;
            public bool IsInbound = true;

            internal MsgDesc(string from, string msg, bool inbound)
            {
                this.Sender = from;
                this.Msg = msg;
                this.IsInbound = inbound;
            }
        }
        /// <summary>
        /// Must match lbChat.Items in count and order, since DrawItem and MeasureItem index it with
        /// the list box item index.
        /// </summary>
        private List<MsgDesc> m_msgList = new List<MsgDesc>();
        /// <summary>
        /// Chat sessions only; index i is also the row index in lbName and lbStatus.
        /// </summary>
        internal List<RtcSession> m_sessions = new List<RtcSession>();

        /// <summary>
        /// Filled in the constructor for six session states; indexing it with any other state
        /// throws KeyNotFoundException.
        /// </summary>
        Dictionary<RtcSessionState, string> StateStrings = new Dictionary<RtcSessionState, string>();
        Dictionary<RtcMemberState, string> MemberStrings = new Dictionary<RtcMemberState, string>();
        private System.ComponentModel.IContainer components;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel rpChat;
        private Draterio.Windows.Forms.EntryLib.v1.ELListBox lbStatus;
        private Draterio.Windows.Forms.EntryLib.v1.ELListBox lbName;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.TextBox txtSend;
        private System.Windows.Forms.Button btnEnd;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.ImageList ilButtons;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ListBox lbChat;
        private System.Windows.Forms.Timer tmrResize;
        private Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton elHeaderButton1;
        private Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton elHeaderButton2;

        /// <summary>
        /// Hooks the handlers the designer does not wire, builds the state-to-text maps from
        /// localized strings, and empties the name and status lists so their rows start out aligned
        /// with the empty m_sessions.
        /// </summary>
        public frmChat()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.rpChat.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rpChat_MouseMove);
            this.rpChat.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rpChat_MouseDown);
            this.txtSend.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSend_KeyUp);
            rpChat.HeaderButtonClick += new ELPanelControlBase.ELHeaderButtonClickEventHandler(rpChat_HeaderButtonClick);


            StateStrings.Add(RtcSessionState.Idle, Constants.Strings.GetString("RtcIdle"));
            StateStrings.Add(RtcSessionState.InProgress, Constants.Strings.GetString("RtcInProgress"));
            StateStrings.Add(RtcSessionState.Disconnected, Constants.Strings.GetString("RtcDisconnected"));
            StateStrings.Add(RtcSessionState.Incoming, Constants.Strings.GetString("RtcIncoming"));
            StateStrings.Add(RtcSessionState.Connected, Constants.Strings.GetString("RtcConnected"));
            StateStrings.Add(RtcSessionState.Answering, Constants.Strings.GetString("RtcAnswering"));

            MemberStrings.Add(RtcMemberState.Idle, Constants.Strings.GetString("RtcIdle"));
            MemberStrings.Add(RtcMemberState.Pending, Constants.Strings.GetString("RtcPending"));
            MemberStrings.Add(RtcMemberState.InProgress, Constants.Strings.GetString("RtcInProgress"));
            MemberStrings.Add(RtcMemberState.Disconnected, Constants.Strings.GetString("RtcDisconnected"));
            MemberStrings.Add(RtcMemberState.Incoming, Constants.Strings.GetString("RtcIncoming"));
            MemberStrings.Add(RtcMemberState.Connected, Constants.Strings.GetString("RtcConnected"));
            MemberStrings.Add(RtcMemberState.Answering, Constants.Strings.GetString("RtcAnswering"));
            MemberStrings.Add(RtcMemberState.Disconnecting, Constants.Strings.GetString("RtcDisconnecting"));
            MemberStrings.Add(RtcMemberState.Alerting, Constants.Strings.GetString("RtcAlerting"));

            lbName.Items.Clear();
            lbStatus.Items.Clear();

            this.lbChat.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbChat_MeasureItem);
            this.lbChat.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbChat_DrawItem);
            this.SizeChanged += new EventHandler(frmChat_SizeChanged);

        }

        /// <summary>
        /// Debounces resizing: each size change restarts the timer, so only the tick after the last
        /// change in a burst rebuilds the chat list.
        /// </summary>
        private void frmChat_SizeChanged(object sender, EventArgs e)
        {
            tmrResize.Enabled = false;
            resize = true;
            tmrResize.Enabled = true;
        }

        /// <summary>
        /// Paints one chat line. Index is -1 when there is no item to draw, and m_msgList cannot be
        /// indexed then.
        /// </summary>
        private void lbChat_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            // Gradient background and a grey separator along the top edge, so consecutive lines of
            // varying height stay visually apart.
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.FromArgb(51, 51, 85), Color.FromArgb(22, 22, 49), System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();

            e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);
            MsgDesc desc = m_msgList[e.Index];

            // Inbound lines show the sender in red and outbound lines in lime; each brush is
            // disposed right after use.
            Brush brush1 = null;
            if (desc.IsInbound)
            {
                brush1 = new SolidBrush(Color.Red);
            }
            else
            {
                brush1 = new SolidBrush(Color.Lime);
            }
            e.Graphics.DrawString(desc.Sender, lbChat.Font, brush1, e.Bounds.Left + 2, e.Bounds.Top + 2);
            brush1.Dispose();

            if (!(String.IsNullOrEmpty(desc.Msg)))
            {
                brush1 = new SolidBrush(Color.Gainsboro);
                // The message is laid out in a rectangle starting 20 px down, so it wraps under
                // the sender line within the height MeasureItem reserved.
                e.Graphics.DrawString(desc.Msg, lbChat.Font, brush1, new RectangleF(e.Bounds.Left + 2, e.Bounds.Top + 20, e.Bounds.Width - 4, e.Bounds.Height - 6));
                brush1.Dispose();
            }
            // Diagnostic console output only for rows taller than 100 px.
            if (e.Bounds.Height > 100)
            {
                Console.WriteLine("Item Size = {0}", e.Bounds.Size);
            }



        }

        /// <summary>
        /// Gives each row a variable height. For example, with lbChat 300 px wide the text wraps at
        /// 276 px; if it wraps to three 15 px lines, the measured height 45 plus 24 yields a 69 px
        /// row.
        /// </summary>
        private void lbChat_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            MsgDesc desc = m_msgList[e.Index];
            e.ItemWidth = lbChat.Width - ROW_HEIGHT;
            SizeF textSize = e.Graphics.MeasureString(desc.Msg, lbChat.Font, e.ItemWidth);

            e.ItemHeight = Convert.ToInt32(textSize.Height) + ROW_HEIGHT;
            if (e.ItemHeight > 100)
            {
                Console.WriteLine("Set item size to ({0}, {1})", e.ItemWidth, e.ItemHeight);
            }
        }

        private void txtSend_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter with no Shift, Ctrl or Alt sends the message, but only when the user's
            // ChatEnterSend setting is on.
            if ((e.KeyCode == Keys.Return) && (e.Modifiers == 0) && (m_client.CurSettings.ChatEnterSend))
            {
                //Trigger Send
                this.btnSend_Click(this.btnSend, new System.EventArgs());
            }
        }

        #region Public Functions
        public ICtiClient Client
        {
            get { return m_client; }
            set { m_client = value; }
        }

        public List<RtcSession> Sessions
        {
            get { return m_sessions; }
        }

        public RtcSession SharedSession
        {
            get { return m_shareSession; }
        }

        /// <summary>
        /// Chat sessions are added once per SessionId and get a name and status row; a session of
        /// any other type becomes the shared session instead.
        /// </summary>
        public void AddSession(RtcSession session)
        {
            if (session.SessionType == RtcSessionType.Chat)
            {
                //Is it already there?
                for (int i = 0; i < m_sessions.Count; i++)
                {
                    if (m_sessions[i].SessionId == session.SessionId)
                    {
                        LogUtil.Log("Chat Session Already Added");
                        return;
                    }

                }

                LogUtil.Log("frmChat.AddSession Chat {0}", session.SessionId);
                m_sessions.Add(session);

                //Add to display list
                string name = session.Member.Name;
                if (string.IsNullOrEmpty(name))
                {
                    name = session.Destination;
                    if (string.IsNullOrEmpty(name))
                    {
                        name = session.Member.Info;
                    }
                }
                else
                {
                    //Get Contact...
                    ContactItem item = m_client.FindContactByPhone(name);
                    if (item != null)
                    {
                        string n = item.Name.ToString();
                        if (n.Length > 0)
                        {
                            name = string.Format("{0} - {1}", item.Name.ToString(), name);
                            session.Member.Name = name;
                        }
                    }
                }

                //Truncate
                Graphics gfx = this.lbName.CreateGraphics();
                float width = gfx.MeasureString(name, this.lbName.Font).Width;
                while (width > (this.lbName.Width - 30))
                {
                    name = name.Substring(0, name.Length - 1);
                    width = gfx.MeasureString(name, this.lbName.Font).Width;
                }

                ELListBoxItem item1 = new ELListBoxItem(name);
                lbName.Items.Add(item1);
                // Throws if the session's state is not one of the six in StateStrings.
                item1 = new ELListBoxItem(StateStrings[session.State]);
                lbStatus.Items.Add(item1);
                // The first session fits the designer height; each further session grows the top
                // panel and both lists by one row, and SessionStateChange reverses this.
                if (m_sessions.Count > 1)
                {
                    pnlTop.Height += ROW_HEIGHT;
                    lbName.Height += ROW_HEIGHT;
                    lbStatus.Height += ROW_HEIGHT;

                }
                lbStatus.Invalidate();
                lbName.Invalidate();
                this.EnsureVisible();
            }
            else
            {
                TorvoTix.UdpEvent.LogUtil.Log("frmChat.AddSession Share Session {0}", session.SessionId);
                m_shareSession = session;
            }
        }

        public void AddChat()
        {
            if (m_shareSession != null)
            {
                LogUtil.Log("frmChat.AddChat to share session {0}", m_shareSession.SessionId);
                string dest = m_shareSession.Destination;
                this.Invite(dest, RtcSessionType.Chat);
            }
        }
        public void AddShare()
        {
            if (m_shareSession != null)
            {
                LogUtil.Log("frmChat.AddShare to existing session");
                m_client.SharingAddApp(m_shareSession);
            }
        }
        public void AddWhiteboard()
        {
            if (m_shareSession != null)
            {
                LogUtil.Log("frmChat.AddWhiteboard to existing session");
                m_client.SharingAddWhiteboard(m_shareSession);
            }
        }

        public void EndShareSession()
        {
            if (m_shareSession != null)
            {
                LogUtil.Log("frmChat.EndShareSession clear session {0}", m_shareSession.SessionId);
                m_client.RtcSessionStop(m_shareSession);
                m_shareSession = null;
            }
        }

        //Make sure we're visible
        internal void EnsureVisible()
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            if (!this.Visible)
            {
                Show();
            }
            else
            {
                this.BringToFront();
            }

            try
            {
                if (this.lbChat.Items.Count > 0)
                {
                    this.lbChat.SelectedIndex = this.lbChat.Items.Count - 1;
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// The destination of the first existing chat session always overrides dest, so all chats
        /// in this window go to one party. If dest is still empty, a chooser dialog is shown, and
        /// cancelling it leaves dest empty so nothing starts.
        /// </summary>
        public void Invite(string dest, RtcSessionType type)
        {
            if (m_sessions.Count > 0)
            {
                dest = m_sessions[0].Destination;
            }
            if (String.IsNullOrEmpty(dest))
            {
                CtiClientCommon.frmRmtChoose rc = new CtiClientCommon.frmRmtChoose();
                rc.Setup(m_client);
                rc.TopMost = true;
                DialogResult res = rc.ShowDialog(this);
                if (res == DialogResult.OK)
                {
                    dest = rc.SelectedParty;
                }
            }
            if (!String.IsNullOrEmpty(dest))
            {
                RtcSession session = null;
                if (type == RtcSessionType.Chat)
                {
                    // Chat uses ChatStart; every other type goes through SharingStart with that
                    // type, and AddSession then files it as the shared session.
                    session = m_client.ChatStart(dest);
                }
                else
                {
                    session = m_client.SharingStart(dest, type);
                }
                if (session != null)
                {
                    //Store remote name
                    session.Member.Name = dest;
                    this.AddSession(session);
                    // Only non-IP destinations go in the MRU: an existing entry is moved to the
                    // front, and the list is trimmed to 20. For example, a new entry added to a
                    // full list of 20 makes 21, and RemoveAt(20) drops the oldest.
                    if (m_client.IsIPAddress(dest) == false)
                    {
                        //Add to MRU
                        if (m_client.CurSettings.SharedMru.IndexOf(dest) >= 0)
                        {
                            m_client.CurSettings.SharedMru.Remove(dest);
                        }
                        m_client.CurSettings.SharedMru.Insert(0, dest);
                        while (m_client.CurSettings.SharedMru.Count > 20)
                        {
                            m_client.CurSettings.SharedMru.RemoveAt(20);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Sender fallback here is Name, then Info, then Destination, which differs from the order
        /// AddSession uses. If all three are empty, the line is shown with an empty sender.
        /// </summary>
        public void ReceiveMessage(RtcSession session, string text)
        {
            string from = session.Member.Name;
            if (String.IsNullOrEmpty(from))
            {
                from = session.Member.Info;
                if (String.IsNullOrEmpty(from))
                {
                    from = session.Destination;
                }
            }
            if (!String.IsNullOrEmpty(from))
            {
                from = string.Format("[{0}] ", from);
            }
            MsgDesc desc = new MsgDesc(from, text, true);
            m_msgList.Add(desc);
            lbChat.Items.Add(desc);
            this.EnsureVisible();

        }

        /// <summary>
        /// Handles both the shared session, matched with Equals, and chat sessions, matched by
        /// SessionId. An unknown session that is still live gets added via AddSession.
        /// </summary>
        public void SessionStateChange(RtcSession session)
        {
            bool found = false;
            if (session.Equals(m_shareSession))
            {
                LogUtil.Log("frmChat.SessionStateChange for Shared Session {0} State {1}", session.SessionId, session.State);
                if ((session.State == RtcSessionState.Disconnected) || (session.State == RtcSessionState.Idle))
                {
                    // Going straight from InProgress to an end, without connecting, is treated as
                    // the remote side declining, and the user is told so.
                    if (m_prevState == RtcSessionState.InProgress)
                    {
                        string message = Constants.Strings.Format(Constants.Strings.GetString("RtcDeclined"), session.Member.Name);
                        string caption = Constants.Strings.GetString("RtcAppSharing");
                        if (session.SessionType == RtcSessionType.Whiteboard)
                        {
                            caption = Constants.Strings.GetString("RtcWhiteboard");
                        }
                        MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    m_shareSession = null;
                    m_prevState = RtcSessionState.Idle;
                    LogUtil.Log("frmChat.SessionStateChange Clear Shared Session");
                }
                else
                {
                    m_prevState = session.State;
                }
            }

            for (int i = 0; i < m_sessions.Count; i++)
            {
                if (m_sessions[i].SessionId == session.SessionId)
                {
                    // Replaces the stored session with the new object and refreshes the row text.
                    // The name is rebuilt from Name, Destination, then Info, without the
                    // truncation AddSession applies.
                    lbStatus.Items[i].Value = StateStrings[session.State];
                    m_sessions[i] = session;

                    string source = session.Member.Name;
                    if (string.IsNullOrEmpty(source))
                    {
                        source = session.Destination;
                        if (string.IsNullOrEmpty(source))
                        {
                            source = session.Member.Info;
                        }
                    }
                    lbName.Items[i].Value = source;

                    found = true;
                    // A Disconnected or Idle session loses its row in all three lists at the same
                    // index. The panel shrinks only when sessions remain, mirroring AddSession,
                    // which never grows for the first one.
                    if ((session.State == RtcSessionState.Disconnected) || (session.State == RtcSessionState.Idle))
                    {
                        lbStatus.Items.RemoveAt(i);
                        lbName.Items.RemoveAt(i);
                        m_sessions.RemoveAt(i);
                        if (m_sessions.Count > 0)
                        {
                            lbName.Height -= ROW_HEIGHT;
                            lbStatus.Height -= ROW_HEIGHT;
                            pnlTop.Height -= ROW_HEIGHT;
                        }
                    }
                    break;
                }

            }
            // When the last chat session ends, the conversation is cleared and the window hidden.
            if (found)
            {
                if (m_sessions.Count == 0)
                {
                    this.lbChat.Items.Clear();
                    m_msgList.Clear();
                    this.Hide();
                }
            }
            else
            {
                if ((session.State != RtcSessionState.Disconnected) && (session.State != RtcSessionState.Idle))
                {
                    this.AddSession(session);
                }
            }

        }

        /// <summary>
        /// Sets the status text of the first chat session with the member's SessionId to the enum
        /// name from ToString, not to a localized string.
        /// </summary>
        public void MemberUpdate(RtcMember member)
        {
            RtcSession session = null;

            for (int i = 0; i < m_sessions.Count; i++)
            {
                session = m_sessions[i];


                if (session.SessionId == member.SessionId)
                {
                    lbStatus.Items[i].Value = member.State.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the exit as real so OnFormClosing lets the close go through instead of hiding.
        /// </summary>
        public void Shutdown()
        {
            m_exit = true;
            this.Close();
        }
        #endregion //Public Functions


        #region Private Functions
        /// <summary>
        /// Stops every chat session and clears all lists on each close attempt; the shared session
        /// is not stopped here. Unless Shutdown set m_exit, the close is cancelled and the form
        /// hidden, so the same instance can be shown again.
        /// </summary>
        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            foreach (RtcSession session in m_sessions)
            {
                m_client.RtcSessionStop(session);
            }

            m_sessions.Clear();
            lbName.Items.Clear();
            lbStatus.Items.Clear();
            m_msgList.Clear();
            lbChat.Items.Clear();

            if (!m_exit)
            {
                this.Hide();
                e.Cancel = true;
            }
            else
            {
                base.OnFormClosing(e);
            }
        }

        /// <summary>
        /// Close does the same cleanup as OnFormClosing but only hides; Minimize minimizes. Buttons
        /// are matched by their Key string.
        /// </summary>
        void rpChat_HeaderButtonClick(object sender, ELHeaderButtonClickEventArgs e)
        {
            if (e.ELHeaderButton.Key.Equals("Close"))
            {
                foreach (RtcSession session in m_sessions)
                {
                    m_client.RtcSessionStop(session);
                }

                m_sessions.Clear();
                lbName.Items.Clear();
                lbStatus.Items.Clear();
                m_msgList.Clear();
                lbChat.Items.Clear();

                this.Hide();
            }
            else if (e.ELHeaderButton.Key.Equals("Minimize"))
            {
                WindowState = FormWindowState.Minimized;
            }

        }


        #endregion Private Functions


        /// <summary>
        /// Drags the window by the distance the mouse moved from the press point. Point.Empty means
        /// no drag, so a press at exactly (0,0) cannot start one.
        /// </summary>
        private void rpChat_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.MyMousePosition != Point.Empty)
            {
                Location = new Point(Location.X + e.X - this.MyMousePosition.X, Location.Y + e.Y - this.MyMousePosition.Y);
            }
        }

        Point MyMousePosition = Point.Empty;

        /// <summary>
        /// A left press starts a drag only inside the header band and not over a header button; any
        /// other press clears the drag point.
        /// </summary>
        private void rpChat_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Y < rpChat.HeaderStyle.Height && e.Button == MouseButtons.Left)
            {
                //We need a check for the buttons at the top...
                bool drag = true;
                foreach (ELHeaderButton b in rpChat.HeaderStyle.ButtonStyle.Buttons)
                {
                    if (b.Bounds.Contains(e.X, e.Y))
                    {
                        //no-drag
                        drag = false;
                    }
                }
                if (drag)
                {
                    MyMousePosition = new Point(e.X, e.Y);
                }
                else
                {
                    MyMousePosition = Point.Empty;
                }
            }
            else
            {
                MyMousePosition = Point.Empty;
            }
        }

        private void rpChat_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty text is ignored. Otherwise the line is shown locally as outbound under myName,
        /// then sent to every chat session in m_sessions, but not to the shared session.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            string text = this.txtSend.Text;
            if (text.Length > 0)
            {
                this.txtSend.Text = string.Empty;
                string from = string.Empty;
                from = string.Format("[{0}] ", myName);
                MsgDesc desc = new MsgDesc(from, text, false);
                m_msgList.Add(desc);

                lbChat.Items.Add(desc);

                this.EnsureVisible();

                foreach (RtcSession session in m_sessions)
                {
                    m_client.ChatSend(session, text);
                }
            }
            this.txtSend.Focus();
        }


        /// <summary>
        /// Ends the selected row's session, or the first session when no valid row is selected;
        /// index stays 0 in that fallback case to match m_sessions[0].
        /// </summary>
        private void btnEnd_Click(object sender, EventArgs e)
        {
            RtcSession session = null;
            int index = 0;
            if ((lbName.SelectedIndex >= 0) && (lbName.SelectedIndex < this.m_sessions.Count))
            {
                session = m_sessions[lbName.SelectedIndex];
                index = lbName.SelectedIndex;
            }
            else if (this.m_sessions.Count > 0)
            {
                session = m_sessions[0];
            }
            if (session != null)
            {
                this.m_client.RtcSessionStop(session);
                this.m_sessions.Remove(session);
                this.lbStatus.Items.RemoveAt(index);
                this.lbName.Items.RemoveAt(index);
                // When no chat sessions remain, the conversation is cleared and the window hidden,
                // as in SessionStateChange.
                if (this.m_sessions.Count == 0)
                {
                    this.m_msgList.Clear();
                    this.lbChat.Items.Clear();
                    this.Hide();
                }
            }
        }

        /// <summary>
        /// The local sender name shown on outbound lines; it is set once in frmChat_Load and stays
        /// empty if Client is unset at load.
        /// </summary>
        string myName = string.Empty;
        /// <summary>
        /// The name comes from CurrentUser.Name; if that is empty, the device number is used, as
        /// "Contact - number" when a contact with a non-empty name matches it.
        /// </summary>
        private void frmChat_Load(object sender, EventArgs e)
        {
            if (m_client != null)
            {
                myName = m_client.CurrentUser.Name;
                if (string.IsNullOrEmpty(myName))
                {
                    DeviceDescriptor dev = m_client.CurrentDevice;
                    if (dev != null)
                    {
                        ContactItem item = m_client.FindContactByPhone(dev.Number);
                        if ((item != null) && (!string.IsNullOrEmpty(item.Name.ToString())))
                        {
                            myName = string.Format("{0} - {1}", item.Name.ToString(), dev.Number);
                        }
                        else
                        {
                            myName = dev.Number;
                        }
                    }
                }
            }
            this.txtSend.Focus();
        }

        /// <summary>
        /// Single-shot tick. Clearing and re-adding every item makes the owner-drawn list measure
        /// each row again at the new width; the selection index is restored afterwards.
        /// </summary>
        private void tmrResize_Tick(object sender, EventArgs e)
        {
            tmrResize.Enabled = false;
            if (resize)
            {
                resize = false;
                this.lbChat.SuspendLayout();
                int select = this.lbChat.SelectedIndex;
                this.lbChat.Items.Clear();
                for (int i = 0; i < this.m_msgList.Count; i++)
                {
                    this.lbChat.Items.Add(this.m_msgList[i]);

                }
                this.lbChat.SelectedIndex = select;
                this.lbChat.ResumeLayout();
                this.lbChat.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-built layout. lbChat's OwnerDrawVariable mode routes its painting and per-row
        /// heights through lbChat_DrawItem and lbChat_MeasureItem, and the Send, End, Load and
        /// timer handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChat));
            this.elHeaderButton1 = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
            this.elHeaderButton2 = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
            this.rpChat = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.lbChat = new System.Windows.Forms.ListBox();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.txtSend = new System.Windows.Forms.TextBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.btnEnd = new System.Windows.Forms.Button();
            this.lbStatus = new Draterio.Windows.Forms.EntryLib.v1.ELListBox();
            this.lbName = new Draterio.Windows.Forms.EntryLib.v1.ELListBox();
            this.ilButtons = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tmrResize = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.rpChat)).BeginInit();
            this.rpChat.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbName)).BeginInit();
            this.SuspendLayout();
            //
            // elHeaderButton1
            //
            this.elHeaderButton1.BackgroundStyle.GradientAngle = 45F;
            this.elHeaderButton1.ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.elHeaderButton1.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.elHeaderButton1.Key = "elHeaderButton1";
            //
            // elHeaderButton2
            //
            this.elHeaderButton2.BackgroundStyle.GradientAngle = 45F;
            this.elHeaderButton2.ForegroundImageStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image1")));
            this.elHeaderButton2.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.elHeaderButton2.Key = "elHeaderButton2";
            //
            // rpChat
            //
            this.rpChat.ContainerStyle.BackgroundImageStyle.Image = global::TorvoTix.CtiClient.Properties.Resources.WindowBack;
            this.rpChat.ContainerStyle.BackgroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rpChat.ContainerStyle.BackgroundStyle.GradientAngle = 0F;
            this.rpChat.ContainerStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(22, 22, 49);
            this.rpChat.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(51, 51, 85);
            this.rpChat.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.rpChat.Controls.Add(this.lbChat);
            this.rpChat.Controls.Add(this.pnlBottom);
            this.rpChat.Controls.Add(this.pnlTop);
            resources.ApplyResources(this.rpChat, "rpChat");
            this.rpChat.Expanded = true;
            this.rpChat.FooterStyle.BackgroundStyle.GradientAngle = 0F;
            this.rpChat.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.rpChat.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpChat.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
            this.rpChat.FooterStyle.Visible = false;
            this.rpChat.HeaderStyle.ButtonStyle.Buttons.Add(this.elHeaderButton1);
            this.rpChat.HeaderStyle.ButtonStyle.Buttons.Add(this.elHeaderButton2);
            this.rpChat.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.rpChat.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
            this.rpChat.HeaderStyle.Height = 24;
            this.rpChat.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text4");
            this.rpChat.HeaderStyle.Visible = false;
            this.rpChat.Name = "rpChat";
            this.rpChat.Click += new System.EventHandler(this.rpChat_Click);
            //
            // lbChat
            //
            this.lbChat.BackColor = System.Drawing.Color.FromArgb(22, 22, 49);
            resources.ApplyResources(this.lbChat, "lbChat");
            this.lbChat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbChat.ForeColor = System.Drawing.Color.Gainsboro;
            this.lbChat.FormattingEnabled = true;
            this.lbChat.Name = "lbChat";
            //
            // pnlBottom
            //
            this.pnlBottom.BackColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.pnlBottom.Controls.Add(this.btnSend);
            this.pnlBottom.Controls.Add(this.txtSend);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            //
            // btnSend
            //
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.FlatAppearance.BorderSize = 0;
            this.rpChat.SetFooterHintText(this.btnSend, "Send Message");
            this.btnSend.Name = "btnSend";
            this.toolTip1.SetToolTip(this.btnSend, resources.GetString("btnSend.ToolTip"));
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            //
            // txtSend
            //
            this.txtSend.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.txtSend, "txtSend");
            this.txtSend.Name = "txtSend";
            //
            // pnlTop
            //
            this.pnlTop.BackColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.pnlTop.Controls.Add(this.btnEnd);
            this.pnlTop.Controls.Add(this.lbStatus);
            this.pnlTop.Controls.Add(this.lbName);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.Name = "pnlTop";
            //
            // btnEnd
            //
            resources.ApplyResources(this.btnEnd, "btnEnd");
            this.btnEnd.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnEnd.Name = "btnEnd";
            this.toolTip1.SetToolTip(this.btnEnd, resources.GetString("btnEnd.ToolTip"));
            this.btnEnd.UseVisualStyleBackColor = true;
            this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
            //
            // lbStatus
            //
            this.lbStatus.ContainerStyle.BackgroundStyle.GradientAngle = 0F;
            this.lbStatus.ContainerStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(22, 22, 49);
            this.lbStatus.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(51, 51, 85);
            this.lbStatus.ContainerStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbStatus.ContainerStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.lbStatus.ContainerStyle.BorderStyle.BorderColor = System.Drawing.Color.Gainsboro;
            this.lbStatus.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.lbStatus.Expanded = true;
            this.lbStatus.FooterStyle.BackgroundStyle.GradientAngle = 0F;
            this.lbStatus.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.lbStatus.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbStatus.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
            this.lbStatus.FooterStyle.TextStyle.Text = resources.GetString("resource.Text");
            this.lbStatus.FooterStyle.Visible = false;
            this.lbStatus.HeaderStyle.BackgroundStyle.GradientAngle = 0F;
            this.lbStatus.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.FromArgb(22, 22, 49);
            this.lbStatus.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.FromArgb(51, 51, 85);
            this.lbStatus.HeaderStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbStatus.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.lbStatus.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbStatus.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
            this.lbStatus.HeaderStyle.Height = 24;
            this.lbStatus.HeaderStyle.TextStyle.ForeColor = System.Drawing.Color.Gainsboro;
            this.lbStatus.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text1");
            this.lbStatus.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.lbStatus.ItemForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.lbStatus, "lbStatus");
            this.lbStatus.Name = "lbStatus";
            //
            // lbName
            //
            this.lbName.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
            this.lbName.ContainerStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbName.ContainerStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.lbName.ContainerStyle.BorderStyle.BorderColor = System.Drawing.Color.Gainsboro;
            this.lbName.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.lbName.Expanded = true;
            this.lbName.FooterStyle.BackgroundStyle.GradientAngle = 0F;
            this.lbName.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.lbName.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbName.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
            this.lbName.FooterStyle.TextStyle.Text = resources.GetString("resource.Text2");
            this.lbName.FooterStyle.Visible = false;
            this.lbName.HeaderStyle.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbName.HeaderStyle.BackgroundStyle.SolidColor = System.Drawing.Color.DimGray;
            this.lbName.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.lbName.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
            this.lbName.HeaderStyle.Height = 24;
            this.lbName.HeaderStyle.TextStyle.BackColor = System.Drawing.Color.DimGray;
            this.lbName.HeaderStyle.TextStyle.ForeColor = System.Drawing.Color.Gainsboro;
            this.lbName.HeaderStyle.TextStyle.Text = resources.GetString("resource.Text3");
            this.lbName.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.lbName.ItemForeColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            //
            // ilButtons
            //
            this.ilButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilButtons.ImageStream")));
            this.ilButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilButtons.Images.SetKeyName(0, "IM - Send.png");
            this.ilButtons.Images.SetKeyName(1, "IM - End.png");
            //
            // tmrResize
            //
            this.tmrResize.Tick += new System.EventHandler(this.tmrResize_Tick);
            //
            // frmChat
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rpChat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmChat";
            this.Load += new System.EventHandler(this.frmChat_Load);
            ((System.ComponentModel.ISupportInitialize)(this.rpChat)).EndInit();
            this.rpChat.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbName)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
