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

		public void LayoutBlfs(bool setPreferredTab)
		{
			try
			{
				if (this.InvokeRequired)
				{
					VoidDelegate d = new VoidDelegate(LayoutBlfs);
					// Invoke is synchronous, so the calling thread waits until the tabs are
					// rebuilt on the UI thread.
					this.Invoke(d, new object[] { setPreferredTab });
					return;
				}

				DisposeBlfs(setPreferredTab);

				GenericPanel genericPanel = null;
				BLFPanel blfPanel = null;
				EventHandler clickHandler = new EventHandler(blfPanel_Click);
				ElriNia.DeviceDescriptor dd = null;
				ElriNia.DeviceDescriptorList devices = m_client.GetDevices();
				bool speed = false;
				bool trunks = false;
				bool callLog = false;
				bool directory = false;
				bool voiceMail = false;
				bool abandonedCall = false;
				bool blfAll = false;
				string tabText = string.Empty;
				TabPage tp = null;

				bool reCreateCallLog = false;
				bool reCreateDirectory = false;
				bool reCreateVoiceMail = false;
				bool reCreateAbandonedCall = false;

				// Remember which embedded forms (call log, directory, voicemail, abandoned calls)
				// were hosted before the rebuild. Any that are not hosted again below get turned
				// back into top-level windows at the end.
				if (m_blfPanels != null)
				{
					for (int i = 0; i < m_blfPanels.Count; i++)
					{
						if (m_blfPanels[i] is GenericPanel)
						{
							if ((string)((GenericPanel)m_blfPanels[i]).Tag == "CALL_LOG") { reCreateCallLog = true; }
							else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "DIRECTORY") { reCreateDirectory = true; }
							else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "VOICE_MAIL") { reCreateVoiceMail = true; }
							else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "ABANDONED_CALLS") { reCreateAbandonedCall = true; }
						}
					}
				}

				// The panel list must stay in the same order as the tab pages. tabBlfs_Selected
				// looks up a panel by the page index.
				m_blfPanels = new ArrayList();
				m_spdPanel = null;
				mnuSpeedSort.Visible = false;

				tabBlfs.Hide();
				tabBlfs.TabPages.Clear();

				foreach (BlfGroup bg in m_client.CurrentBlfGroups)
				{
					tabText = bg.Name;
					speed = false;
					trunks = false;
					callLog = false;
					directory = false;
					voiceMail = false;
					abandonedCall = false;
					blfAll = false;
					if (string.Compare(bg.UniqueID, "ALL", true) == 0)
					{
						tabText = Strings.GetString("All");
						blfAll = true;
					}
					else if (string.Compare(bg.UniqueID, "TRUNKS", true) == 0)
					{
						// From CHERRY onwards the trunks group is skipped entirely, so it gets no
						// tab and no panel.
						if (m_client.CurrentPbx >= Constants.PBX.CHERRY) continue;
						tabText = Strings.GetString("Trunks");
						trunks = true;
					}
					else if (string.Compare(bg.UniqueID, "SPEED", true) == 0)
					{
						tabText = Strings.GetString("Speed_Dial");
						speed = true;
					}
					else if (string.Compare(bg.UniqueID, "CALL_LOG", true) == 0)
					{
						tabText = Strings.GetString("Call Log");
						callLog = true;
					}
					else if (string.Compare(bg.UniqueID, "DIRECTORY", true) == 0)
					{
						tabText = Strings.GetString("Directory");
						directory = true;
					}
					else if (string.Compare(bg.UniqueID, "VOICE_MAIL", true) == 0)
					{
						tabText = Strings.GetString("VoiceMail");
						voiceMail = true;
					}
					else if (string.Compare(bg.UniqueID, "ABANDONED_CALLS", true) == 0)
					{
						tabText = Strings.GetString("ABANDONED_CALLS");
						abandonedCall = true;
					}

					// Non-attendants only ever get the speed dial tab. Every other group needs
					// IsAttendant.
					if (speed || m_client.IsAttendant)
					{
						tp = new TabPage();
						tp.Name = tabText;
						tp.Text = tabText;
						tp.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
						tp.ForeColor = Color.Black;

						// Each branch below adds exactly one panel to m_blfPanels and one page to
						// tabBlfs. This keeps the two indexes aligned.
						if (speed)
						{
							m_spdPanel = new SpeedPanel(m_client);
							m_spdPanel.DpiGt100 = dpiGt100;
							m_spdPanel.Dock = System.Windows.Forms.DockStyle.Fill;
							m_spdPanel.Click += clickHandler;

							tp.Controls.Add(m_spdPanel);
							m_spdPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							if (m_client.CurrentPbx >= PBX.CHERRY)
							{
								m_spdPanel.GradientEnd = Color.FromArgb(this.BlfGradientEndValue);
								m_spdPanel.GradientStart = Color.FromArgb(this.BlfGradientStartValue);
							}
							else
							{
								m_spdPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
								m_spdPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							}
							m_spdPanel.LoadList();
							m_blfPanels.Add(m_spdPanel);
							mnuSpeedSort.Visible = true;
						}
						else if (callLog)
						{
							genericPanel = new GenericPanel(m_client);
							genericPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.Name = bg.Name;
							genericPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							genericPanel.Tag = "CALL_LOG";
							genericPanel.Dock = System.Windows.Forms.DockStyle.Fill;

							// ShowCallLog runs before CallLogForm is read, so the form exists to
							// be embedded. If it is still null, the tab holds an empty panel.
							m_client.ShowCallLog();

							if (m_client.CallLogForm != null)
							{
								// TopLevel must be false before a form can be added as a child
								// control.
								m_client.CallLogForm.TopLevel = false;
								m_client.CallLogForm.FormBorderStyle = FormBorderStyle.None;
								m_client.CallLogForm.Visible = true;
								m_client.CallLogForm.Dock = System.Windows.Forms.DockStyle.Fill;
								genericPanel.Controls.Add(m_client.CallLogForm);
							}

							tp.Controls.Add(genericPanel);
							m_blfPanels.Add(genericPanel);
							// This group is hosted again, so the form must not be detached
							// afterwards.
							reCreateCallLog = false;
						}
						else if (directory)
						{
							genericPanel = new GenericPanel(m_client);
							genericPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.Name = bg.Name;
							genericPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							genericPanel.Tag = "DIRECTORY";
							genericPanel.Dock = System.Windows.Forms.DockStyle.Fill;

							if (m_client.DirectoryForm != null)
							{
								m_client.DirectoryForm.TopLevel = false;
								m_client.DirectoryForm.FormBorderStyle = FormBorderStyle.None;
								m_client.DirectoryForm.Visible = true;
								m_client.DirectoryForm.Dock = System.Windows.Forms.DockStyle.Fill;
								genericPanel.Controls.Add(m_client.DirectoryForm);
							}

							tp.Controls.Add(genericPanel);
							m_blfPanels.Add(genericPanel);
							reCreateDirectory = false;
						}
						else if (voiceMail)
						{
							genericPanel = new GenericPanel(m_client);
							genericPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.Name = bg.Name;
							genericPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							genericPanel.Tag = "VOICE_MAIL";
							genericPanel.Dock = System.Windows.Forms.DockStyle.Fill;
								
							if (m_client.VmHandler != null)
							{
								m_client.VmHandler.ShowForm();
							
								if (m_client.VmHandler.MsgForm != null)
								{
								
									m_client.VmHandler.MsgForm.TopLevel = false;
									m_client.VmHandler.MsgForm.FormBorderStyle = FormBorderStyle.None;
									m_client.VmHandler.MsgForm.Visible = true;
									m_client.VmHandler.MsgForm.Dock = System.Windows.Forms.DockStyle.Fill;
									genericPanel.Controls.Add(m_client.VmHandler.MsgForm);
								}
							}

							tp.Controls.Add(genericPanel);
							m_blfPanels.Add(genericPanel);
							// Disabled while voicemail sits in a tab, so it cannot also be opened
							// from the menu.
							mnuVoicemailMessages.Enabled = false;
							reCreateVoiceMail = false;
						}
						else if (abandonedCall)
						{
							genericPanel = new GenericPanel(m_client);
							genericPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.Name = bg.Name;
							genericPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							genericPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							genericPanel.Tag = "ABANDONED_CALLS";
							genericPanel.Dock = System.Windows.Forms.DockStyle.Fill;

							m_client.ShowAbandonedCallsList();

							if (m_client.AbandonedCallsForm != null)
							{
								m_client.AbandonedCallsForm.TopLevel = false;
								m_client.AbandonedCallsForm.FormBorderStyle = FormBorderStyle.None;
								m_client.AbandonedCallsForm.Visible = true;
								m_client.AbandonedCallsForm.Dock = System.Windows.Forms.DockStyle.Fill;

								genericPanel.Controls.Add(m_client.AbandonedCallsForm);
							}

							tp.Controls.Add(genericPanel);
							m_blfPanels.Add(genericPanel);
							// Disabled while the abandoned calls list sits in a tab.
							mnuAbandonedCalls.Enabled = false;
							reCreateAbandonedCall = false;
						}
						else
						{
							if (blfAll)
							{
								if (m_client.PresenceClient != null && !m_client.PresenceReady)
								{
									Log("LayoutBlfs: PresenceClient active, but not ready");
								}
								Log("LayoutBlfs: Sort order is " + m_client.BlfSort);
							}

							blfPanel = new BLFPanel(m_client);
							blfPanel.DpiGt100 = dpiGt100;
							blfPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							blfPanel.Name = bg.Name;
							if (m_client.CurrentPbx >= PBX.CHERRY)
							{
								blfPanel.GradientEnd = Color.FromArgb(this.BlfGradientEndValue);
								blfPanel.GradientStart = Color.FromArgb(this.BlfGradientStartValue);
							}
							else
							{
								blfPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
								blfPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							}

							// The trunks panel gets no context menu or click handler. Its "TRUNKS"
							// tag marks it as display-only.
							if (!trunks)
							{
								blfPanel.ContextMenuStrip = cmAction;
								blfPanel.Click += clickHandler;
								blfPanel.Tag = string.Empty;
							}
							else
							{
								blfPanel.Tag = "TRUNKS";
							}
							blfPanel.Dock = System.Windows.Forms.DockStyle.Fill;
							foreach (string dn in bg.DeviceNames)
							{
								// Names not found among the client's devices are skipped. So are
								// devices without a number (logged) and devices with BLF disabled
								// (silently).
								dd = devices.Find(dn);
								if (dd != null)
								{
									if (string.IsNullOrEmpty(dd.Number))
									{
										LogUtil.Log("No number for device {0}", dd.Name);
									}
									else if (dd.BlfEnabled)
									{
										blfPanel.AddLamp(dd);
									}
								}
							}


							// Sorting happens once, after all lamps are added, using the client's
							// current sort order.
							blfPanel.SortLamps(m_client.BlfSort, false);
							tp.Controls.Add(blfPanel);
							m_blfPanels.Add(blfPanel);
						}

						// The page is only added for groups that passed the speed/attendant check,
						// so tp is never a stale page from a skipped group.
						tabBlfs.TabPages.Add(tp);
					}
				}

				if (tabBlfs.TabPages.Count > 0)
				{
					try
					{
						tabBlfs.Deselected += new TabControlEventHandler(tabBlfs_Deselected);
						tabBlfs.Selected += new TabControlEventHandler(tabBlfs_Selected);
						tabBlfs.Show();

						// Tab text is matched against the preferred group name. If nothing
						// matches, the tab control keeps its default selection.
						if (m_client.CurSettings.BlfSettings.PreferredGroup != null)
						{
							foreach (TabPage page in this.tabBlfs.TabPages)
							{
								if (page.Text == m_client.CurSettings.BlfSettings.PreferredGroup)
								{
									this.tabBlfs.SelectedTab = page;
									break;
								}
							}
						}
					}
					catch (Exception ex)
					{
						LogUtil.Log("Form1.LayoutBlfs: {0}", ex.Message);
						LogUtil.Log(ex.StackTrace);
					}
				}

				// Only forms that were embedded before but not re-embedded reach here. They are
				// restored to normal sizable windows and unparented.
				if (reCreateCallLog)
				{
					// Dock and parent must be cleared before TopLevel is set back to true.
					m_client.CallLogForm.Dock = System.Windows.Forms.DockStyle.None;
					m_client.CallLogForm.Visible = false;
					m_client.CallLogForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.CallLogForm.Parent = null;
					m_client.CallLogForm.TopLevel = true;
				}
				if (reCreateDirectory)
				{
					m_client.DirectoryForm.Dock = System.Windows.Forms.DockStyle.None;
					m_client.DirectoryForm.Visible = false;
					m_client.DirectoryForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.DirectoryForm.Parent = null;
					m_client.DirectoryForm.TopLevel = true;
				}
				if (reCreateVoiceMail)
				{
					m_client.VmHandler.MsgForm.Dock = System.Windows.Forms.DockStyle.None;
					m_client.VmHandler.MsgForm.Visible = false;
					m_client.VmHandler.MsgForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.VmHandler.MsgForm.Parent = null;
					m_client.VmHandler.MsgForm.TopLevel = true;
					// Voicemail and abandoned calls are closed once detached. Call log and
					// directory are only hidden.
					m_client.VmHandler.MsgForm.Close();
				}
				if (reCreateAbandonedCall)
				{
					m_client.AbandonedCallsForm.Dock = System.Windows.Forms.DockStyle.None;
					m_client.AbandonedCallsForm.Visible = false;
					m_client.AbandonedCallsForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.AbandonedCallsForm.Parent = null;
					m_client.AbandonedCallsForm.TopLevel = true;
					m_client.AbandonedCallsForm.Close();
				}
			}
			catch (Exception ex)
			{

				LogUtil.Log("Form1.LayoutBlfs: {0}", ex.Message);
				LogUtil.Log(ex.StackTrace);
			}

		}

		private void tabBlfs_Selected(object sender, TabControlEventArgs e)
		{
			try
			{
				if (e.TabPage != null)
				{
					// The tab index doubles as the index into m_blfPanels. This relies on both
					// being filled in step by LayoutBlfs.
					int index = e.TabPageIndex;

					// Selecting one of these tabs clears the matching pending alert.
					if (m_blfPanels[index] is GenericPanel)
					{
						if ((string)((GenericPanel)m_blfPanels[index]).Tag == "ABANDONED_CALLS")
						{
							m_client.RemoveAlert(Constants.NotifyType.AbandonedCalls);
						}
						else if ((string)((GenericPanel)m_blfPanels[index]).Tag == "CALL_LOG")
						{
							m_client.RemoveAlert(Constants.NotifyType.CallLog);
						}
						else if ((string)((GenericPanel)m_blfPanels[index]).Tag == "VOICE_MAIL")
						{
							m_client.RemoveAlert(Constants.NotifyType.VoiceMail);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.tabBlfs_Selected: {0}", ex.Message);
			}
		}

		private void tabBlfs_Deselected(object sender, TabControlEventArgs e)
		{
			try
			{
				// The speed dial tab is recognised by its localized name, which LayoutBlfs set as
				// the page Name. Its layout is saved only when it changed, and only on leaving the
				// tab.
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
			// ImageSize 0 is small (24x24 buttons, 16px images, image only). 1 is medium (40x40,
			// 24px, with text). Any other value is large (51x51, 32px, with text).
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
				if (keys[i].Action != null && keys[i].Action is ToolStripButton)
				{
					tsb = (ToolStripButton)keys[i].Action;
					tsb.Visible = keys[i].Enabled;
					// Key 0 means no shortcut, so the tooltip shows only the description.
					// Otherwise it is e.g. the key string, then " - ", then the description.
					if (keys[i].Key == 0)
					{
						// The headset button sets its own text through SetHeadsetText instead of
						// the generic tooltip.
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

					// Sizing and styling are applied even to disabled keys, so they match if they
					// are enabled later.
					tsb.Height = height;
					tsb.AutoSize = autoSize;
					tsb.Width = width;
					tsb.DisplayStyle = style;
					
					tsb.Font = font;
					tsb.ForeColor = fore;
					if (keys[i].Enabled)
					{
						if (tsb == btnHead)
						{
							// The headset button is only shown when the client reports a headset.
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
			// btnMore is always added last, after all enabled function buttons.
			btnMore.Height = height;
			btnMore.AutoSize = autoSize;
			btnMore.Width = width;
			btnMore.DisplayStyle = style;
			btnMore.ForeColor = fore;
			tsButtons.Items.Add(btnMore);

			if (m_client.CtiMode)
			{
				btnSwitch.Image = bmpCti;
			}
			else
			{
				btnSwitch.Image = bmpSoft;
			}

			// Overflow items are copied out, sorted by MoreMenuItemComparer against the toolbar,
			// and re-added in that order.
			ToolStripItem[] items = new ToolStripItem[btnMore.DropDownItems.Count];
			this.btnMore.DropDownItems.CopyTo(items, 0);
			Array.Sort(items, new MoreMenuItemComparer(this.tsButtons));
			btnMore.DropDownItems.Clear();
			btnMore.DropDownItems.AddRange(items);

			// Re-run the resize logic so the new toolbar height is taken into account. The null
			// event args are never read there.
			this.Form1_SizeChanged(this, null);
		}

		private void LayoutParkingLot()
		{
			try
			{
				// The valet button, when shown, is always placed before the orbit buttons.
				this.btnValet.Visible = m_client.CurSettings.EnhancedParkSettings.DisplayValetButton;
				this.flpOrbits.Controls.Clear();
				this.pnlOrbits.Visible = true;

				if (m_client.CurSettings.EnhancedParkSettings.DisplayValetButton)
				{
					this.flpOrbits.Controls.Add(this.btnValet);
				}

				// Orbit buttons follow the enumeration order of monitoredOrbits.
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
				// Logging must never throw into the caller, so every error is swallowed.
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
				// m_client may be null while the form is still starting or closing, and then the
				// message is dropped.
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
				if (this.InvokeRequired)
				{
					RxMsgHandler handler = new RxMsgHandler(m_QMsgClient_MsgReceived);
					// BeginInvoke queues the handler without blocking the messaging thread that
					// raised the event.
					this.BeginInvoke(handler, new object[] { sender, msg });
					return;
				}

				// Chime errors are swallowed, so the message window still opens even if sound
				// fails.
				if (m_client.ChimeOnMessage)
				{
					try
					{
						// The whole embedded sound resource is read into a buffer and handed to
						// the player as bytes.
						Stream s = CtiClientCommon.Properties.Resources.NewTextMessage;
						byte[] tb = new byte[s.Length];
						s.Read(tb, 0, Convert.ToInt32(s.Length));
						SoundUtilities.SoundPlayer.Play(tb);
					}
					catch
					{
					}
				}

				// Each incoming message opens its own window bound to the shared quick message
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
					// Queued to the UI thread without waiting, as with incoming messages.
					RxReplyHandler handler = new RxReplyHandler(m_QMsgClient_ReplyReceived);
					this.BeginInvoke(handler, new object[] { sender, original, reply });
					return;
				}

				CallTableEntry cte = null;

				for (int j = 0; j < m_client.CallEntries.Count; j++)
				{
					cte = m_client.CallEntries[j];

					// Only quick-message entries match, by the original message's UniqueID and the
					// replying user's name. The first match takes the reply and the loop stops. If
					// nothing matches, the reply is dropped without a chime.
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
