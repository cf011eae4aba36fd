/*
 * Shows a one-to-one chat: the other party's picture and a status line at the top, a read-only
 * history, and a typing line with Send. The owner sets Chat, CtiClient, OtherParty and optionally
 * settings. It then drives the window through ChatAccepted, ChatDeclined, ChatEnd, RemoteActive,
 * RemoteIdle and ReceiveMessage. Incoming and outgoing text both go through AddLine, and
 * SaveSession writes the history text to a file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CtiClientCommon;
using TorvoTix.QuickMessage;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// One-to-one instant message window of ChatClient: the conversation, a line to type in and
	/// Send. While waiting for the other party to accept, typing is off; the other party's
	/// activity shows in the status line.
	/// </summary>
	public class frmChat2 : Form, IfrmSSChat
	{
		private readonly TextBox txtHistory = new TextBox();
		private readonly TextBox txtMessage = new TextBox();
		private readonly Button btnSend = new Button();
		private readonly Label lblStatus = new Label();
		private readonly PictureBox picOther = new PictureBox();
		private QMsgUser m_other;
		/// <summary>
		/// With settings null, popping up on a new message and sending on Enter are both treated as
		/// on.
		/// </summary>
		internal IMSettings settings;

		public frmChat2(bool waitForAccept)
		{
			ClientSize = new Size(360, 300);
			picOther.SetBounds(8, 8, 48, 48);
			picOther.SizeMode = PictureBoxSizeMode.Zoom;
			lblStatus.SetBounds(64, 8, 288, 20);
			txtHistory.SetBounds(8, 62, 344, 190);
			txtHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtHistory.Multiline = true;
			txtHistory.ReadOnly = true;
			txtHistory.ScrollBars = ScrollBars.Vertical;
			txtMessage.SetBounds(8, 262, 263, 28);
			txtMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtMessage.KeyDown += new KeyEventHandler(txtMessage_KeyDown);
			btnSend.SetBounds(277, 262, 75, 28);
			btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnSend.Text = "Send";
			btnSend.Click += delegate { SendText(); };
			Controls.AddRange(new Control[] { picOther, lblStatus, txtHistory, txtMessage, btnSend });
			txtMessage.Enabled = btnSend.Enabled = !waitForAccept;
		}

		public ChatClient Chat { get; set; }

		public ICtiClient CtiClient { get; set; }

		public QMsgUser OtherParty
		{
			get { return m_other; }
			set
			{
				m_other = value;
				// The title becomes "Name / UserName", or just the name when UserName is empty. A
				// non-null user is expected.
				Text = string.IsNullOrEmpty(value.UserName) ? value.Name : value.Name + " / " + value.UserName;
			}
		}

		public Image OtherPartyImage
		{
			get { return picOther.Image; }
			set { picOther.Image = value; }
		}

		public void ChatAccepted()
		{
			txtMessage.Enabled = btnSend.Enabled = true;
			lblStatus.Text = "Connected";
			txtMessage.Focus();
		}

		public void ChatDeclined()
		{
			txtMessage.Enabled = btnSend.Enabled = false;
			lblStatus.Text = "Declined";
		}

		public void ChatEnd()
		{
			txtMessage.Enabled = btnSend.Enabled = false;
			lblStatus.Text = "Ended";
		}

		public void RemoteActive(QMsgUser user)
		{
			lblStatus.Text = "Active";
		}

		public void RemoteIdle(QMsgUser user)
		{
			lblStatus.Text = "Idle";
		}

		public void ReceiveMessage(QMsgMessage msg)
		{
			AddLine(m_other != null ? m_other.Name : string.Empty, msg.Text);
			if (settings == null || settings.PopOnMessage)
			{
				// A minimized window is restored before Activate, so the new line is visible.
				if (WindowState == FormWindowState.Minimized)
					WindowState = FormWindowState.Normal;
				Activate();
			}
		}

		public void SaveSession(string fileName)
		{
			// Writes the history text as shown, timestamps included, and replaces any existing
			// file.
			File.WriteAllText(fileName, txtHistory.Text);
		}

		private void SendText()
		{
			string text = txtMessage.Text;
			// Nothing is sent for empty text or before Chat and OtherParty are set. The typed text
			// then stays in the box.
			if (text.Length == 0 || Chat == null || m_other == null)
				return;
			Chat.SendMessage(m_other, text);
			// Own lines are labelled with the current extension, or with nothing when CtiClient is
			// not set.
			AddLine(CtiClient != null ? CtiClient.CurrentExtension : string.Empty, text);
			txtMessage.Clear();
		}

		private void AddLine(string from, string text)
		{
			// {0:t} is the current culture's short time pattern, so each line reads [time] sender:
			// text and ends with a line break.
			txtHistory.AppendText(string.Format("[{0:t}] {1}: {2}{3}", DateTime.Now, from, text, Environment.NewLine));
		}

		private void txtMessage_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && (settings == null || settings.SendOnEnter))
			{
				// Suppressing the key press keeps Enter from reaching the single-line box after
				// the text is sent.
				e.SuppressKeyPress = true;
				SendText();
			}
		}
	}
}
