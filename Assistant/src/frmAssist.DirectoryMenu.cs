/*
 * Drives the toolbar form's directory dropdown, dial button, right-click directory menu, call
 * buttons and call balloon tip, passing each user action on to m_client. Some state is shared
 * between handlers: keyStroke links the dial button's KeyPress to the Click that follows it.
 * cmDirPop_Popup sets m_curContact, which mnuEMail_Click then reads. ShowPreferences snapshots
 * curMode and oldSize so that ReloadPreferences can tell whether the display mode or image size
 * changed. RecreateBalloon builds the m_callTip that ShowBalloon and UpdateBalloon later position
 * and fill, and the tip's Closed event rebuilds it.
 */
using System;
using Tree = CustomControls.Tree.Tree;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using ShellLib;
using static TorvoTix.Controls.PopupNotify;
using CtiClientCommon;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.QuickMessage;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using UtilityLibrary;
using UtilityLibrary.Combos;
using UpdaterCommon;

namespace Assistant
{
	/// <summary>
	/// This is the main class (they all look like the main class)...
	/// </summary>
	public partial class frmAssist : System.Windows.Forms.Form
	{
        /// <summary>
        /// Shows the presence button when a presence client and current user exist, and hides it
        /// otherwise; exceptions are swallowed.
        /// </summary>
        public void UpdateUserPresence()
        {
            // When called off the UI thread, the call is queued with BeginInvoke and returns at
            // once; the queued call then does the work on the form's thread.
            if (this.InvokeRequired)
            {
                BeginInvoke(new CtiClientCommon.VoidEventHandler(UpdateUserPresence));
            }
            else
            {
                try
                {
                    if (m_client.PresenceClient != null && m_client.PresenceClient.CurrentUser != null)
                    {
                        if (!btnPresence.Visible)
                        {
                            btnPresence.Visible = true;
                        }

                        // ImageSize 0 selects the small image list, 1 the medium one, and any
                        // other value the large one; within the list, the user's PresenceStatus
                        // cast to int is the image index.
                        switch (m_client.ImageSize)
                        {
                            case 0:
                                this.btnPresence.Image = m_client.PresenceClient.StateImagesSmall.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                                break;
                            case 1:
                                this.btnPresence.Image = m_client.PresenceClient.StateImagesMedium.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                                break;
                            default:
                                this.btnPresence.Image = m_client.PresenceClient.StateImagesLarge.Images[(int)m_client.PresenceClient.CurrentUser.PresenceStatus];
                                break;
                        }
                    }
                    else
                    {
                        btnPresence.Visible = false;
                    }
                }
                catch (Exception) { }
            }
        }

		/// <summary>
		/// Builds "[h:]mm:ss" with minutes and seconds zero-padded and hours unpadded. For 3725,
		/// the hour branch appends "1:" and leaves 125; then mm=2 gives "02", and 5 gives ":05", so
		/// the result is "1:02:05". For 125 the result is "02:05".
		/// </summary>
		protected string convertSecondsToString(long secs)
		{
			StringBuilder buf = new StringBuilder();
			if (secs > 3600)
			{
				buf.Append(secs/3600);
				buf.Append(':');
				secs %= 3600;
			}
			long mm = secs/60;
			if (mm < 10)
				buf.Append('0');
			buf.Append(mm);
			secs %= 60;
			buf.Append(':');
			if (secs < 10)
				buf.Append('0');
			buf.Append(secs);

			return buf.ToString();
		}

		/// <summary>
		/// Select the full name in the directory dropdown and show the correct
		/// number in the call number line
		/// </summary>
		private void TreeDropDown_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Three kinds of node can be selected: a directory header leaves the number unchanged,
			// a contact fills in its main number, and an alternate-number child fills in its own
			// number. Any other tag clears the number box.
			try
			{
				TreeNode tn = cbtDir.TreeDropDown.SelectedNode;

				TorvoTix.Directory.ContactItem contact = null;

				// here's where the fun begins, we need to figure out exactly what node we are sitting on
				if (tn.Tag is ContactDirectory) // don't do anything, this is a directory header
				{
				}
				else if (tn.Tag is ContactItem)
				{
					contact = (ContactItem)tn.Tag;
					cbNumber.Text = contact.Number;
				}
				else if (tn.Tag is AlternateNumber)
				{
					cbNumber.Text = ((AlternateNumber)tn.Tag).Number;
					// An alternate number sits under its contact's node, so the parent's contact
					// supplies the name that is shown.
					if (tn.Parent != null && tn.Parent.Tag is ContactItem)
						contact = (ContactItem)tn.Parent.Tag;
				}
				else
					cbNumber.Text = string.Empty;

				// The name is only set for contact and alternate-number nodes; exceptions are
				// logged with their stack trace.
				if (contact != null)
					cbtDir.Value = contact.Name.ToString();
			}
			catch (Exception ex)
			{
				LogUtil.Log(ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		#region Drop/Dial Button
		/// <summary>
		/// This handles the situation that in response to a drop/dial event, something
		/// changes the screen focus (say, a popup notification event).  Then when the
		/// keypress gets back to the button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDial_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Marks the key press as handled and sets keyStroke, so that btnDial_Click ignores the
			// click that the same key raises.
			e.Handled = true;
			this.keyStroke = true;
		}

		private void btnDial_Click(object sender, System.EventArgs e)
		{
			// The flag is cleared as it is used, so exactly one click is skipped per key press.
			if (this.keyStroke)
			{
				this.keyStroke = false;
				return;
			}

			// The button's current image chooses the action, compared by reference against
			// imgDial, imgDrop and imgAnswer. Any other image does nothing. Dialing also needs a
			// client and a non-empty number.
			if (btnDial.Image == imgDial)
			{
				if (this.m_client != null && cbNumber.Text.Length > 0)
					this.m_client.InitiateDial(cbNumber.Text);
			}
			else if (btnDial.Image == imgDrop)
			{
				m_client.HandleDrop();
			}
			else if (btnDial.Image == imgAnswer)
			{
				m_client.HandleAnswer();
			}
		}
		#endregion

		private void mnuPrefs_Click(object sender, System.EventArgs e)
		{
			this.ShowPreferences();
		}

		private void mnuProfiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				// For any mode other than Toolbar, mnuFull_Click is queued with the same sender
				// and args, so it runs after this handler returns.
				GuiMode mode = m_client.HandleProfiles();
				if (mode != GuiMode.Toolbar)
					this.BeginInvoke(new System.EventHandler(this.mnuFull_Click), new object[] {sender, e});
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmAssist.mnuProfiles_Click: " + ex.Message);
			}
		}

		private void ShowPreferences()
		{
			// Snapshots the display mode and image size before the dialog; ReloadPreferences
			// compares against them to decide whether to reload the directory list or lay out the
			// buttons again. Nothing is reloaded unless the dialog reports that changes should be
			// saved.
			curMode = FullName.DisplayMode;
			oldSize = m_client.ImageSize;
			bool saveChanges = this.m_client.ShowPreferences();
			if (saveChanges)
			{
				ReloadPreferences(false);
			}
		}

		public void ReloadPreferences(bool force)
		{
			// force shows a wait cursor, which is only reset at the end. It also re-snapshots the
			// mode and size, so every later step runs because of force alone rather than because
			// of a detected change.
			if (force)
			{
				this.Cursor = Cursors.WaitCursor;
				curMode = FullName.DisplayMode;
				oldSize = m_client.ImageSize;
			}

			if (this.m_client.Edge != this.m_edge || force)
			{
				this.m_edge = m_client.Edge;
			}

			// The form is hidden while the edge or auto-hide setting is applied and shown again
			// afterwards.
			if (this.m_edge != toolbar.Edge || m_client.AutoHide != toolbar.AutoHide || force)
			{
				this.Visible = false;
				// Layout, the toolbar edge and the balloon are rebuilt only on an edge change or
				// when forced, because the balloon's anchor point depends on the edge.
				if (this.m_edge != toolbar.Edge || force)
				{
					ChangeLayout();
					toolbar.Edge = this.m_edge;
					this.Invalidate();
					RecreateBalloon();
				}
				toolbar.AutoHide = m_client.AutoHide;
				this.Visible = true;
			}

			// Quick messaging logs in and sets up handling only when enabled and not yet created;
			// when disabled, it logs out and QMsg is dropped.
			if (m_client.QuickMessageEnabled)
			{
				if (QMsg == null)
				{
					m_client.loginQuickMessage(true);
					QMsgHandling(true);
				}
			}
			else if (QMsg != null)
			{
				m_client.loginQuickMessage(false);
				QMsg = null;
			}

			InitOrbits();
			SetHeadsetText();
			if (curMode != FullName.DisplayMode)
				LoadDirList();

			if (m_client.ToolPrefsChanged || this.oldSize != m_client.ImageSize || force)
				LayoutButtons();

            // ChangeLayout runs when an enabled ACD connection exists but btnAcd is hidden, or
            // when btnAcd is visible without one, so a mismatch between the button and the
            // connection triggers a new layout.
            m_acdConn = m_client.AcdConnection;
            if (m_acdConn != null && m_acdConn.IsEnabled)
            {
                if (!btnAcd.Visible)
                {
                    ChangeLayout();
                }
            }
            else if (btnAcd.Visible)
            {
                ChangeLayout();
            }

            EnableButtons(m_client.CommandMask);
			this.Cursor = this.DefaultCursor;
		}

		private void mnuTelCfg_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuCallLog_Click(object sender, System.EventArgs e)
		{
			this.m_client.ShowCallLog();
		}

		private void mnuVoicemailMessages_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Does nothing when no voicemail handler exists; exceptions are logged.
				if (this.m_client.VmHandler != null)
					this.m_client.VmHandler.ShowForm();
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmAssist.mnuVoicemailMessages_Click: " + ex.Message);
			}
		}

		#region Directory Popup
		private void mnuDirDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Closes the dropdown before acting on its selected node.
				cbtDir.DroppedDown = false;
				if (cbtDir.TreeDropDown.SelectedNode != null)
				{
					TreeNode tn = cbtDir.TreeDropDown.SelectedNode;

					// loop backwards until we find a contactItem node
					// this will be the one with the UID of the data
					while (tn != null && !(tn.Tag is TorvoTix.Directory.ContactItem))
						tn = tn.Parent;

					TorvoTix.Directory.ContactItem contact = (TorvoTix.Directory.ContactItem)tn.Tag;
					string full_name = contact.Name.ToString();
					string message = string.Format(global::Constants.Strings.GetString("Speed_MsgBox1"), full_name.ToString());
					string caption = global::Constants.Strings.GetString("RemoveSpeed");

					System.Windows.Forms.DialogResult result;

					result = System.Windows.Forms.MessageBox.Show(this, message, caption, 
						System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
					// The contact is removed from speed dial only after the user confirms with
					// Yes.
					if (result == System.Windows.Forms.DialogResult.Yes)
					{
						m_client.RemoveFromSpeedDial(contact.UniqueID);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log(ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Rebuilds one contact node under fatherNode. Its children are cleared and then rebuilt,
		/// one per alternate number, with text "Type - Number" and the AlternateNumber as tag. If
		/// the node's text differs from the entry's name, it is taken out of the parent so that it
		/// is re-added in sorted position; for example, renaming "Ann" to "Zed" moves it. An empty
		/// name falls back to the entry's number.
		/// </summary>
		private void UpdateTreeNode(Tree tn, Tree fatherNode, TorvoTix.Directory.ContactItem entry, bool isSelected)
		{
			bool wasSelected = false;
			try
			{
				// The prior selection is captured before any removal, so it can be restored once
				// the node is added again.
				tn.Nodes.Clear();
				if (cbtDir.TreeDropDown.SelectedNode == tn)
					wasSelected = true;

				if (fatherNode.Nodes.Contains(tn))
				{
					// REALLY test to make sure there is no duplicated entry
					if (!tn.Text.Equals(entry.Name.ToString()))
					{
						fatherNode.Nodes.Remove(tn);
						if (fatherNode.Nodes.Contains(tn))
						{
							System.Console.WriteLine("Failed to remove tree node");
						}
					}	
				}
			}
			catch {}

			// then add any alternate number entries
			tn.Text = entry.Name.ToString();
			if (tn.Text.Length == 0)
				tn.Text = entry.Number;
			Tree tn2;
			AlternateNumber position = null;
			AlternateList list = entry.AlternateNumbers;
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					position = list[i];
					tn2 = tn.AddSortedTreeNode(position.Type + " - " + position.Number);
					tn2.Tag = position;
				}
			}

			// Adding only when absent keeps a single copy of the node under its parent.
			if (!fatherNode.Nodes.Contains(tn))
				fatherNode.AddSortedTreeNode(tn);

			// The selection and the number box are restored when the caller asks for it or when
			// the node was selected before.
			if (isSelected || wasSelected)
			{
				this.cbNumber.Text = entry.Number;
				cbtDir.TreeDropDown.SelectedNode = tn;
			}
		}

		private void mnuDirEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				cbtDir.DroppedDown = false;
				if (cbtDir.TreeDropDown.SelectedNode != null)
				{
					TreeNode tn = cbtDir.TreeDropDown.SelectedNode;

					// don't try to edit a company
					if (!(tn.Tag is ContactDirectory))
					{	
						// loop backwards until we find a contactItem node
						// this will be the one with the UID of the data
						while (!(tn.Tag is TorvoTix.Directory.ContactItem))
						{
							tn = tn.Parent;
						}
						UpdateDirectory((Tree)tn);
					} // endif contactdirectory
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine(ex.Message);
				System.Console.WriteLine(ex.StackTrace);
			}
		}

		private void mnuDirDial_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			btnDial_Click(sender, e);
		}

		private void mnuXfrBlind_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			this.m_client.BlindTransfer(cbNumber.Text);
		}

		private void mnuXfrSup_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			this.m_client.InitiateTransfer(cbNumber.Text, false);
		}

		private void mnuConf_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			this.m_client.InitiateConference(cbNumber.Text);
		}

		private void mnuVMail_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			// Assume a voicemail transfer
			string number = null;
			number = cbNumber.Text;

			// With no active call, the number is dialed straight to voicemail; otherwise the
			// current call is transferred to that voicemail.
			if (number != null)
			{
				// if no active calls, go straight dial
				if (m_client.ActiveCall == null)
					this.m_client.VoiceMailDial(number);
				else
					this.m_client.VoiceMailTransfer(number);
			}
		}

		private void mnuEMail_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			string email = null;
			// m_curContact is set by cmDirPop_Popup, so the address belongs to the node that was
			// right-clicked. A non-zero result is logged in hex; for example, 255 logs "ff".
			if (this.m_curContact != null)
				email = this.m_curContact.EMail;

			if (email != null)
			{
				int result = this.m_client.CreateEMail(email);
				if (result != 0)
					m_client.Log("E-Mail return: " + System.Convert.ToString(result, 16));
			}
		}

		private void cmDirPop_Popup(object sender, System.EventArgs e)
		{
			bool isInternal = false;
			bool canEdit = false;

			// first disable all right-click choices
			Console.WriteLine("CBT Value: " + cbtDir.Value);
			if (cbtDir.TreeDropDown.SelectedNode != null)
				Console.WriteLine("Selected Node: " + cbtDir.TreeDropDown.SelectedNode.Text);
			// Every item starts disabled, so the items stay off if no contact resolves or an
			// exception is thrown.
			mnuDirEdit.Enabled = false;
			mnuDirDial.Enabled = false;
			mnuDel.Enabled = false;
			mnuConf.Enabled = false;
			mnuXfrBlind.Enabled = false;
			mnuXfrSup.Enabled = false;
			mnuVMail.Enabled = false;
			mnuEMail.Enabled = false;

			TreeNode tn = cbtDir.TreeDropDown.SelectedNode;
			m_curContact = null;

			try
			{
				ContactItem entry = null; 
				if (tn != null && tn.Tag != null && tn.Tag is ContactItem)
					entry = (ContactItem)tn.Tag;

				// For a child node such as an alternate number, the parent's tag is used as the
				// contact.
				if (entry == null && tn != null)
				{
					tn = tn.Parent;
					if (tn != null)
						entry = (ContactItem)tn.Tag;
				}

				bool noActiveCall = !m_client.DestinationActive;

				mnuVMail.Visible = m_client.VoiceMailEnabled;

				if (entry != null)
				{
					m_curContact = entry;
					ContactDirectory dir = this.m_client.FindDirectory(entry.UniqueID);

					if (dir != null)
					{
						// A directory whose identifier contains "Internal" is edited under
						// CanEditDirectory and counts as internal. "External" uses
						// CanEditContacts, and any other directory is editable. When no directory
						// is found, editing stays disabled.
						if (dir.Identifier.IndexOf("Internal") >= 0)
						{
							isInternal = true;
							canEdit = m_client.CurrentUser.CanEditDirectory;
						}
						else if (dir.Identifier.IndexOf("External") >= 0)
							canEdit = m_client.CurrentUser.CanEditContacts;
						else
							canEdit = true;
					}

					mnuDirEdit.Enabled = canEdit;
					mnuDel.Enabled = true;
					// Voicemail is enabled only when it is visible, no destination is active, and
					// the contact is internal.
					mnuVMail.Enabled = !mnuVMail.Visible || !noActiveCall ? false : isInternal;
					mnuEMail.Enabled = false;

					if (m_client.EMailEnabled)
						if (entry.EMail != null && entry.EMail.Length > 0)
							mnuEMail.Enabled = true;

					// Dial level overrides other choices
					if (m_client.ActiveCall == null)
					{
						// With no active call, only Dial can be chosen; with a call, conference
						// and both transfers can be. Every choice needs a number and no active
						// destination.
						mnuDirDial.Enabled = noActiveCall && cbNumber.Text.Length > 0;
						mnuConf.Enabled = false;
						mnuXfrBlind.Enabled = false;
						mnuXfrSup.Enabled = false;
					}
					else
					{
						mnuDirDial.Enabled = false;
						mnuConf.Enabled = noActiveCall && cbNumber.Text.Length > 0;
						mnuXfrBlind.Enabled = noActiveCall && cbNumber.Text.Length > 0;
						mnuXfrSup.Enabled = noActiveCall && cbNumber.Text.Length > 0;
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Directory Popup Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		private void Directory_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A single right click selects the node under the pointer, so the context menu acts on
			// that node.
			if (e.Button == MouseButtons.Right && e.Clicks == 1)
			{
				TreeNode selected = cbtDir.TreeDropDown.GetNodeAt(e.X, e.Y);
				if (selected != null)
					cbtDir.TreeDropDown.SelectedNode = selected;
			}
			else if (e.Button == MouseButtons.Left && e.Clicks == 1)
			{
				TreeNode tn = cbtDir.TreeDropDown.GetNodeAt(e.X, e.Y);
				if (tn != null)
				{
					// The first root node serves as the new-entry row: a left click opens the
					// entry editor, and TreeDropDown_BeforeSelect stops it from being selected.
					if (tn.Index == 0 && tn.Parent == null)
					{
						NewDirEntry("edit");
					}
					if (cbtDir.TreeDropDown.SelectedNode != null)
						Console.WriteLine("Current Node: " + cbtDir.TreeDropDown.SelectedNode.Text);
				}
			}
		}

		private void TreeDropDown_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// Don't let the new entry job be selectable as user content
			if (e.Node.Index == 0 && e.Node.Parent == null)
				e.Cancel = true;
		}

		#endregion
		#region Call Buttons

		private void CallButtons_MouseHover(object sender, System.EventArgs e)
		{
			// hoverActive stops a second hover event from running while this one is still finding the
			// button.
			if (hoverActive == false)
			{
				hoverActive = true;
				if (sender is ToolStrip)
				{
					Point p = tbCalls.PointToClient(Control.MousePosition);

					Rectangle r;
					System.Windows.Forms.ToolStripButton temp = null;

					for (int i = 0; i < tbCalls.Items.Count; i++)
					{
						r = tbCalls.Items[i].Bounds;

						// Buttons are matched by X only; the row is decided by Y afterwards.
						if (p.X >= r.Left && p.X <= r.Right)
						{
							// adjust double rows
							if (this.m_edge == AppBarEdges.Left || this.m_edge == AppBarEdges.Right)
							{
								// On side edges with more than 6 buttons, the lower half of a
								// column maps to item i+6. For example, with 8 items, the lower
								// half of column 1 gives item 7, and an index past the end leaves
								// temp null. With 6 or fewer, only points above half the height
								// plus 10 px count.
								if (tbCalls.Items.Count > 6)
								{
									if (p.Y > (r.Height / 2))
									{
										try { temp = (System.Windows.Forms.ToolStripButton)tbCalls.Items[i+6]; }
										catch {}
									}
									else
									{
										temp = (System.Windows.Forms.ToolStripButton)tbCalls.Items[i];
									}
								}
								else
								{
									// don't worry, we may actually have a second row of phone numbers
									if (p.Y < (r.Height / 2 + 10) )
									{
										temp = (System.Windows.Forms.ToolStripButton)tbCalls.Items[i];
									}
								}
							}
							else
								temp = (System.Windows.Forms.ToolStripButton)tbCalls.Items[i];
							break;
						}
					}
					if (temp != null)
					{
						// busyBalloon blocks further balloons, and tmrBusyBalloon is started
						// together with it.
						if (!busyBalloon)
						{
							busyBalloon = true;
							tmrBusyBalloon.Enabled = true;
							ShowBalloon(temp);
						}
					}
				}
				hoverActive = false;
			}
		}

		private void frmAssist_LocationChanged(object sender, System.EventArgs e)
		{
			// When docked to any edge other than Float, the form is forced topmost; commands are
			// re-enabled after every move.
			if (this.toolbar.Edge != AppBarEdges.Float && !this.TopMost)
			{
				this.TopMost = true;
				this.BringToFront();
				this.Refresh();
			}
			if (this.m_client != null)
				m_client.EnableCommands();
		}

		private void tbCalls_ButtonClick(object sender, System.EventArgs e)
		{
			try
			{
				// tmrDelay acts as a click guard: clicks while it runs are logged and ignored, and
				// each accepted click starts it again.
				if (this.tmrDelay.Enabled == true)
				{
					LogUtil.Log("Ignore Call Button Click with tmrDelay Enabled");
					return;
				}
				tmrDelay.Enabled = true;
				System.Windows.Forms.ToolStripButton tbb = (System.Windows.Forms.ToolStripButton)sender;

				// could be a park orbit!
				if (tbb.Tag is ParkChangeArgs)
				{
					// A park orbit is unparked only when tbUnpark is enabled and the orbit is
					// Used. An orbit number above 0 is passed as text; otherwise an empty string
					// is passed.
					if (this.tbUnpark.Enabled) // no activity possible
					{
						string orbits = string.Empty;
						ElriNia.ParkChangeArgs orbit = (ParkChangeArgs)tbb.Tag;
						if (orbit.Orbit > 0)
							orbits = orbit.Orbit.ToString();
				
						if (orbit.State == ElriNia.ParkOrbitState.Used)
						{
							m_client.ProcessUnpark(orbits);
						}					
					}	
				}
				else
				{
					// Any other button carries a CallTableEntry, and only entries that are calls
					// are passed on.
					CallTableEntry call = (CallTableEntry)tbb.Tag;
					if (call != null)
					{
						LogUtil.Log("Call Button Click for {0}", call.ToString());
						if (call.IsCall)
						{
							m_client.ProcessEntryClick(call);
						}
					}
					else
						LogUtil.Log("No call for button {0}", tbb.Name);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("tbCalls_ButtonClick Error: {0}", ex.Message);
			}
		}
		#endregion

		#region Calltip management
		
		private void CallTip_Closed(object sender, EventArgs e)
		{
			this.RecreateBalloon();
		}

		private void RecreateBalloon()
		{
			// The old tip is detached from the owned forms and its entry cleared before a new tip
			// is built. Its Closed handler calls this method again, so a closed tip is always
			// replaced.
			if (m_callTip != null)
			{
				RemoveOwnedForm(m_callTip);
				m_callTip = null;
			}
			this.m_balloonEntry = null;

			this.m_callTip = new BalloonHelp();

			// On side edges the tip is anchored near the first call button's lower-right corner;
			// on other edges it sits at (12,12).
			if (this.m_edge == AppBarEdges.Left || this.m_edge == AppBarEdges.Right)
				m_callTip.AnchorPoint = tbCalls.PointToScreen(new Point(tbCall0.Width - 4, tbCall0.Height - 4));
			else
				m_callTip.AnchorPoint = tbCalls.PointToScreen(new Point(12, 12));
			LogUtil.Log("RecreateBalloon AnchorPoint = " + m_callTip.AnchorPoint.ToString());
			m_callTip.Closed += new EventHandler(CallTip_Closed);
			m_callTip.Timeout = 5000;
			m_callTip.EnableTimeout = true;
			AddOwnedForm(m_callTip);
		}

		public void ShowAbandonedCallsList()
		{
			try
			{
				this.m_client.ShowAbandonedCallsList();
			}

			catch (Exception ex)
			{
				LogUtil.Log("frmAssist.ShowAbandonedCallsList: " + ex.Message);
			}
		}

		internal void ShowBalloon(System.Windows.Forms.ToolStripButton tbb)
		{
			try
			{
				if (this.m_callTip.Visible)
					this.m_callTip.Visible = false;

				// Parse out the data in the tooltip 
				CallImages ic = CallImages.Active;
				CallImages ia = CallImages.Held;
				CallImages ih = CallImages.Parked;
				string tip = tbb.ToolTipText;
				// The tooltip text holds tab-separated fields: caption, info, status and duration,
				// in the order UpdateBalloon reads them.
				string[] tokens = tip.Split('\t');

				UpdateBalloon(tokens);

				// bleft starts at half a button width plus 12 and grows by one width for each
				// button before the match. With a width of 40, the button at index 2 gives
				// 20+12+80=112.
				int bleft = tbCall0.Width/2 + 12;
				int i = 0;
				// Now get the color to set the icon
				for (i = 0; i < tbCalls.Items.Count; i++)
				{
					if (tbb.Equals(tbCalls.Items[i]))
					{
						// Active calls get the green icon, held or parked calls the yellow one,
						// and all other images the plain one.
						if (tbb.ImageIndex == (int)ic)
						{
							try
							{
								m_callTip.Icon = global::CtiClientCommon.Properties.Resources.phone_unhook_green;
							}
							catch {}
						}
						else if (tbb.ImageIndex == (int)ia || tbb.ImageIndex == (int)ih)
						{
							try
							{
								m_callTip.Icon = global::CtiClientCommon.Properties.Resources.phone_unhook_yellow;
							}
							catch {}
						}
						else
						{
							try
							{
								m_callTip.Icon = global::CtiClientCommon.Properties.Resources.phone_unhook;
							}
							catch {}
						}
						break;
					} // end if found index
					bleft = bleft + tbCall0.Width;
				}
				
				int btop = -6;
				Point creation = new Point(bleft, btop);
				if (this.m_edge == AppBarEdges.Left || this.m_edge == AppBarEdges.Right)
				{
					if (this.toolbar.AutoHide == true) { btop = 2; }
					if (this.m_edge == AppBarEdges.Left)
					{
						if (this.toolbar.AutoHide == false) { bleft = (bleft - tbCalls.Width + 10); }
					}
					else
					{
						// We need to adjust for some stuff
						bleft = bleft + 10;
						btop = btop + 10;
					} // end if left else right

					// On side edges, an index above 5 lies in the second row, so the point is
					// shifted left by the toolbar width at y=20.
					if (i > 5)
					{
						// second row
						creation = new Point(bleft - tbCalls.Width, 20);
					}
					else
					{
						// drop it down
						creation = new Point(bleft, btop);
					}
				}
				else
				{
					// On top or bottom, don't want it moving around so make
					//  it always come up in the middle, or close to it
					//  If it's visible, don't tweak it.
					btop = tbCalls.Height / 2;
					if (this.m_edge == AppBarEdges.Bottom)
					{
						if (this.toolbar.AutoHide == false || this.toolbar.IsActive == true)
							btop = 4;
						else
							btop = 4;
					}
					creation = new Point(bleft, btop);
				}
				m_callTip.AnchorPoint = tbCalls.PointToScreen(creation);
				this.m_callTip.Refresh();
				LogUtil.Log("ShowBalloon AnchorPoint = {0} from client point {1}", m_callTip.AnchorPoint, creation);
				m_callTip.Show();
				// Records which call the visible tip describes.
				m_balloonEntry = (CallTableEntry)tbb.Tag;
			}
			catch (Exception ex)
			{
				this.m_client.Log("Exception showing balloon: " + ex.Message);
			}
		}

		/// <summary>
		/// Uses at most four tokens: the caption, then info, then the formatted status and the
		/// formatted duration, each separated by a newline. For "A\tB\tC\tD", the caption is A and
		/// the content is "B\n", then status(C), "\n" and duration(D). Null tokens give empty
		/// content.
		/// </summary>
		internal void UpdateBalloon(string[] tokens)
		{
			StringBuilder newInfo = new StringBuilder(256);
			if (tokens != null)
			{
				for (int i = 0; i < tokens.Length; i++)
				{
					switch(i)
					{
						case 0: m_callTip.Caption = tokens[i]; break;
						case 1: newInfo.Append(tokens[i]); newInfo.Append("\n"); break;
						case 2: newInfo.Append(global::Constants.Strings.Format(global::Constants.Strings.GetString("StatusFmt"), tokens[i])); newInfo.Append("\n"); break;
						case 3: newInfo.Append(global::Constants.Strings.Format(global::Constants.Strings.GetString("DurationFmt"), tokens[i])); break;
					}
				}
			}

			m_callTip.Content = newInfo.ToString();
            // A visible tip is repainted in place; a hidden one is shown.
            if (m_callTip.Visible)
            {
                m_callTip.Invalidate();
            }
            else
            {
                m_callTip.Show();
            }
		}

		#endregion
	}
}
