/*
 * Rebuilds the function-key toolbar and the parking-lot orbit panel from the client's settings,
 * passes log text to the log window and to the client, and handles incoming quick messages and
 * replies. The toolbar layout reads m_client's function keys and image size and adds the enabled
 * buttons. It then appends the More button, re-sorts that button's drop-down and reruns the
 * size-changed handler. Both message handlers move onto the UI thread with BeginInvoke before
 * touching controls or call entries, and can play a chime. A new message opens its own window,
 * while a reply marks the matching sent-message entry as answered.
 */
using System;
using System.IO;
using System.Text;

using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;

using Constants;
using CtiClientCommon;
using CtiClientCommon.CallConnect;
using CtiClientCommon.OutlookClient;
using CtiClientCommon.WebServices;



using Microsoft.Win32;

using TorvoTix;
using TorvoTix.UdpEvent;
using ElriNia;

namespace CtiConsole
{
	public partial class Form1 : Form, IConsoleForm
	{

		#region IConsoleForm Members

		#region Public Functions

		private void tabBlfs_Deselected(object sender, TabControlEventArgs e)
		{
			try
			{
				// Layouts are saved only when the speed-dial tab is being left and its panel
				// reports a change; clearing the flag afterwards stops the same layout from being
				// saved again on later tab switches.
				if (e.TabPage != null &&
					e.TabPage.Name == Strings.GetString("Speed_Dial") &&
					m_spdPanel.LayoutChanged)
				{
					SaveLayouts();
					m_spdPanel.LayoutChanged = false;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.tabBlfs_Deselected: {0}", ex.Message);
			}
		}

		private void LayoutButtons()
		{
			this.tsButtons.AutoSize = false;
			tsButtons.Items.Clear();
			ToolStripButton tsb;

			int height = 32;
			int width = 32;
			bool autoSize = false;
			ToolStripItemDisplayStyle style = ToolStripItemDisplayStyle.Image;

			AcceleratorKey[] keys = m_client.FunctionKeys;
			// ImageSize selects one of three layouts: 0 gives 16-pixel images on 24x24 image-only
			// buttons, 1 gives 24-pixel images on 40x40 buttons with text, and any other value
			// gives 32-pixel images on 51x51 buttons with text.
			if (m_client.ImageSize == 0)
			{
				tsButtons.Height = 32;
				height = 24;
				width = 24;
				autoSize = false;
				tsButtons.ImageScalingSize = new Size(16, 16);
				style = ToolStripItemDisplayStyle.Image;
			}
			else if (m_client.ImageSize == 1)
			{
				tsButtons.Height = 51;
				height = 40;
				width = 40;
				autoSize = true;
				tsButtons.ImageScalingSize = new Size(24, 24);
				style = ToolStripItemDisplayStyle.ImageAndText;
			}
			else
			{
				tsButtons.Height = 59;
				tsButtons.ImageScalingSize = new Size(32, 32);
				height = 51;
				width = 51;
				autoSize = true;
				style = ToolStripItemDisplayStyle.ImageAndText;
			}

			Font font = new Font(FontFamily.GenericSansSerif, 6.75f);
			Color fore = Color.Black;
			if (m_client.IsTypeB)
			{
				fore = Color.Black;
			}
			tsButtons.ForeColor = fore;

			for (int i = 0; i < keys.Length; i++)
			{
				// Keys whose Action is not a ToolStripButton are skipped entirely.
				if (keys[i].Action != null && keys[i].Action is ToolStripButton)
				{
					tsb = (ToolStripButton)keys[i].Action;
					tsb.Visible = keys[i].Enabled;
					// A Key of 0 means the key has no shortcut, so the tooltip shows only the
					// description; otherwise it reads like "shortcut - description". The headset
					// button takes its text from SetHeadsetText in both cases.
					if (keys[i].Key == 0)
					{
						if (tsb == btnHead)
						{
							SetHeadsetText();
						}
						else
						{
							tsb.ToolTipText = keys[i].Description;
						}
					}
					else
					{
						if (tsb == btnHead)
						{
							SetHeadsetText();
						}
						else
						{
							tsb.ToolTipText = keys[i].ToKeyString() + " - " + keys[i].Description;
						}
					}

					tsb.Height = height;
					tsb.AutoSize = autoSize;
					tsb.Width = width;
					tsb.DisplayStyle = style;
					
					tsb.Font = font;
					tsb.ForeColor = fore;
					if (keys[i].Enabled)
					{
						// Only enabled keys are put on the toolbar, and the headset button also
						// needs HasHeadset; because Items was cleared at the start, disabled
						// buttons drop off.
						if (tsb == btnHead)
						{
							if (m_client.HasHeadset)
							{
								tsButtons.Items.Add(tsb);
								tsButtons.AutoSize = true;
							}
						}
						else
						{
							tsButtons.Items.Add(tsb);
							tsButtons.AutoSize = true;
						}
					}
				}
			}
			btnMore.Height = height;
			btnMore.AutoSize = autoSize;
			btnMore.Width = width;
			btnMore.DisplayStyle = style;
			btnMore.ForeColor = fore;
			// The More button is always added last, after every key button.
			tsButtons.Items.Add(btnMore);

			if (m_client.CtiMode)
			{
				btnSwitch.Image = bmpCti;
			}
			else
			{
				btnSwitch.Image = bmpSoft;
			}

			// The drop-down items are copied out, sorted with a comparer that is given the
			// toolbar, then cleared and re-added in the sorted order.
			ToolStripItem[] items = new ToolStripItem[btnMore.DropDownItems.Count];
			this.btnMore.DropDownItems.CopyTo(items, 0);
			Array.Sort(items, new MoreMenuItemComparer(this.tsButtons));
			btnMore.DropDownItems.Clear();
			btnMore.DropDownItems.AddRange(items);

			// Rerunning the size-changed handler with null event args lets the form adjust to the
			// new toolbar height.
			this.Form1_SizeChanged(this, null);
		}

		private void LayoutParkingLot()
		{
			try
			{
				this.btnValet.Visible = m_client.CurSettings.EnhancedParkSettings.DisplayValetButton;
				// The panel is rebuilt from scratch: the valet button first when it is configured,
				// then each monitored orbit's button in the table's enumeration order.
				this.flpOrbits.Controls.Clear();
				this.pnlOrbits.Visible = true;

				if (m_client.CurSettings.EnhancedParkSettings.DisplayValetButton)
				{
					this.flpOrbits.Controls.Add(this.btnValet);
				}

				foreach (DictionaryEntry de in this.monitoredOrbits)
				{
					this.flpOrbits.Controls.Add(((OrbitData)de.Value).Button);
				}

			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.LayoutParkingLot: {0}", ex.Message);
			}
		}

		public void LogToForm(string s)
		{
			try
			{
				// Nothing is logged when no log window exists, and errors are swallowed so logging
				// never throws into the caller.
				if (LogForm != null)
				{
					LogForm.Log(s);
				}
			}
			catch (Exception)
			{
			}
		}



		#endregion

		#region Private Functions and Variables

		private void Log(string s)
		{
			try
			{
				if (m_client != null)
				{
					m_client.Log(s);
				}
			}
			catch (Exception)
			{
			}
		}
		
		#endregion
		#endregion

		#region Event Handlers
		public void m_QMsgClient_MsgReceived(TorvoTix.QuickMessage.QMsgUser sender, TorvoTix.QuickMessage.QMsgMessage msg)
		{
			try
			{
				// Off the UI thread, the handler queues itself with the same arguments and
				// returns; the queued call then runs on the UI thread and passes this check.
				if (this.InvokeRequired)
				{
					RxMsgHandler handler = new RxMsgHandler(m_QMsgClient_MsgReceived);
					this.BeginInvoke(handler, new object[] { sender, msg });
					return;
				}

				if (m_client.ChimeOnMessage)
				{
					try
					{
						// The embedded sound is read into a buffer sized to the stream length and
						// played; any failure is ignored so the message is still shown.
						Stream s = CtiClientCommon.Properties.Resources.NewTextMessage;
						byte[] tb = new byte[s.Length];
						s.Read(tb, 0, Convert.ToInt32(s.Length));
						SoundUtilities.SoundPlayer.Play(tb);
					}
					catch
					{
					}
				}

				// Each received message opens its own window, bound to the client's quick-message
				// client.
				TorvoTix.QuickMessage.frmMessage m = new TorvoTix.QuickMessage.frmMessage(m_client.QuickMessageClient);
				m.messages.Add(msg);
				m.Show();
			}
			catch (Exception ex)
			{
				Log("Form1.m_QMsgClient_MsgReceived: " + ex.Message);
			}
		}

		public void m_QMsgClient_ReplyReceived(TorvoTix.QuickMessage.QMsgUser sender, TorvoTix.QuickMessage.QMsgMessage original, string reply)
		{
			try
			{
				if (this.InvokeRequired)
				{
					RxReplyHandler handler = new RxReplyHandler(m_QMsgClient_ReplyReceived);
					this.BeginInvoke(handler, new object[] { sender, original, reply });
					return;
				}

				CallTableEntry cte = null;

				for (int j = 0; j < m_client.CallEntries.Count; j++)
				{
					cte = m_client.CallEntries[j];

					// A reply matches a non-call entry whose sent message has the same UniqueID
					// and whose recipient is the replying user; only the first such entry is
					// updated before the loop breaks.
					if (!cte.IsCall && cte.QMessage != null && cte.QMessage.UniqueID == original.UniqueID && cte.Recipient == sender.Name)
					{
						cte.ReplyReceived = true;
						cte.ResponseText = reply;

						if (m_client.ChimeOnMessage)
						{
							try
							{
								Stream s = CtiClientCommon.Properties.Resources.NewTextMessage;
								byte[] tb = new byte[s.Length];
								s.Read(tb, 0, Convert.ToInt32(s.Length));
								SoundUtilities.SoundPlayer.Play(tb);
							}
							catch
							{
							}
						}

						break;
					}
				}

			}
			catch (Exception ex)
			{
				Log("Form1.m_QMsgClient_ReplyReceived: " + ex.Message);
			}
		}
		#endregion

	}
}
