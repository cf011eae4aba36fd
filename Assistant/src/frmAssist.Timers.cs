/*
 * Refreshes the phone toolbar form on a timer and handles its menu, button, timer and directory
 * events. A refresh timer polls the client object for call entries, voicemail and abandoned-call
 * counts, the command mask and sharing state, and lays out the status labels next to the
 * encryption icon. Several one-shot timers defer work: the start timer applies the layout over two
 * ticks and blocks hiding in between, and the two balloon timers keep tips from overlapping.
 * Handlers raised from other threads re-post themselves to the UI thread with BeginInvoke before
 * they touch controls. Directory dialogs edit or create contacts and then rebuild the speed dial
 * tree and list.
 */
namespace Assistant
{
	using System;
	using Tree = CustomControls.Tree.Tree;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Xml.Serialization;
	using System.Diagnostics;
	using System.IO;

	using UpdaterCommon;
    using TorvoTix.UdpEvent;
	using TorvoTix.Directory;
	using TorvoTix.Controls;
	using TorvoTix.QuickMessage;
	using ShellLib;
	using static TorvoTix.Controls.PopupNotify;
	using ElriNia;
	using CtiClientCommon;
	using ClientUpdater;

	public partial class frmAssist : System.Windows.Forms.Form
	{
		private void tmrRefresh_Tick(object sender, System.EventArgs e)
		{
			try
			{
				Boolean enableRtpEncrypted;

				// Cleared on every tick, so the Enter-key suppression in cbNumber_KeyDown lasts at
				// most until the next refresh.
				m_unlocked = false;
				if (m_client != null)
				{
					if (m_client.CallEntries.Count > 0)
					{
						// Refreshes the whole range of call entries, from index 0 to the last one.
						UpdateActiveTable(0, m_client.CallEntries.Count - 1);
						enableRtpEncrypted = m_client.RtpEncrypted;
						if (enableRtpEncrypted != picEncrypt.Visible)
							picEncrypt.Visible = enableRtpEncrypted;
					}
					else
					{
						// With no call entries, hides the context button and every visible call
						// button not tagged with a park change. Clearing the tags means
						// RemoveCallEntry and later refreshes no longer match those buttons.
						btnCM.Visible = false;
						for (int i = 0; i < tbCalls.Items.Count; ++i)
						{
							if (!(tbCalls.Items[i].Tag is ParkChangeArgs) && tbCalls.Items[i].Visible)
							{
								LogUtil.Log("frmAssist.tmrRefresh_Tick:  Hide call button at {0}", i);
								tbCalls.Items[i].Tag = null;
								tbCalls.Items[i].Visible = false;
							}
						}
					}

					UpdateParkingLot();

					// Voicemail notifications
					if (m_client.EnhancedVM || m_client.BelnetiaVM)
					{
						// The label shows something only when enhanced voicemail access is enabled
						// and a handler exists. Credential errors take precedence over the
						// new-message count; they show in red, and the tooltip is set only if it
						// is still empty.
						if (m_client.CurSettings.EnhancedVMSettings.EnableAccess)
						{
							if (m_client.VmHandler != null)
							{
								if (m_client.VmHandler.InvalidBoxID || m_client.VmHandler.InvalidPassword)
								{
									lblVM.ForeColor = Color.Red;
									lblVM.Text = global::Constants.Strings.GetString("VM_CREDS_ERROR");
									// Width is the measured text width plus a 5-pixel gap plus the
									// icon width. For example, text measuring 30.4 pixels with a
									// 16-pixel image gives 30 + 5 + 16 = 51.
									lblVM.Width = Convert.ToInt32(lblGraphics.MeasureString(lblVM.Text, lblVM.Font).Width) + 5 + lblVM.Image.Width;
									if (string.IsNullOrEmpty(toolTip1.GetToolTip(lblVM)))
										toolTip1.SetToolTip(lblVM, global::Constants.Strings.GetString("VM_CHECK_CREDS"));
								}
								else if (m_client.VmHandler.NewMessagesCount > 0)
								{
									lblVM.ForeColor = Color.Black;
									lblVM.Text = m_client.VmHandler.NewMessagesCount.ToString();
									lblVM.Width = Convert.ToInt32(lblGraphics.MeasureString(lblVM.Text, lblVM.Font).Width) + 5 + lblVM.Image.Width;
								}
								else
									lblVM.Text = string.Empty;
							}
							else
								lblVM.Text = string.Empty;
						}
						else
							lblVM.Text = string.Empty;
					}
					else
						lblVM.Text = string.Empty;

					// Visible after width has been determined
					if (lblVM.Text == string.Empty &&
						lblVM.BackColor == Color.WhiteSmoke)
					{
						lblVM.Visible = false;
						toolTip1.SetToolTip(lblVM, string.Empty);
					}
					else
					{
						// Reached when there is text or the background is not WhiteSmoke. The
						// label sits 5 pixels right of the encryption icon when that icon shows,
						// otherwise in the icon's place.
						lblVM.Visible = true;
						lblVM.Top = picEncrypt.Top;
						if (picEncrypt.Visible)
							lblVM.Left = picEncrypt.Right + 5;
						else
							lblVM.Left = picEncrypt.Left;
					}

					// Abandoned Calls Notifications
					if (m_client.AllowAbandonedCallAlerts && m_client.CurSettings.AlertSettings.EnableAlerts)
					{
						// The label's Tag holds a phase counter from 0 to 3 that makes the alert
						// icon blink while abandoned calls exist.
						if (m_client.AbandonedCallsCount > 0)
						{
							lblAlerts.ForeColor = Color.Black;
							lblAlerts.Text = m_client.AbandonedCallsCount.ToString();

							// Phases 0 and 1 show the exclamation image and phases 2 and 3 show
							// blank, so the icon changes every two ticks.
							switch ((int)lblAlerts.Tag)
							{
								case 0:
									lblAlerts.ImageIndex = (int)ALERT_IMAGE.EXCLAMATION;
									break;
								case 1:
									lblAlerts.ImageIndex = (int)ALERT_IMAGE.EXCLAMATION;
									break;
								case 2:
									lblAlerts.ImageIndex = (int)ALERT_IMAGE.BLANK;
									break;
								case 3:
									lblAlerts.ImageIndex = (int)ALERT_IMAGE.BLANK;
									break;
							}

							// Masking with 3 wraps the counter, so phase 3 becomes (3 + 1) & 3 =
							// 0.
							lblAlerts.Tag = ((int)lblAlerts.Tag + 1) & 3; // Next Image
							lblAlerts.Width = Convert.ToInt32(lblGraphics.MeasureString(lblAlerts.Text, lblAlerts.Font).Width) + 5 + lblAlerts.Image.Width;
						}
						else
							lblAlerts.Text = string.Empty;
					}
					else
						lblAlerts.Text = string.Empty;

					// Visible after width has been determined
					if (lblAlerts.Text == string.Empty)
						lblAlerts.Visible = false;
					else
					{
						// Chains after the voicemail label when that is visible, else after the
						// encryption icon, else takes the icon's own slot.
						lblAlerts.Visible = true;
						lblAlerts.Top = lblVM.Top;
						if (lblVM.Visible)
							lblAlerts.Left = lblVM.Right + 5;
						else if (picEncrypt.Visible)
							lblAlerts.Left = picEncrypt.Right + 5;
						else
							lblAlerts.Left = picEncrypt.Left;
					}

					// This snapshot is compared with m_lastMask to decide whether the buttons need
					// re-enabling.
					ElriNia.TelephonyFeatures mask = m_client.CommandMask;

					// Buttons are rebuilt when any of these hold: the mask changed, the recording
					// state changed, data-conference or video availability changed, or a size
					// change is pending. They are also rebuilt when the answer button is still
					// enabled although the bit with value 2 is clear in the new mask.
					if (m_lastMask != mask ||
						m_recording != m_client.IsRecording ||
						tbDataConf.Enabled != m_client.CanDataConference ||
						(tbAnswer.Enabled && (((int)mask & 2) == 0)) ||
                        tbVideo.Enabled != m_client.HasVideo || m_sizeChanged)
					{
						if (m_client.Calls.Count == 0 && tbAnswer.Enabled)
							LogUtil.Log("frmAssist.tmrRefresh:  [1] Mismatch Raise Enable Buttons {0} instead of {1}",
								mask, m_lastMask);

						// Stores the values just applied so the next tick compares against them.
						// The pending size change is consumed here.
						m_sizeChanged = false;
						m_lastMask = mask;
						m_recording = m_client.IsRecording;
						EnableButtons(m_lastMask);
					}
					else if (m_client.FindOfferingCall() != null &&
						((int)m_lastMask & 2) == 0 && m_client.Calls.Count == 1)
					{
						// Second case: exactly one call that is offering while the stored mask
						// lacks the bit with value 2. The stored mask is replaced with CurrentMask
						// rather than CommandMask. Failing both cases, a change in ACD state alone
						// re-applies the stored mask unchanged.
						LogUtil.Log("frmAssist.tmrRefresh:  [2] No Answer with offering call Raise Enable Buttons {0}", mask);
						m_lastMask = m_client.CurrentMask;
						m_recording = m_client.IsRecording;
						EnableButtons(m_lastMask);
					}
					else if (m_acdConn != null && m_acdState != m_acdConn.CurrentState)
						EnableButtons(m_lastMask);

					// Sharing shows bmpRtcA as the image and invalidates on each tick to repaint.
					// A lost connection swaps to the warning bitmap as background, with a tooltip.
					// Image and BackgroundImage clear each other, so only one shows, and the null
					// checks make each swap happen once per state change.
					if (m_client.SharingActive)
					{
						if (picRtc.Visible == false)
							picRtc.Visible = true;
						if (picRtc.Image == null)
						{
							picRtc.BackgroundImage = null;
							picRtc.Image = bmpRtcA;
							toolTip1.SetToolTip(picRtc, string.Empty);
						}
						picRtc.Invalidate();
					}
					else if (m_client.ConnectionLost)
					{
						if (picRtc.Visible == false)
							picRtc.Visible = true;
						if (picRtc.BackgroundImage == null)
						{
							picRtc.Image = null;
							picRtc.BackgroundImage = bmpWarning;
							toolTip1.SetToolTip(picRtc, global::Constants.Strings.GetString("CtiClient_MsgBox23"));
						}
					}
					else if (picRtc.Visible == true)
					{
						// Runs only while the icon is visible, so hiding it and clearing its
						// tooltip happen once.
						picRtc.Visible = false;
						picRtc.BackgroundImage = null;
						toolTip1.SetToolTip(picRtc, string.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged with their stack trace and do not propagate out of the
				// timer event.
				LogUtil.Log("tmrRefresh_Tick error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}


		#region Button/Menu/Mouse Event Handlers
		private void mnuDialRules_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuSpeedDial_Click(object sender, System.EventArgs e)
		{

		}

		private void mnuLocSet_Click(object sender, System.EventArgs e)
		{

		}

		private void mnuAnswer_Click(object sender, System.EventArgs e)
		{
			m_client.HandleAnswer();
		}

		private void mnuHold_Click(object sender, System.EventArgs e)
		{
			m_client.HandleHold();
		}

		/// <summary>
		/// Commands that need a target only put the client into the matching DestinationStates
		/// mode; direct actions such as answer, hold and drop act at once.
		/// </summary>
		private void mnuTransfer_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Transfer);
		}

		private void mnuDrop_Click(object sender, System.EventArgs e)
		{
			m_client.HandleDrop();
		}

		private void mnuConference_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Conference);
		}

		private void mnuPage_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Page);
		}

		private void mnuPark_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Park);
		}

		private void mnuUnpark_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Unpark);
		}

		private void mnuCustomWindow_Click(object sender, System.EventArgs e)
		{
			m_client.ToggleCustomWindow();
		}

		private void mnuPhoneImage_Click(object sender, System.EventArgs e)
		{
			// Reuses the phone context-menu handler, passing cmPhone as the sender.
			cmPhone_Click(cmPhone, e);
		}

		private void mnuRecord_Click(object sender, System.EventArgs e)
		{
			m_client.ToggleRecording(false);
		}

		private void mnuForward_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Forward);
		}

		private void mnuDND_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Dnd);
		}

		private void mnuPickup_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Pickup);
		}

		private void mnuBarge_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.Barge);
		}

		private void mnuMusic_Click(object sender, System.EventArgs e)
		{
			m_client.HandleBackgroundMusic();
		}

		private void mnuCustMsg_Click(object sender, System.EventArgs e)
		{
			m_client.EnableDestination(DestinationStates.CustMsg);
		}

		private void mnuAutoCB_Click(object sender, System.EventArgs e)
		{
			m_client.HandleAutoCallback();
		}

		private void mnuAutoRedial_Click(object sender, System.EventArgs e)
		{
			m_client.HandleAutoRedial();
		}

		private void mnuCBReq_Click(object sender, System.EventArgs e)
		{
			m_client.HandleCallbackRequest();
		}

		private void mnuVOSplit_Click(object sender, System.EventArgs e)
		{
			m_client.HandleVoiceOver();
		}

		private void frmAssist_BeforeHide(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The hide is cancelled while any of these hold: a popup-on-call offering call exists,
			// either dropdown is open, or bStarting is set by tmrStart's first tick.
			if (m_client.PopupOnCall && m_client.FindOfferingCall() != null)
				e.Cancel = true;

			if (cbtDir.DroppedDown)
				e.Cancel = true;
			else if (cbNumber.DroppedDown)
				e.Cancel = true;

			if (bStarting)
				e.Cancel = true;

			LogUtil.Log("frmAssist.BeforeHide: Starting = {0}", bStarting);
		}

		private void tmrBalloon_Tick(object sender, System.EventArgs e)
		{
			// A pending balloon is shown only when the toolbar isn't hidden and no balloon is
			// busy. Otherwise balloonButton stays pending and the timer keeps ticking to retry.
			if (balloonButton != null)
			{
				if (!toolbar.IsHidden)
				{
					if (!busyBalloon)
					{
						// busyBalloon stays set until tmrBusyBalloon ticks, which blocks further
						// balloons in between.
						busyBalloon = true;
						tmrBalloon.Enabled = false;
						ShowBalloon(balloonButton);
						balloonButton = null;
						tmrBusyBalloon.Enabled = true;
					}
				}
			}
			else
				Console.WriteLine("Ignore balloon tick because no button");
		}

		private void btnFile_Click(object sender, System.EventArgs e)
		{
			LogUtil.Log("btnMainHold.Location = {0} & Visible = {1}", btnMainHold.Location, btnMainHold.Visible);
			LogUtil.Log("btnFile.Location = {0}", btnFile.Location);

			// Opens the main menu directly below the file button.
			cmMain.Show(btnFile, new Point(0, btnFile.Height));
		}

		private void cbNumber_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Copies the chosen item into the text box; an index of -1 (no selection) is ignored.
			if (cbNumber.SelectedIndex >= 0)
				cbNumber.Text = cbNumber.SelectedItem.ToString();
		}

		private void tmrStart_Tick(object sender, System.EventArgs e)
		{
			// Runs as a two-tick sequence toggled by bInitial. The first tick applies the layout
			// and rearms the timer at 5000 ms; the second clears bStarting and stops the timer,
			// with its interval set back to 50 ms.
			if (bInitial)
			{
				bStarting = true;
				tmrStart.Enabled = false;
				m_client.Log("Changing Assistant Layout");
				// Top and bottom edges span the primary monitor's width with the toolbar's
				// preferred height; left and right edges span its height with the preferred width.
				// A floating toolbar keeps its current size.
				if (m_edge != AppBarEdges.Float)
				{
					if (m_edge == AppBarEdges.Bottom || m_edge == AppBarEdges.Top)
					{
						Width = SystemInformation.PrimaryMonitorSize.Width;
						Height = toolbar.PreferredHeight;
					}
					else
					{
						Height = SystemInformation.PrimaryMonitorSize.Height;
						Width = toolbar.PreferredWidth;
					}
				}
				toolbar.AutoHide = m_client.AutoHide;
				toolbar.Edge = m_edge;
				ChangeLayout();
				m_client.Log("Recreating call tip balloon");
				RecreateBalloon();
				// With auto-hide on, the app bar is shown and the form is activated.
				if (toolbar.AutoHide)
				{
					toolbar.ShowAutoHideAppBar(true);
					Activate();
				}
				tmrStart.Interval = 5000;
				tmrStart.Enabled = true;
			}
			else
			{
				bStarting = false;
				tmrStart.Interval = 50;
				tmrStart.Enabled = false;
				LogUtil.Log("frmAssist Reset starting flag");
			}
			bInitial = !bInitial;
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Preferences open from tmrPrefPop's tick, not from inside this click handler.
			tmrPrefPop.Enabled = true;
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			btnExit_Click(sender, e);
		}

		private void niTaskTray_MouseDown(object sender, MouseEventArgs e)
		{
			if (ShowInTaskbar == false)
				Activate();
			else
				Activate();
		}

		private void btnMainHold_Click(object sender, System.EventArgs e)
		{
			m_client.HandleHold();
		}

		private void tmrBusyBalloon_Tick(object sender, System.EventArgs e)
		{
			// Ends the busy period started by tmrBalloon_Tick, allowing the next balloon.
			busyBalloon = false;
			tmrBusyBalloon.Enabled = false;
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{

		}

		private void tmrRedraw_Tick(object sender, System.EventArgs e)
		{
			// One-shot: relays out the form, reapplies the edge, repaints, then disables itself.
			ChangeLayout();
			toolbar.Edge = m_edge;
			Invalidate();
			tmrRedraw.Enabled = false;
		}

		private void tmrDelay_Tick(object sender, System.EventArgs e)
		{
			tmrDelay.Enabled = false;
		}

		private void mnuUpgrade_Click(object sender, System.EventArgs e)
		{

		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			m_client.ShowHelpFile(HELP_FILE);
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
            // The about box gets a line naming third-party or first-party call control, chosen by
            // UseRemoteCallControl.
            string callControl = string.Empty;
            if (m_client.CygnusSettings.UseRemoteCallControl)
                callControl += global::Constants.Strings.GetString("ThirdParty") + "\n";
            else
                callControl += global::Constants.Strings.GetString("FirstParty") + "\n";

			CtiClientCommon.frmAbout frmH = new CtiClientCommon.frmAbout(this, Application.ProductVersion, callControl);
			// The extension line is added only when an extension is set.
			if (m_client.CurrentExtension.Length > 0)
				frmH.ExtraString = string.Format(global::Constants.Strings.GetString("CurrentExtension"), m_client.CurrentExtension);
			frmH.Encrypted = m_client.RtpEncrypted;
			frmH.ShowDialog(this);
		}

		private void tmrPrefPop_Tick(object sender, System.EventArgs e)
		{
			// One-shot: disabled before the preferences open, so it fires once per request.
			tmrPrefPop.Enabled = false;
			m_client.ShowPreferences();
		}

		private void timer2_Tick(object sender, System.EventArgs e)
		{
			// One-shot timer that starts the new-entry flow, passing its argument to NewDirEntry
			// as the state.
			timer2.Enabled = false;
			NewDirEntry("edit");
		}

		private void btnCM_Click(object sender, System.EventArgs e)
		{
			m_client.ScreenPop();
		}
		#endregion

		private void cbNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter dials the typed text only when the dial button shows the dial image and the
			// text is non-empty. The first Enter after a session unlock is swallowed; m_unlocked
			// is cleared here and on every refresh tick.
			if (e.KeyCode == Keys.Return)
			{
				if (m_unlocked)
				{
					m_unlocked = false;
					LogUtil.Log("cbNumber_KeyDown:  Ignore <Enter> after session unlock");
				}
				else if (btnDial.Image == imgDial)
				{
					if (m_client != null && cbNumber.Text.Length > 0)
						m_client.InitiateDial(cbNumber.Text);
				}
			}
		}

		private void AddToMRU(string text)
		{
			// Keeps the number list most-recent-first. If the text is already first, it is only
			// reselected.
			int index = cbNumber.Items.IndexOf(text);
			if (index == 0)
				cbNumber.SelectedIndex = 0;
			else
			{
				if (index > 0)
					cbNumber.Items.Remove(cbNumber.Text);
				// Trims the list to 20 entries before inserting, so it holds at most 21 items
				// afterwards.
				while (cbNumber.Items.Count > 20)
					cbNumber.Items.RemoveAt(20);

				cbNumber.Items.Insert(0, text);
				cbNumber.SelectedIndex = 0;

				// Check if we need to add an alt number
				ContactItem entry;
				// Walks up from the selected tree node to the nearest ContactItem. With no selected
				// node or no such ancestor, there is no contact and the directory text is cleared.
				Tree curNode = (Tree)(cbtDir.TreeDropDown.SelectedNode);

				// Search for matching first parent
				do
				{
					if (curNode == null || curNode.Tag is ContactItem)
						break;
					curNode = (Tree)(curNode.Parent);
				} while (true);
				if (curNode == null)
				{
					cbtDir.Text = "";
					return;
				}
				entry = (ContactItem)curNode.Tag;

				// The directory text is kept only if the dialed text equals the contact's main
				// number or any alternate number. For example, dialing 101 for a contact numbered
				// 200 with no alternates clears it.
				Boolean ignoreEntry = false;
				if (string.Compare(entry.Number, text) == 0)
					ignoreEntry = true;
				for (int i = 0; i < entry.AlternateNumbers.Count; i++)
				{
					if (string.Compare(entry.AlternateNumbers[i].Number, text) == 0)
						ignoreEntry = true;
				}
				if (ignoreEntry == false)
					cbtDir.Text = "";
			}
		}

		private void m_client_UpdateCallTable(int startIdx, int endIdx)
		{
		}

		private void RemoveCallEntry(CallTableEntry entry)
		{
			try
			{
				// Called from other threads. It re-posts itself to the UI thread and returns, so
				// the loop below runs only on the UI thread.
				if (InvokeRequired)
				{
					RemoveCallEntryEvent raiseEvent = new RemoveCallEntryEvent(RemoveCallEntry);
					BeginInvoke(raiseEvent, new Object[] { entry });
					return;
				}

				// Removes only the first matching call button; park-change buttons are never
				// matched.
				for (int i = 0; i < tbCalls.Items.Count; ++i)
				{
					if (!(tbCalls.Items[i].Tag is ParkChangeArgs) && entry.Equals(tbCalls.Items[i].Tag))
					{
						tbCalls.Items.RemoveAt(i);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmAssist.RemoveCallEntry: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		public void m_QMsgClient_MsgReceived(QMsgUser sender, QMsgMessage msg)
		{
			// Re-posts itself to the UI thread before touching any form.
			if (InvokeRequired)
			{
				RxMsgHandler raiseEvent = new RxMsgHandler(m_QMsgClient_MsgReceived);
				BeginInvoke(raiseEvent, new Object[] { sender, msg });
				return;
			}

			// Chime failures are swallowed, so the message window still opens.
			if (m_client.ChimeOnMessage)
			{
				try
				{
					Stream s = CtiClientCommon.Properties.Resources.NewTextMessage;
					if (s != null)
					{
						// Reads the whole resource stream into a buffer sized to its length before
						// playing it.
						Byte[] wavBytes = new Byte[s.Length];
						s.Read(wavBytes, 0, Convert.ToInt32(s.Length));
						SoundUtilities.SoundPlayer.Play(wavBytes);
					}
				}
				catch
				{
				}
			}

			LogUtil.Log("frmAssist.Show QMsg {0}", msg.Text);
			// Each received message opens a new window of its own.
			frmMessage frmM = new frmMessage(m_client.QuickMessageClient);
			frmM.messages.Add(msg);
			frmM.Show();
		}

		public void m_QMsgClient_ReplyReceived(TorvoTix.QuickMessage.QMsgUser sender, TorvoTix.QuickMessage.QMsgMessage original, string reply)
		{
			if (InvokeRequired)
			{
				RxReplyHandler raiseEvent = new RxReplyHandler(m_QMsgClient_ReplyReceived);
				BeginInvoke(raiseEvent, new Object[] { sender, original, reply });
				return;
			}
		}

		private void mnuDirectory_Click(object sender, System.EventArgs e)
		{
			m_client.ShowDirectory();
		}

		private void tmrTrialPeriod_Tick(object sender, System.EventArgs e)
		{
			// Disabled while checking, because a timer can fire again while the modal license
			// dialog pumps messages. The timer is re-enabled at the end.
			tmrTrialPeriod.Enabled = false;

			try
			{
				if (m_client.TrialPeriod.TrialPeriodExpired)
				{
					frmLicense frmL = new frmLicense();
					DialogResult result = frmL.ShowDialog(this);
					if (result != DialogResult.OK)
					{
						MessageBox.Show(this, global::Constants.Strings.GetString("Assist_MsgBox4"), global::Constants.Strings.GetString("TrialExpired"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						// Turns off exit confirmation before closing the form when the license
						// dialog isn't accepted.
						m_client.ConfirmExit = false;
						Close();
					}
					else
						tmrTrialPeriod.Enabled = false;
				}
			}
			catch
			{
			}

			tmrTrialPeriod.Enabled = true;
		}

		private void CompanyListener_EntryAdded(ContactItem entry)
		{
		}

		#region Update to/from listener events
		/// <summary>
		/// Called when user wants to edit an entry in the directory tree.
		/// </summary>
		private void UpdateDirectory(Tree tn)
		{
			if (tn == null)
				return;

			try
			{
				// Try to locate an ident item parent
				Tree curNode = tn;
				// Climbs parent nodes to the nearest ContactItem. A failed cast returns quietly,
				// while a null parent ends in the outer catch, which logs the error.
				do
				{
					if (curNode.Tag is ContactItem)
						break;
					try
					{
						curNode = (Tree)(curNode.Parent);
					}
					catch
					{
						return;
					}
				} while (true);

				// Open Directory panel for this ident item
				ContactItem item = (ContactItem)curNode.Tag;
				ContactDirectory dir = null;
				if (item != null)
					dir = m_client.FindDirectory(item.UniqueID);
				if (dir != null)
				{
					// Company entries open frmDirMaint, with the client attached for its call
					// button; entries from other directories open frmContactMaint.
					if (ReferenceEquals(dir, m_client.CompanyDirectory))
					{
						if (item == null)
							item = new ContactItem();

						CtiClientCommon.frmDirMaint frmD = new CtiClientCommon.frmDirMaint(m_client.CompanyDirectory, m_client.Contacts, item, m_client.CurrentUser.CanEditDirectory, true, m_client.InUcMode);
						// The dialog is owned by this form while it is open and released
						// afterwards.
						AddOwnedForm(frmD);

						if (m_client.IsJapan)
							frmD.LayoutJapan();

						// Set handler for make call button
						frmD.Client = m_client;

						DialogResult result = frmD.ShowDialog(this);
						// The tree node and speed dial list are rebuilt only on OK when the dialog
						// reports a change.
						if (result == DialogResult.OK && frmD.HasChanged)
						{
							UpdateTreeNode(curNode, speedTree, item, true);
							populateSpeedDialList();
						}
						RemoveOwnedForm(frmD);
					}
					else
					{
						// Only the contacts directory restricts editing by user permission; other
						// non-company directories open as editable.
						Boolean canEdit = true;

						// Prevent name/number editing
						if (ReferenceEquals(dir, m_client.ContactsDirectory))
							canEdit = m_client.CurrentUser.CanEditContacts;

						CtiClientCommon.frmContactMaint frmC = new CtiClientCommon.frmContactMaint(dir, item, canEdit);
						AddOwnedForm(frmC);

						if (m_client.IsJapan)
							frmC.LayoutJapan();

						DialogResult result = frmC.ShowDialog(this);
						if (result == DialogResult.OK && frmC.HasChanged)
						{
							UpdateTreeNode(curNode, speedTree, item, true);
							populateSpeedDialList();
						}
						RemoveOwnedForm(frmC);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("UpdateDirectory Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void ContactsListener_EntryAdded(ContactItem entry)
		{
		}

		private void PrivateListener_EntryAdded(ContactItem entry)
		{
		}

		private void Listener_EntryRemoved(ContactItem entry)
		{
			if (InvokeRequired)
			{
				EntryChangedEvent raiseEvent = new EntryChangedEvent(Listener_EntryRemoved);
				BeginInvoke(raiseEvent, new Object[] { entry });
				return;
			}

			try
			{
				ContactItem item;
				// Starts at index 1, so the first top-level node is never checked. Any match
				// reloads the whole list once and stops the search.
				for (int i = 1; i < cbtDir.TreeDropDown.Nodes.Count; i++)
				{
					try
					{
						item = (ContactItem)cbtDir.TreeDropDown.Nodes[i].Tag;
						if (item != null && item.UniqueID == entry.UniqueID)
						{
							LoadDirList();
							break;
						}
					}
					catch (Exception ex)
					{
						LogUtil.Log("Listener_EntryRemoved Error: " + ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Listener_EntryRemoved Outer Error: " + ex.Message);
			}
		}
		#endregion

		private void mnuLNR_Click(object sender, System.EventArgs e)
		{
			// Redials the most recent number, which AddToMRU keeps at index 0.
			if (cbNumber.Items.Count > 0)
				m_client.InitiateDial(cbNumber.Items[0].ToString());
		}

		internal void NewDirEntry(object state)
		{
			if (InvokeRequired)
			{
				System.Console.WriteLine("Invoke Required");
			}

			ContactDirectory dir = null;
			// The new item and a detached tree node holding it are created up front and shared by
			// all three branches.
			ContactItem item = new ContactItem();
			Tree tn = new Tree();
			tn.Tag = item;

			frmDirectoryType frmDT = new frmDirectoryType();

			// Cancelling the directory type chooser ends the flow without creating anything.
			DialogResult result = frmDT.ShowDialog(this);

			if (result != DialogResult.OK)
				return;

			if (frmDT.isCompany)
			{
				Form curDialog = null;
				dir = m_client.CompanyDirectory;

				if (m_client.InUcMode)
					new global::Directory.frmInUcMaint(m_client.CompanyDirectory, m_client.Contacts, item, m_client.CurrentUser.CanEditDirectory);
				else
				{
					CtiClientCommon.frmDirMaint frmD = new CtiClientCommon.frmDirMaint(m_client.CompanyDirectory, m_client.Contacts, item, m_client.CurrentUser.CanEditDirectory, true, m_client.InUcMode);
					curDialog = frmD;
					AddOwnedForm(frmD);

					if (m_client.IsJapan)
						frmD.LayoutJapan();

					frmD.Client = m_client;
					result = frmD.ShowDialog(this);
				}

				if (result == DialogResult.OK)
				{
					// On OK, the node goes into the speed tree and the item's ID joins the speed
					// dial list. The directory is then committed before the list is repopulated.
					UpdateTreeNode(tn, speedTree, item, true);
					m_client.SpeedDialList.Add(item.UniqueID);
					LogUtil.Log("Add Company Speed Dial for " + item.Name);
					dir.CommitChanges();
					populateSpeedDialList();
				}
				if (curDialog != null)
					RemoveOwnedForm(curDialog);
			}
			else if (frmDT.isContacts)
			{
				dir = m_client.ContactsDirectory;
				CtiClientCommon.frmContactMaint frmC = new CtiClientCommon.frmContactMaint(dir, item, m_client.CurrentUser.CanEditContacts);
				AddOwnedForm(frmC);

				if (m_client.IsJapan)
					frmC.LayoutJapan();
				result = frmC.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					UpdateTreeNode(tn, speedTree, item, true);
					m_client.SpeedDialList.Add(item.UniqueID);
					LogUtil.Log("Add Contacts Speed Dial for " + item.Name);
					dir.CommitChanges();
					populateSpeedDialList();
				}
				RemoveOwnedForm(frmC);
			}
			else
			{
				// Any other choice goes to the private directory, which opens as editable
				// regardless of user permissions.
				dir = m_client.ContactsPrivate;
				CtiClientCommon.frmContactMaint frmC = new CtiClientCommon.frmContactMaint(dir, item, true);
				AddOwnedForm(frmC);

				if (m_client.IsJapan)
					frmC.LayoutJapan();
				result = frmC.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					UpdateTreeNode(tn, speedTree, item, true);
					m_client.SpeedDialList.Add(item.UniqueID);
					LogUtil.Log("Add Private Speed Dial for " + item.Name);
					dir.CommitChanges();
					populateSpeedDialList();
				}
				RemoveOwnedForm(frmC);
			}
			// Brings this form back to the front after the dialogs close.
			Activate();
		}
	}
}
