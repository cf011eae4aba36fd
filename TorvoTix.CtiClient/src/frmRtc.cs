/*
 * Shows the live sessions in a borderless window as two parallel list boxes, one with peer names
 * and one with localized states. Invite starts a session through m_client, adds its rows and
 * updates the shared MRU. Incoming SessionStateChange and MemberUpdate calls find rows by
 * SessionId. The Share, Whiteboard and End buttons act on the selected session, or on the first
 * one when nothing valid is selected. The window hides when Close is clicked or when the last
 * session is removed, and m_client must be set before any action that uses it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Draterio.Windows.Forms.EntryLib.v1;
using ElriNia;
using Constants;
using TorvoTix.Controls;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	public class frmRtc : System.Windows.Forms.Form
	{
		private IContainer components;
		private ELRichPanel rpRtc;
		private ELButton btnEnd;
		private ELButton btnShare;
		private ELButton btnWB;
		private ELListBox lbStatus;
		private ELListBox lbName;
		/// <summary>
		/// Invite, AddShare, AddWhiteboard, EndSession and the Close button dereference this
		/// without a null check, so it must be assigned through Client first.
		/// </summary>
		internal ICtiClient m_client;
		/// <summary>
		/// Sessions, lbName.Items and lbStatus.Items are parallel lists: entry i of each describes
		/// the same session, so every add or remove must touch all three at the same index.
		/// </summary>
		internal List<RtcSession> m_sessions = new List<RtcSession>();
		/// <summary>
		/// Grab point in panel coordinates while a header drag is in progress; Point.Empty means no
		/// drag, so a press exactly at (0,0) starts none.
		/// </summary>
		private Point MyMousePosition = Point.Empty;
		/// <summary>
		/// Maps each state to the localized text shown in lbStatus, with one lookup per AddSession
		/// or state change.
		/// </summary>
		private Dictionary<RtcSessionState, string> StateStrings = new Dictionary<RtcSessionState,string>();
		private Dictionary<RtcSessionType, string> TypeStrings = new Dictionary<RtcSessionType, string>();

		public frmRtc()
		{
			InitializeComponent();

			// The form has FormBorderStyle.None, so these panel handlers are its only means of
			// dragging, minimizing and closing; Click is wired separately in InitializeComponent.
			this.rpRtc.MouseMove += this.rpRtc_MouseMove;
			this.rpRtc.MouseDown += this.rpRtc_MouseDown;
			this.rpRtc.HeaderButtonClick += this.rpRtc_HeaderButtonClick;

			// Every state a session can report needs an entry here, because AddSession and
			// SessionStateChange index this dictionary directly and throw on a missing key.
			StateStrings.Add(RtcSessionState.Idle, Constants.Strings.GetString("RtcIdle"));
			StateStrings.Add(RtcSessionState.InProgress, Constants.Strings.GetString("RtcInProgress"));
			StateStrings.Add(RtcSessionState.Disconnected, Constants.Strings.GetString("RtcDisconnected"));
			StateStrings.Add(RtcSessionState.Incoming, Constants.Strings.GetString("RtcIncoming"));
			StateStrings.Add(RtcSessionState.Connected, Constants.Strings.GetString("RtcConnected"));
			StateStrings.Add(RtcSessionState.Answering, Constants.Strings.GetString("RtcAnswering"));

			TypeStrings.Add(RtcSessionType.Application, Constants.Strings.GetString("RtcAppSharing"));
			TypeStrings.Add(RtcSessionType.Chat, Constants.Strings.GetString("RtcChat"));
			TypeStrings.Add(RtcSessionType.Whiteboard, Constants.Strings.GetString("RtcWhiteboard"));

			// Keeping the two selections equal means SelectedIndex on either box names the same
			// session in m_sessions.
			lbName.SelectedIndexChanged += this.lbName_SelectedIndexChanged;
			lbStatus.SelectedIndexChanged += this.lbStatus_SelectedIndexChanged;
		}

		private void lbStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The inequality check stops the two handlers from setting each other's index back and
			// forth.
			if (lbName.SelectedIndex != lbStatus.SelectedIndex)
				lbName.SelectedIndex = lbStatus.SelectedIndex;
		}

		private void lbName_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lbName.SelectedIndex != lbStatus.SelectedIndex)
				lbStatus.SelectedIndex = lbName.SelectedIndex;
		}

		private void rpRtc_MouseMove(object sender, MouseEventArgs e)
		{
			// The form moves with the cursor, so e.X minus the grab X is the drift since the last
			// move. Grabbed at (50,10) with the mouse now at (53,12), the form shifts by (3,2) and
			// the grab point is back under the cursor.
			if (e.Button == MouseButtons.Left && MyMousePosition != Point.Empty)
				this.Location = new Point(Location.X + (e.X - MyMousePosition.X), Location.Y + (e.Y - MyMousePosition.Y));
		}

		/// <summary>
		/// Records a grab point only for a left press inside the header band, which is 24 pixels
		/// high in InitializeComponent and lies outside both header buttons. A press at (30,10)
		/// sets the grab point, while a press at (30,40) is below the band and clears it, so later
		/// moves do nothing.
		/// </summary>
		private void rpRtc_MouseDown(object sender, MouseEventArgs e)
		{
			// Check if the left button is pressed in the header
			ELRichPanel panel = (ELRichPanel)sender;
			// sender is always rpRtc because this handler is attached only to that panel, so the
			// two references are interchangeable.
			if (e.Y < rpRtc.HeaderStyle.Height && e.Button == MouseButtons.Left)
			{
				// Check if the mouse position is not in any of the buttons
				bool drag = true;
				foreach (Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton button in panel.HeaderStyle.ButtonStyle.Buttons)
				{
					// Presses on Close or Minimize must reach HeaderButtonClick instead of
					// starting a drag.
					if (button.Bounds.Contains(e.X, e.Y))
						drag = false;
				}
				if (drag)
					MyMousePosition = new Point(e.X, e.Y);
				else
					MyMousePosition = Point.Empty;
			}
			else
				MyMousePosition = Point.Empty;
		}

		public ICtiClient Client
		{
			get { return m_client; }
			set { m_client = value; }
		}
		/// <summary>
		/// Returns the live list itself, so anything added or removed through it without the
		/// matching list-box change breaks the index alignment.
		/// </summary>
		public List<RtcSession> Sessions { get { return m_sessions; } }

		/// <summary>
		/// Restoring comes before Show or BringToFront, so a minimized window returns at its normal
		/// size.
		/// </summary>
		internal void EnsureVisible()
		{
			// Restore if neccesary
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			// Show or bring to the front
			if(!this.Visible)
			{
				this.Show();
			}
			else
			{
				this.BringToFront();
			}
		}

		/// <summary>
		/// Appends to the end of all three lists, so the new session's index equals the old Count
		/// in each; a repeated SessionId is not rejected and gets its own row.
		/// </summary>
		public void AddSession(RtcSession session)
		{
			m_sessions.Add(session);
			// session.Member is dereferenced directly, so it must be non-null when a session is
			// added.
			string name = session.Member.Name;
			// The label falls back from the member name to the destination, then to the member
			// info.
			if (string.IsNullOrEmpty(name))
				if (string.IsNullOrEmpty(session.Destination))
					name = session.Member.Info;
				else
					name = session.Destination;
			ELListBoxItem item = new ELListBoxItem(name);
			lbName.Items.Add(item);
			item = new ELListBoxItem(StateStrings[session.State]);
			lbStatus.Items.Add(item);
		}

		public void Invite(string dest, RtcSessionType type)
		{
			// Check if the destination is empty
			if (string.IsNullOrEmpty(dest))
			{
				// If empty, let them choose an endpoint
				frmRmtChoose choose = new frmRmtChoose();
				// The chooser gets the client before it is shown, is topmost and is modal with
				// this form as owner, so Invite blocks until it closes.
				choose.Setup(m_client);
				choose.TopMost = true;
				DialogResult result = choose.ShowDialog(this);
				// A cancelled chooser leaves dest empty, so no session is started.
				if (result == DialogResult.OK)
					dest = choose.SelectedParty;
			}
			// If still not empty, start the session
			if (!string.IsNullOrEmpty(dest))
			{
				// Start the session
				RtcSession session = m_client.SharingStart(dest, type);
				// A null session leaves both the list and the MRU untouched. The MRU holds each
				// party once, newest first, at most 20: re-inviting the party at position 5 moves
				// it to 0.
				if (session != null)
				{
					// Add the session to the list
					AddSession(session);
					// Remove from MRU if in MRU already
					if (m_client.CurSettings.SharedMru.IndexOf(dest) >= 0)
						m_client.CurSettings.SharedMru.Remove(dest);
					// Insert into the MRU string
					m_client.CurSettings.SharedMru.Insert(0, dest);
					// Check for max MRU size
					while (m_client.CurSettings.SharedMru.Count > 20)
						m_client.CurSettings.SharedMru.RemoveAt(20);
				}
			}
		}

		/// <summary>
		/// Matches by SessionId, stores the new state and drops the row once the session is
		/// Disconnected or Idle; the window hides when the last row goes.
		/// </summary>
		internal void SessionStateChange(RtcSession session)
		{
			// Matching is by SessionId, not by reference, because the incoming object may be a
			// different instance; an unknown id changes nothing. With rows A, B, C and B
			// disconnecting at i=1, index 1 is removed from all three lists and A and C stay at 0
			// and 1.
			for (int i = 0; i < m_sessions.Count; i++)
			{
				RtcSession dlgSession = m_sessions[i];
				if (session.SessionId == dlgSession.SessionId)
				{
					lbStatus.Items[i].Value = StateStrings[session.State];
					// Copies the state into the stored instance, because that is the object later
					// handed to SharingAddApp, SharingAddWhiteboard and RtcSessionStop.
					dlgSession.State = session.State;
					// If the session finished, close it
					if (session.State == RtcSessionState.Disconnected ||
						session.State == RtcSessionState.Idle)
					{
						lbName.Items.RemoveAt(i);
						lbStatus.Items.RemoveAt(i);
						m_sessions.RemoveAt(i);
						if (m_sessions.Count == 0)
							Hide();
						// Removing an entry shifts the later indices down, so the loop must stop
						// here.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the stored member of the first session with that id. The label changes only
		/// when the new name is non-empty, so an empty name keeps the fallback label chosen in
		/// AddSession.
		/// </summary>
		internal void MemberUpdate(RtcMember member)
		{
			for (int i = 0; i < m_sessions.Count; i++)
			{
				RtcSession dlgSession = m_sessions[i];
				if (dlgSession.SessionId == member.SessionId)
				{
					dlgSession.Member = member;
					if (!string.IsNullOrEmpty(member.Name) && !member.Name.Equals(lbName.Items[i]))
					{
						lbName.Items[i].Value = member.Name;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Keys are the strings assigned to the two header buttons in InitializeComponent, so
		/// renaming a key there silently disables the matching branch here.
		/// </summary>
		void rpRtc_HeaderButtonClick(object sender, Draterio.Windows.Forms.EntryLib.v1.ELHeaderButtonClickEventArgs e)
		{
			// Close stops every session and empties all three lists together before hiding.
			if (e.ELHeaderButton.Key.Equals("Close"))
			{
				// Stop all the sessions
				foreach (RtcSession session in m_sessions)
				{
					// Each session is stopped through the client while the list is still intact,
					// and the list is cleared only after the loop, so the enumeration is not
					// modified mid-way.
					m_client.RtcSessionStop(session);
				}
				// Remove all the session references
				m_sessions.Clear();
				// Remove all the list items
				lbName.Items.Clear();
				lbStatus.Items.Clear();
				// Hide the form
				Hide();
			}
			// A separate if rather than else-if, though at most one key can match.
			if (e.ELHeaderButton.Key.Equals("Minimize"))
				WindowState = FormWindowState.Minimized;
		}

		void rpRtc_Click(object sender, EventArgs e)
		{
		}

		public void AddShare()
		{
			// Get the current session
			RtcSession session = null;
			// Without a valid selection the first session is used; with no sessions nothing is
			// sent.
			if (lbName.SelectedIndex >= 0 && lbName.SelectedIndex < m_sessions.Count)
				session = m_sessions[lbName.SelectedIndex];
			else if (m_sessions.Count > 0)
				session = m_sessions[0];
			// If we have a session
			if (session != null)
			{
				m_client.SharingAddApp(session);
			}
		}

		void btnShare_Click(object sender, EventArgs e)
		{
			AddShare();
		}

		/// <summary>
		/// Uses the same selection rule as AddShare: a valid selected index first, then session 0,
		/// then nothing.
		/// </summary>
		public void AddWhiteboard()
		{
			// Get the current session
			RtcSession session = null;
			if (lbName.SelectedIndex >= 0 && lbName.SelectedIndex < m_sessions.Count)
				session = m_sessions[lbName.SelectedIndex];
			else if (m_sessions.Count > 0)
				session = m_sessions[0];
			// If we have a session
			if (session != null)
			{
				m_client.SharingAddWhiteboard(session);
			}
		}

		void btnWB_Click(object sender, EventArgs e)
		{
			AddWhiteboard();
		}

		public void EndSession()
		{
			// Get the current session
			RtcSession session = null;
			// On the fallback i stays 0, the index of m_sessions[0], so the list items removed
			// still belong to the stopped session.
			int i = 0;
			if (lbName.SelectedIndex >= 0 && lbName.SelectedIndex < m_sessions.Count)
			{
				session = m_sessions[lbName.SelectedIndex];
				i = lbName.SelectedIndex;
			}
			else if (m_sessions.Count > 0)
				session = m_sessions[0];
			// If we have a session
			if (session != null)
			{
				// The session is stopped before its rows are removed. Removal is by reference for
				// m_sessions and by index i for the list boxes, which match because of the
				// parallel-list rule.
				m_client.RtcSessionStop(session);
				m_sessions.Remove(session);
				lbStatus.Items.RemoveAt(i);
				lbName.Items.RemoveAt(i);
				// Hides only when the window is already visible, so ending the last session of a
				// hidden window has no further effect.
				if (m_sessions.Count == 0 && this.Visible)
					Hide();
			}
		}

		void btnEnd_Click(object sender, EventArgs e)
		{
			EndSession();
		}

		#region Designer Generated

		/// <summary>
		/// Disposes designer-owned components only on an explicit Dispose, then lets Form release
		/// its child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the panel with two header buttons keyed Close and Minimize and a 24-pixel header
		/// that MouseDown uses to detect drags. The form's BackColor equals its TransparencyKey, so
		/// the form surface behind the panel is drawn see-through.
		/// </summary>
		private void InitializeComponent()
		{
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle1 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape1 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle1 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle1 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent1 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle2 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle2 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton headerButton1 = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent2 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton headerButton2 = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles editorButtonStateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle editorButtonStateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.EditorButtonStateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent3 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent4 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle2 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape2 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle3 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle3 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRtc));
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent5 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle4 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle4 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent6 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.ContainerStyle containerStyle3 = new Draterio.Windows.Forms.EntryLib.v1.ContainerStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle13 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape3 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle5 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle14 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle5 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle15 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent7 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.HeaderStyle headerStyle6 = new Draterio.Windows.Forms.EntryLib.v1.HeaderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle16 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle headerButtonStyle6 = new Draterio.Windows.Forms.EntryLib.v1.HeaderButtonStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle17 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent8 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle18 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape4 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle1 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle4 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent9 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle19 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape5 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles2 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle5 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle7 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle8 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent10 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle backgroundImageStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle paintStyle20 = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle borderStyle6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape borderShape6 = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderShape();
			Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle foregroundImageStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.ForegroundImageStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles stateStyles3 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyles();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle9 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle10 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle stateStyle12 = new Draterio.Windows.Forms.EntryLib.v1.Common.StateStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle textStyle11 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextStyle();
			Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent textIndent11 = new Draterio.Windows.Forms.EntryLib.v1.Common.TextIndent();
			this.rpRtc = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
			this.lbStatus = new Draterio.Windows.Forms.EntryLib.v1.ELListBox();
			this.lbName = new Draterio.Windows.Forms.EntryLib.v1.ELListBox();
			this.btnWB = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.btnShare = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			this.btnEnd = new Draterio.Windows.Forms.EntryLib.v1.ELButton();
			((System.ComponentModel.ISupportInitialize)(this.rpRtc)).BeginInit();
			this.rpRtc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lbStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lbName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnWB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnShare)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnEnd)).BeginInit();
			this.SuspendLayout();
			// 
			// rpRtc
			// 
			this.rpRtc.BackColor = System.Drawing.Color.Transparent;
			containerStyle1.BackgroundImageStyle = backgroundImageStyle1;
			paintStyle1.GradientAngle = 45F;
			containerStyle1.BackgroundStyle = paintStyle1;
			borderStyle1.BorderShape = borderShape1;
			containerStyle1.BorderStyle = borderStyle1;
			this.rpRtc.ContainerStyle = containerStyle1;
			this.rpRtc.Controls.Add(this.lbStatus);
			this.rpRtc.Controls.Add(this.lbName);
			this.rpRtc.Controls.Add(this.btnWB);
			this.rpRtc.Controls.Add(this.btnShare);
			this.rpRtc.Controls.Add(this.btnEnd);
			resources.ApplyResources(this.rpRtc, "rpRtc");
			this.rpRtc.Expanded = true;
			headerStyle1.BackgroundImageStyle = backgroundImageStyle2;
			paintStyle2.GradientAngle = 45F;
			headerStyle1.BackgroundStyle = paintStyle2;
			headerStyle1.ButtonStyle = headerButtonStyle1;
			paintStyle3.GradientAngle = 0F;
			paintStyle3.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle3.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
			headerStyle1.FlashStyle = paintStyle3;
			headerStyle1.ForegroundImageStyle = foregroundImageStyle1;
			textStyle1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle1.TextIndent = textIndent1;
			headerStyle1.TextStyle = textStyle1;
			this.rpRtc.FooterStyle = headerStyle1;
			headerStyle2.BackgroundImageStyle = backgroundImageStyle3;
			headerStyle2.BackgroundStyle = paintStyle4;
			paintStyle5.GradientAngle = 45F;
			headerButton1.BackgroundStyle = paintStyle5;
			foregroundImageStyle2.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle9.Image")));
			foregroundImageStyle2.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			headerButton1.ForegroundImageStyle = foregroundImageStyle2;
			headerButton1.Key = "Close";
			editorButtonStateStyles1.DisabledStyle = editorButtonStateStyle1;
			editorButtonStateStyles1.HoverStyle = editorButtonStateStyle2;
			editorButtonStateStyles1.PressedStyle = editorButtonStateStyle3;
			headerButton1.StateStyles = editorButtonStateStyles1;
			textStyle2.TextIndent = textIndent2;
			headerButton1.TextStyle = textStyle2;
			paintStyle6.GradientAngle = 45F;
			headerButton2.BackgroundStyle = paintStyle6;
			foregroundImageStyle3.Image = ((System.Drawing.Image)(resources.GetObject("foregroundImageStyle10.Image")));
			foregroundImageStyle3.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			headerButton2.ForegroundImageStyle = foregroundImageStyle3;
			headerButton2.Key = "Minimize";
			editorButtonStateStyles2.DisabledStyle = editorButtonStateStyle4;
			editorButtonStateStyles2.HoverStyle = editorButtonStateStyle5;
			editorButtonStateStyles2.PressedStyle = editorButtonStateStyle6;
			headerButton2.StateStyles = editorButtonStateStyles2;
			textStyle3.TextIndent = textIndent3;
			headerButton2.TextStyle = textStyle3;
			headerButtonStyle2.Buttons.Add(headerButton1);
			headerButtonStyle2.Buttons.Add(headerButton2);
			headerStyle2.ButtonStyle = headerButtonStyle2;
			paintStyle7.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle7.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
			headerStyle2.FlashStyle = paintStyle7;
			headerStyle2.ForegroundImageStyle = foregroundImageStyle4;
			headerStyle2.Height = 24;
			resources.ApplyResources(textStyle4, "textStyle11");
			textStyle4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle4.TextIndent = textIndent4;
			headerStyle2.TextStyle = textStyle4;
			this.rpRtc.HeaderStyle = headerStyle2;
			this.rpRtc.Name = "rpRtc";
			this.rpRtc.Click += new System.EventHandler(this.rpRtc_Click);
			// 
			// lbStatus
			// 
			this.lbStatus.BackColor = System.Drawing.Color.Transparent;
			containerStyle2.BackgroundImageStyle = backgroundImageStyle4;
			paintStyle8.GradientAngle = 45F;
			containerStyle2.BackgroundStyle = paintStyle8;
			borderStyle2.BorderShape = borderShape2;
			containerStyle2.BorderStyle = borderStyle2;
			this.lbStatus.ContainerStyle = containerStyle2;
			this.lbStatus.Expanded = true;
			headerStyle3.BackgroundImageStyle = backgroundImageStyle5;
			paintStyle9.GradientAngle = 0F;
			paintStyle9.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			paintStyle9.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			headerStyle3.BackgroundStyle = paintStyle9;
			headerStyle3.ButtonStyle = headerButtonStyle3;
			paintStyle10.GradientAngle = 0F;
			paintStyle10.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle10.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
			headerStyle3.FlashStyle = paintStyle10;
			headerStyle3.ForegroundImageStyle = foregroundImageStyle5;
			resources.ApplyResources(textStyle5, "textStyle1");
			textStyle5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle5.TextIndent = textIndent5;
			headerStyle3.TextStyle = textStyle5;
			headerStyle3.Visible = false;
			this.lbStatus.FooterStyle = headerStyle3;
			headerStyle4.BackgroundImageStyle = backgroundImageStyle6;
			headerStyle4.BackgroundStyle = paintStyle11;
			headerStyle4.ButtonStyle = headerButtonStyle4;
			paintStyle12.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle12.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
			headerStyle4.FlashStyle = paintStyle12;
			headerStyle4.ForegroundImageStyle = foregroundImageStyle6;
			headerStyle4.Height = 24;
			resources.ApplyResources(textStyle6, "textStyle2");
			textStyle6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle6.TextIndent = textIndent6;
			headerStyle4.TextStyle = textStyle6;
			this.lbStatus.HeaderStyle = headerStyle4;
			resources.ApplyResources(this.lbStatus, "lbStatus");
			this.lbStatus.Name = "lbStatus";
			// 
			// lbName
			// 
			this.lbName.BackColor = System.Drawing.Color.Transparent;
			containerStyle3.BackgroundImageStyle = backgroundImageStyle7;
			paintStyle13.GradientAngle = 45F;
			containerStyle3.BackgroundStyle = paintStyle13;
			borderStyle3.BorderShape = borderShape3;
			containerStyle3.BorderStyle = borderStyle3;
			this.lbName.ContainerStyle = containerStyle3;
			this.lbName.Expanded = true;
			headerStyle5.BackgroundImageStyle = backgroundImageStyle8;
			paintStyle14.GradientAngle = 0F;
			paintStyle14.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			paintStyle14.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			headerStyle5.BackgroundStyle = paintStyle14;
			headerStyle5.ButtonStyle = headerButtonStyle5;
			paintStyle15.GradientAngle = 0F;
			paintStyle15.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle15.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
			headerStyle5.FlashStyle = paintStyle15;
			headerStyle5.ForegroundImageStyle = foregroundImageStyle7;
			resources.ApplyResources(textStyle7, "textStyle3");
			textStyle7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle7.TextIndent = textIndent7;
			headerStyle5.TextStyle = textStyle7;
			headerStyle5.Visible = false;
			this.lbName.FooterStyle = headerStyle5;
			headerStyle6.BackgroundImageStyle = backgroundImageStyle9;
			headerStyle6.BackgroundStyle = paintStyle16;
			headerStyle6.ButtonStyle = headerButtonStyle6;
			paintStyle17.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			paintStyle17.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
			headerStyle6.FlashStyle = paintStyle17;
			headerStyle6.ForegroundImageStyle = foregroundImageStyle8;
			headerStyle6.Height = 24;
			resources.ApplyResources(textStyle8, "textStyle4");
			textStyle8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			textStyle8.TextIndent = textIndent8;
			headerStyle6.TextStyle = textStyle8;
			this.lbName.HeaderStyle = headerStyle6;
			resources.ApplyResources(this.lbName, "lbName");
			this.lbName.Name = "lbName";
			// 
			// btnWB
			// 
			this.btnWB.BackgroundImageStyle = backgroundImageStyle10;
			this.btnWB.BackgroundStyle = paintStyle18;
			borderStyle4.BorderShape = borderShape4;
			this.btnWB.BorderStyle = borderStyle4;
			foregroundImageStyle9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnWB.ForegroundImageStyle = foregroundImageStyle9;
			resources.ApplyResources(this.btnWB, "btnWB");
			this.btnWB.Name = "btnWB";
			stateStyles1.DisabledStyle = stateStyle1;
			stateStyles1.FocusStyle = stateStyle2;
			stateStyles1.HoverStyle = stateStyle3;
			stateStyles1.PressedStyle = stateStyle4;
			this.btnWB.StateStyles = stateStyles1;
			resources.ApplyResources(textStyle9, "textStyle5");
			textStyle9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle9.TextIndent = textIndent9;
			this.btnWB.TextStyle = textStyle9;
			this.btnWB.Click += new System.EventHandler(this.btnWB_Click);
			// 
			// btnShare
			// 
			this.btnShare.BackgroundImageStyle = backgroundImageStyle11;
			this.btnShare.BackgroundStyle = paintStyle19;
			borderStyle5.BorderShape = borderShape5;
			this.btnShare.BorderStyle = borderStyle5;
			foregroundImageStyle10.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnShare.ForegroundImageStyle = foregroundImageStyle10;
			resources.ApplyResources(this.btnShare, "btnShare");
			this.btnShare.Name = "btnShare";
			stateStyles2.DisabledStyle = stateStyle5;
			stateStyles2.FocusStyle = stateStyle6;
			stateStyles2.HoverStyle = stateStyle7;
			stateStyles2.PressedStyle = stateStyle8;
			this.btnShare.StateStyles = stateStyles2;
			resources.ApplyResources(textStyle10, "textStyle6");
			textStyle10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle10.TextIndent = textIndent10;
			this.btnShare.TextStyle = textStyle10;
			this.btnShare.Click += new System.EventHandler(this.btnShare_Click);
			// 
			// btnEnd
			// 
			this.btnEnd.BackgroundImageStyle = backgroundImageStyle12;
			this.btnEnd.BackgroundStyle = paintStyle20;
			borderStyle6.BorderShape = borderShape6;
			this.btnEnd.BorderStyle = borderStyle6;
			foregroundImageStyle11.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnEnd.ForegroundImageStyle = foregroundImageStyle11;
			resources.ApplyResources(this.btnEnd, "btnEnd");
			this.btnEnd.Name = "btnEnd";
			stateStyles3.DisabledStyle = stateStyle9;
			stateStyles3.FocusStyle = stateStyle10;
			stateStyles3.HoverStyle = stateStyle11;
			stateStyles3.PressedStyle = stateStyle12;
			this.btnEnd.StateStyles = stateStyles3;
			resources.ApplyResources(textStyle11, "textStyle7");
			textStyle11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			textStyle11.TextIndent = textIndent11;
			this.btnEnd.TextStyle = textStyle11;
			this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
			// 
			// frmRtc
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
			this.Controls.Add(this.rpRtc);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmRtc";
			this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
			((System.ComponentModel.ISupportInitialize)(this.rpRtc)).EndInit();
			this.rpRtc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lbStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lbName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnWB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnShare)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnEnd)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
