/*
 * Keeps the form's call toolbar, parking-orbit buttons and speed-dial directory drop-down in step
 * with the telephony client held in m_client. UpdateActiveTable walks rows of the client's call
 * entries and creates or reuses a toolbar button for each. It picks an image and builds a
 * tab-separated tooltip (name, caller lines, status, elapsed time), which also feeds the balloon
 * popup. UpdateActiveTable and UpdateParkingLot re-post themselves to the UI thread with
 * BeginInvoke when called from another thread. The directory handlers read the selected tree node,
 * walk up to its ContactItem and pass the number in cbNumber to client calls such as dial,
 * transfer, conference or voicemail. ReloadPreferences reapplies client settings to the docked
 * toolbar, Quick Message login, orbits and button layout.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using ShellLib;
using CtiClientCommon;
using Constants;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using UtilityLibrary.Combos;


namespace Assistant
{
	public partial class frmAssist :System.Windows.Forms.Form
	{
		/// <summary>
		/// startRow and lastRow are inclusive indices into m_client.CallEntries. The toolbar also
		/// holds orbit buttons, whose Tag is a ParkChangeArgs, so call rows are offset by
		/// monitoredOrbits.Count when compared with tbCalls.Items.
		/// </summary>
		internal void UpdateActiveTable(int startRow, int lastRow)
		{
			// Off the UI thread, the same row range is queued asynchronously and the method
			// returns at once, so the update happens later on the UI thread.
			if(InvokeRequired) 
			{
				UpdateCallTableEvent d = new UpdateCallTableEvent(this.UpdateActiveTable);
				object[] timeout = { startRow, lastRow };
				BeginInvoke(d, timeout);
				return;
			}

			try
				{
				
				CallTableEntry entry = null;
				ToolStripButton item = null;
				CallImages image = CallImages.Idle;
				bool autoPop = false;
				bool useBalloon = false;

				TimeSpan ts = TimeSpan.FromSeconds(0);

				for(int thisRow = startRow; thisRow <= lastRow; thisRow++)
				{
					// Both flags are reset for each row. autoPop becomes true only when a new
					// button is created, which is what marks a new call for popup and balloon
					// handling.
					autoPop = false;
					useBalloon = false;

					// No existing button covers this row, so one is appended. Example: with 2
					// orbits and 3 toolbar items, row 1 gives 1+2 >= 3 and a new button is added.
					if(thisRow+monitoredOrbits.Count >= tbCalls.Items.Count) 
					{
						// A row past the end of CallEntries returns from the whole method, so the
						// trailing hide loop and the contact-manager button update below do not
						// run on this pass.
						if(thisRow >= m_client.CallEntries.Count)
						{
							return;
						}
						item = new ToolStripButton();
						tbCalls.Items.Add(item);
						entry = (CallTableEntry)m_client.CallEntries[thisRow];
						item.Tag = entry;
						item.Click += new EventHandler(tbCalls_ButtonClick);
						autoPop =true;
					}
					else
					{
						// Finds the button for this row by counting only non-orbit items. defIndex
						// is the number of call buttons seen so far, and gotIndex stops at the one
						// whose count equals thisRow.
						int defIndex = -1;
						int gotIndex;
						for(gotIndex = 0;gotIndex < tbCalls.Items.Count;gotIndex++)
						{
							if(tbCalls.Items[gotIndex].Tag is ElriNia.ParkChangeArgs) continue;
							defIndex++;
							if(defIndex == thisRow) break;
						}
						item = (ToolStripButton)tbCalls.Items[gotIndex];
						entry = (CallTableEntry)tbCalls.Items[gotIndex].Tag;
						// A button left untagged by an earlier pass is reused by attaching the
						// entry for this row.
						if(entry == null)
						{
							entry = (CallTableEntry)m_client.CallEntries[thisRow];
							item.Tag = entry;
						}
						item.Visible = true;

						// An entry the client no longer lists has its button hidden and untagged,
						// so the slot can be reused on a later pass.
						if(m_client.CallEntries.IndexOf(entry) < 0)
						{
							tbCalls.Items[gotIndex].Tag = null;
							tbCalls.Items[gotIndex].Visible = false;
						}
					}	

					// Only call entries get an image and a tooltip. The state shown is decided by
					// the entry's first call.
					if(entry.IsCall)
					{
						CallDescriptor call = entry.FirstCall;
						if(call == null)
						{
							image = CallImages.Unknown;
						}
						else
						{
							if(call.State == CallStates.Disconnected)
							{
								try
								{
									// The button is hidden and untagged rather than removed, so
									// later rows keep their indices and the slot can be reused.
									item.Tag = null;
									item.Visible = false;
									continue;
								}
								catch
								{
									continue;
								}
							}

							image = CallImages.Idle;
						
							int addr = call.Address;
							m_client.Provider.GetNameForAddress(addr);

							// A child of the conference takes its image from the conference call's
							// state: Held, Queued, Parked and Redirected show Held, and any other
							// state shows Idle. The state checks below can still override this.
							if(call.IsChildCall)
							{
								CallDescriptor confCall = m_client.Provider.ConferenceCall;
								if(confCall != null)
								{
									CallDescriptor confChild = null;
									for(int child = 0;child < confCall.ChildCallCount;child++)
									{
										confChild = m_client.Calls.Find(confCall.GetChildHandleAt(child));
										if(call.Equals(confChild))
										{
											if((confCall.State == CallStates.Held) || (confCall.State == CallStates.Queued) || (confCall.State == CallStates.Parked))
												image = CallImages.Held;
											else if(confCall.State == CallStates.Redirected)
												image = CallImages.Held;
											else
												image = CallImages.Idle;
										}
									}
								}
							}

							// A ringing call pops the window only when its button was just
							// created, so each new call triggers the popup and balloon once rather
							// than on every refresh.
							if(call.State == CallStates.Offering)
							{
								image = CallImages.Ringing;
								useBalloon = autoPop;
								if(autoPop)
								{
									// In auto-hide mode the app bar is revealed when PopupOnCall
									// is set, and focus is taken only if MakeTopOnCall is also
									// set. When docked, either flag is enough to take focus.
									if(m_client.AutoHide)
									{
										if(m_client.PopupOnCall)
										{
											toolbar.ShowAutoHideAppBar(true);
											this.BringToFront();
											if(m_client.MakeTopOnCall)
											{
												IntPtr fgnd = ShellApi.GetForegroundWindow();
												if(!fgnd.Equals(this.Handle))
												{
													ShellApi.SetForegroundWindow(this.Handle);
												}
											}
										}
									}
									else
									{
										if(m_client.PopupOnCall || m_client.MakeTopOnCall)
										{
											IntPtr fgnd = ShellApi.GetForegroundWindow();
											if(!fgnd.Equals(this.Handle))
											{
												ShellApi.SetForegroundWindow(this.Handle);
											}
										}
										
									}
									// Pumps pending window messages so the reveal and foreground
									// change are processed before the loop continues.
									Application.DoEvents();
								}
							}
							else if(call.State == CallStates.Connecting)
							{
								image = CallImages.Idle;
							}
							else if((call.State == CallStates.Busy) || (call.State == CallStates.Dialing) || (call.State == CallStates.CallingCallCenter) || (call.State == CallStates.OnHoldPendingTransfer))
							{
								image = CallImages.Idle;
							}
							else if((call.State == CallStates.Alerting) || (call.State == CallStates.RingBack) || (call.State == CallStates.SpecialInfo))
							{
								image = CallImages.Idle;
							}
							else if(call.State == CallStates.Held)
							{
								image = CallImages.Held;
							}
							else if(call.State == CallStates.Parked)
							{
								image = CallImages.Parked;
							}
							else if(call.State == CallStates.Queued)
							{
								// When no destination is active, a queued call shows Held. If the
								// entry has a second call that is not queued, the image reverts to
								// Idle.
								if(!m_client.DestinationActive)
								{
									image = CallImages.Held;
									
									if(entry.CallCount > 1) 
									{
										call = entry.getCallAt(1);
										if(call.State != CallStates.Queued)
										{
											image = CallImages.Idle;
										}
									}
								}
								else
								{
									image = CallImages.Idle;
								}
							}
							else if(call.State == CallStates.Redirected)
							{
								if(!m_client.DestinationActive)
								{
									image = CallImages.Idle;
								}
							}
							else if(call.State == CallStates.ProceedingSend)
							{
								image = CallImages.Idle;
							}
							else if(call.State == CallStates.Paused)
							{
								image = CallImages.Idle;
							}
							if(item.ImageIndex != (int)image)
							{
								item.ImageIndex = (int)image;
							}

							// Without enhanced park the button shows the held image, but image
							// stays Parked, so the status text below still reads as parked.
							if((image == CallImages.Parked) && (!m_client.EnhancedPark))
							{
								item.ImageIndex = (int)CallImages.Held;
							}

							StringBuilder sb = new StringBuilder();

							// iEnd is the number of calls listed in the tooltip. All calls of the
							// entry are listed only when the entry has several and the call in
							// hand is a conference or child call; otherwise only the first is
							// listed.
							int iEnd = 1;
							if(entry.CallCount > 1) 
							{
								if(call.IsChildCall || call.IsConferenceCall) 
								{
									iEnd = entry.CallCount;
								}
							}
		
							// The first tooltip field is the display name. Without one it falls
							// back to the trunk label, where trunk 7 is formatted as "007", or to
							// the current extension.
							if(entry.DisplayName == null || entry.DisplayName.Length <= 0)
							{
								if(call.Trunk > 0)
								{
									sb.Append(Strings.Format(Strings.GetString("TrunkFmt"),call.Trunk.ToString("000")));
								}
								else 
								{
									sb.Append(Strings.Format(Strings.GetString("LineFmt"),m_client.CurrentExtension));
								}
							}
							else
							{
								sb.Append(entry.DisplayName);
							}
		
							// Tabs separate the tooltip fields, and the balloon code below splits
							// on them to recover name, callers, status and time.
							sb.Append("\t");

							string callerID = String.Empty;
							string callerName = String.Empty;

							for(int i=0;i<iEnd;i++)
							{
								call = entry.getCallAt(i);

								if(call != null)
								{
									callerID = String.Empty;
									callerName = String.Empty;

									// The conference call itself adds no caller line; its members
									// are listed through their own child calls.
									if (! call.IsConferenceCall)
									{
										string display = null;
										if (call.Outbound)
										{
											if ( (call.CalledID != null) && (call.CalledID.Length > 0) )
											{
												callerID = call.CalledID;
												callerName = call.CalledName;
											}
											else 
											{
												// With no CalledID, call.ToString() is split at the
												// first colon, so "123:Bob" gives ID "123" and name
												// "Bob". A colon at position 0 is ignored.
												display = call.ToString();
												if (display.IndexOf(':') > 0)
												{
													callerName = display.Substring(display.IndexOf(':') +1);
													callerID = display.Substring(0, display.IndexOf(':'));
												}
											}
										}
										else
										{
											if ( (call.CallerID != null) && (call.CallerID.Length > 0) )
											{
												callerID = call.CallerID;
											}

											if ((call.CallerName != null) && (call.CallerName.Length > 0) )
											{
												callerName = call.CallerName;
											}
										}
			
										// A call with no caller ID is labelled by its trunk, or by
										// the ICM string when it has no trunk.
										if (callerID == null || callerID.Length <= 0)
										{

											if (call.Trunk > 0)
											{
												callerID = String.Format(Strings.GetString("TrunkFmt"),call.Trunk.ToString("000"));
											}
											else 
											{
												callerID = Strings.GetString("ICM");
											}
										}
  
										// Each caller becomes "ID" or "ID/Name", and lines after
										// the first are separated by newlines.
										if (callerID.Length > 0)
										{
											if (i > 0) sb.Append('\n');
											sb.Append(callerID);
											if (callerName.Length > 0)
											{
												sb.Append('/');
												sb.Append(callerName);
											}
										}
									}
								}
							}
							
							sb.Append("\t");

							if(image == CallImages.Idle)
							{
								sb.Append(Strings.GetString("Active"));
							}
							else if(image == CallImages.Ringing)
							{ 
								// Recall status is taken from the first call. When a redirecting
								// ID is known, it is added to the text.
								call = entry.getCallAt(0);
								if((call != null) && (call.IsRecalling)) 
								{
									if(String.IsNullOrEmpty(call.RedirectingID))
									{
										sb.Append(Strings.GetString("Recalling"));
									}
									else
									{
										sb.Append(Strings.Format(Strings.GetString("RecallFrom"),call.RedirectingID));
									}
								}
								else
								{
									sb.Append(Strings.GetString("Ringing"));
								}
							}
							else if(image == CallImages.Held)
							{ 
								sb.Append(Strings.GetString("Hold"));
							}
							else if(image == CallImages.Parked)
							{
								if(!m_client.EnhancedPark)
								{
									sb.Append(Strings.GetString("Parked"));
								}
								else
								{
									sb.Append(Strings.Format(Strings.GetString("Parked_At"),call.ParkLocation));
								}
							}

							sb.Append("\t");

					
							// Parked, held, offering calls, and queued or redirected calls when no
							// destination is active, are timed from their last state change. Other
							// calls are timed from connect time, or from creation time if
							// ConnectTime is still DateTime.MinValue.
							long timeElapsed = 0;
							try
							{

								DateTime curTime = DateTime.Now;

								if((call.State == CallStates.Parked) || (call.State == CallStates.Held) || (call.State == CallStates.Offering) || ((!m_client.DestinationActive)  && (call.State == CallStates.Queued || call.State == CallStates.Redirected)))
								{
									ts = curTime.Subtract(call.LastStateChangeTime);
								}
								else
								{
									if(call.ConnectTime.Equals(DateTime.MinValue))
									{
										ts = curTime.Subtract(call.CreateTime);
									}
									else
									{
										ts = curTime.Subtract(call.ConnectTime);
									}
								}
								// Convert.ToInt32 rounds to the nearest second and throws for
								// out-of-range values. The catch then logs the span and uses 0. A
								// negative span, caused by a timestamp later than now, is clamped
								// to 0 below.
								timeElapsed = Convert.ToInt32(ts.TotalSeconds) ;
				
							} 
							catch(Exception ex)
							{
								LogUtil.Log("UpdateCallTable TimeSpan Error for TimeSpan " + ts.TotalSeconds.ToString() + " : " + ex.Message);
								timeElapsed = 0;
							}
							if (timeElapsed < 0) timeElapsed = 0;
							
						

							sb.Append(convertSecondsToString(timeElapsed));

							item.ToolTipText = sb.ToString();		

							// If the toolbar is hidden, the button is remembered and tmrBalloon is
							// started unless it is already running or a balloon is busy. If the
							// toolbar is visible, the balloon shows at once unless one is already
							// busy. It is then marked busy and tmrBusyBalloon is started.
							if(useBalloon) 
							{
								if(toolbar.IsHidden)
								{

									if (m_client.PopupOnCall)
									{
										balloonButton = item;
										if((!tmrBalloon.Enabled) && (!busyBalloon))
										{
											tmrBalloon.Enabled = true;
										}
									}
								}
								else
								{
									if(!busyBalloon)
									{
										if (toolbar.AutoHide) RecreateBalloon();
										busyBalloon = true;
										tmrBusyBalloon.Enabled = true;
										ShowBalloon(item);
									}
									else
									{
										System.Console.WriteLine(DateTime.Now.ToLongTimeString() + " UpdateActiveTable ignore balloon tip");
									}
								}
							
							}
							else if(entry.Equals(m_balloonEntry))
							{
								string[] items = item.ToolTipText.Split(new char[] {'\t'});
								if((items != null) && (items.Length > 0))
								{
									UpdateBalloon(items);
								}
							}
						}
					}
				}
				
				// Hides every button beyond the last updated row. Example: with lastRow 2 and one
				// orbit, items at index 4 and above are hidden and untagged.
				for(int index = tbCalls.Items.Count - 1; index > lastRow + monitoredOrbits.Count;index--)
				{
					tbCalls.Items[index].Tag = null;
					tbCalls.Items[index].Visible = false;
				}

				bool contactMgrEnabled = false;
			    CallTableEntry curEntry = m_client.CurrentEntry;

				// The contact-manager button is shown only when the current entry has a contact
				// name and the CRM provider number is a valid index into ilContacts.
				if((curEntry != null) && (m_client.ContactMgr != null) && (curEntry.ContactName.Length > 0))
				{
				    if ((m_client.Crm != null) && (m_client.Crm.ProviderNumber >= 0) && (m_client.Crm.ProviderNumber < ilContacts.Images.Count))
					{
						contactMgrEnabled = true;
						btnCM.ImageList = ilContacts;
						if(btnCM.ImageList.Images.Count > m_client.Crm.ProviderNumber)
					  {
					      btnCM.ImageIndex = (int)m_client.Crm.ProviderNumber;
					  }
					}
				}
				btnCM.Visible = contactMgrEnabled;
				}
			
						
			
			catch(Exception ex)
			{
				LogUtil.Log("UpdateActiveTable Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}

		}

		internal void UpdateParkingLot()
		{

			if(this.InvokeRequired)
			{
				// Re-posts itself to the UI thread, like UpdateActiveTable.
				this.BeginInvoke(new VoidEventHandler(this.UpdateParkingLot));
				return;
			}

			try
			{
				// Rebuilds each orbit button's tooltip from the ParkChangeArgs stored in that
				// button's Tag.
				foreach(DictionaryEntry de in monitoredOrbits)
				{
					((OrbitData)de.Value).TSButton.ToolTipText = GetOrbitTooltip((ParkChangeArgs)((OrbitData)de.Value).TSButton.Tag);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.UpdateParkingLot: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}

		}

		/// <summary>
		/// Formats seconds as [h:]mm:ss, with the hour not zero-padded. Examples: 65 gives "01:05"
		/// and 3725 gives "1:02:05". Because the test is strictly greater, exactly 3600 gives
		/// "60:00".
		/// </summary>
		protected string convertSecondsToString(long secs)
		{
			StringBuilder sb = new StringBuilder();

			if(secs > 3600)
			{
				sb.Append((secs/3600));
				sb.Append(':');
				secs %= 3600;
			}

			long mins = secs/60;

			if(mins < 10)
			{
				sb.Append('0');
			}

			sb.Append(mins);
			secs %= 60;
			sb.Append(':');

			if(secs < 10) 
			{
				sb.Append('0');
			}
			sb.Append(secs);

			return(sb.ToString());
		}
		
		/// <summary>
		/// Copies the selected node's number into cbNumber. An alternate number also takes its
		/// parent contact's name, a directory node leaves the fields unchanged, and any other node
		/// clears the number.
		/// </summary>
		private void TreeDropDown_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				TreeNode treeNode = cbtDir.TreeDropDown.SelectedNode;
				ContactItem contact = null;

				if(treeNode.Tag is ContactDirectory)
				{
					
				}
				else if(treeNode.Tag is ContactItem)
				{
					contact = (ContactItem)treeNode.Tag;
					cbNumber.Text = contact.Number;
				}
				else if(treeNode.Tag is AlternateNumber)
				{
					cbNumber.Text = ((AlternateNumber)treeNode.Tag).Number;
					if((treeNode.Parent != null) && (treeNode.Parent.Tag is ContactItem))
					{
						contact = (ContactItem)treeNode.Parent.Tag;
					}
				}
				else
				{
					cbNumber.Text = string.Empty;
				}
				if(contact != null)
				{
					cbtDir.Value = contact.Name.ToString();
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log(ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Marks the key as handled and sets keyStroke, so the Click raised by the key is swallowed
		/// once in btnDial_Click.
		/// </summary>
		private void btnDial_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
			keyStroke = true;
		}

		private void btnDial_Click(object sender, System.EventArgs e)
		{
			if(keyStroke)
			{
				keyStroke = false;
				return;
			}

			// The button's current image decides the action: dial the number in cbNumber if it is
			// non-empty, drop, or answer.
			if(btnDial.Image == imgDial)
			{
				if((m_client != null) && (cbNumber.Text.Length > 0))
				{
					m_client.InitiateDial(cbNumber.Text);
					return;
				}
			}
			else if(btnDial.Image == imgDrop)
			{
				m_client.HandleDrop();
				return;
			}
			else if(btnDial.Image == imgAnswer)
			{
				m_client.HandleAnswer();
				return;
			}
		}

		private void mnuPrefs_Click(object sender, System.EventArgs e)
		{
			ShowPreferences();
		}

		private void mnuProfiles_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any mode other than Compact queues the full-mode menu handler, which runs after
				// this handler returns.
				if(m_client.HandleProfiles() != GuiMode.Compact)
				{
					this.BeginInvoke(new EventHandler(this.mnuFull_Click), new object[]{sender, e});
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.mnuProfiles_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// The display mode and image size are recorded before the dialog, so ReloadPreferences can
		/// tell what changed.
		/// </summary>
		private void ShowPreferences()
		{
			curMode = FullName.DisplayMode;
			oldSize = m_client.ImageSize;

			if(m_client.ShowPreferences())
			{
				ReloadPreferences(false);
			}
		}

		/// <summary>
		/// force records its own baseline and reapplies edge, layout and buttons regardless of
		/// changes. Without force, the baseline comes from ShowPreferences.
		/// </summary>
		public void ReloadPreferences(bool force)
		{
			if(force)
			{
				Cursor = Cursors.WaitCursor;
				curMode = FullName.DisplayMode;
				oldSize = m_client.ImageSize;
			}
			if((m_client.Edge != m_edge) || force )
			{
				m_edge = m_client.Edge;
			}
			if((m_edge != toolbar.Edge) || (m_client.AutoHide != toolbar.AutoHide) || force)
			{
				// The form is hidden while the edge or auto-hide setting is changed and shown
				// again afterwards.
				this.Visible = false;
				
				if((m_edge != toolbar.Edge) || force)
				{
					ChangeLayout();
					toolbar.Edge = m_edge;
					Invalidate();
					RecreateBalloon();
				}
				
				toolbar.AutoHide = m_client.AutoHide;
				this.Visible = true;
			}
			// Quick Message is logged in when enabled and not yet started, and logged out and
			// cleared when disabled.
			if(m_client.QuickMessageEnabled)
			{
				if(QMsg == null)
				{
					m_client.loginQuickMessage(true);
					this.QMsgHandling(true);
				}
			}
			else 
			{
				if(QMsg != null)
				{
					m_client.loginQuickMessage(false);
					QMsg = null;
				}
			}
			InitOrbits();

			SetHeadsetText();

			// The directory list is reloaded only when the display mode changed since the baseline
			// was recorded.
			if(curMode != FullName.DisplayMode)
			{
				LoadDirList();
			}
			if((m_client.ToolPrefsChanged) || (oldSize != m_client.ImageSize) || force)
			{
				LayoutButtons();
			}
			
			// The layout is changed only when the ACD button's visibility no longer matches
			// whether the ACD connection is enabled.
			m_acdConn = m_client.AcdConnection;
			if((m_acdConn != null) && (m_acdConn.IsEnabled))
			{
				if(!btnAcd.Visible)
				{
					ChangeLayout();
				}
			}
			else
			{
				if(btnAcd.Visible)
				{
					ChangeLayout();
				}
			}


			EnableButtons(m_client.CommandMask);
			Cursor = DefaultCursor;
		}

		private void mnuTelCfg_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuCallLog_Click(object sender, System.EventArgs e)
		{
			m_client.ShowCallLog();
		}

		private void mnuVoicemailMessages_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(m_client.VmHandler != null)
				{
					m_client.VmHandler.ShowForm();
				}
			}
			catch(Exception ex) 
			{
				LogUtil.Log("frmAssist.mnuVoicemailMessages_Click: " + ex.Message);
			}
		}

		private void mnuDirDel_Click(object sender, System.EventArgs e)
		{
			try
			{
				cbtDir.DroppedDown = false;
				if(cbtDir.TreeDropDown.SelectedNode != null)
				{
					TreeNode treeNode = cbtDir.TreeDropDown.SelectedNode;
					string removeMsg = null;
					string contactName = null;

					TreeNode parent = treeNode;
					// Walks up from the selected node to the nearest ContactItem ancestor, for
					// example from an alternate-number node. The contact is removed by UniqueID
					// only after the Yes/No confirmation.
					while(!(parent.Tag is ContactItem))
					{
						parent = parent.Parent;
					}
				
					ContactItem current = (ContactItem)parent.Tag;
					contactName = current.Name.ToString();
					removeMsg = String.Format(Strings.GetString("Speed_MsgBox1"),contactName.ToString());
					DialogResult dr = MessageBox.Show(this,removeMsg,Strings.GetString("RemoveSpeed"),MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					if (dr == DialogResult.Yes)
					{
						m_client.RemoveFromSpeedDial(current.UniqueID );
					}
				}
			}
			catch(Exception ex) 
			{
				LogUtil.Log(ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}


		/// <summary>
		/// Rebuilds a contact node under fatherNode. Its alternate-number children are cleared, and
		/// it is removed from the parent when the name changed so it can be re-added in sorted
		/// order. updateSel keeps the selection if the node was selected before the rebuild.
		/// </summary>
		private void UpdateTreeNode(Tree tn, Tree fatherNode, ContactItem entry, bool isSelected)
		{
			bool updateSel = false;
			try
			{
				tn.Nodes.Clear();
				if(cbtDir.TreeDropDown.SelectedNode == tn)
				{
					updateSel = true;
				}
				
				int count = fatherNode.Nodes.Count;
				bool contains = fatherNode.Nodes.Contains(tn);
				if(contains)
				{
					if(!tn.Text.Equals(entry.Name.ToString()))
					{
						fatherNode.Nodes.Remove(tn);

						
						if(fatherNode.Nodes.Contains(tn))
						{
							System.Console.WriteLine("Failed to remove tree node");
						}
					}
				}
			}
			catch
			{
			}

			// The node text falls back to the contact's number when the name is empty.
			tn.Text = entry.Name.ToString();
			if(tn.Text.Length == 0)
			{
				tn.Text = entry.Number;
			}

			Tree numberNode;
			AlternateNumber num = null;
			AlternateList altNum = entry.AlternateNumbers;
			if(altNum.Count > 0)
			{
				for(int index = 0;index < altNum.Count;index++)
				{
					num = altNum[index];
					// Each alternate number becomes a sorted child labelled "Type - Number", with
					// the AlternateNumber kept in its Tag for selection handling.
					numberNode = tn.AddSortedTreeNode(num.Type + " - " + num.Number);
					numberNode.Tag = num;
				}
			}

			if(!fatherNode.Nodes.Contains(tn))
			{
				fatherNode.AddSortedTreeNode(tn);
			}

			if(isSelected || updateSel)
			{
				cbNumber.Text = entry.Number;
				cbtDir.TreeDropDown.SelectedNode = (TreeNode)tn;
			}
		}
		
		private void mnuDirEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				cbtDir.DroppedDown = false;
				if(cbtDir.TreeDropDown.SelectedNode != null)
				{
					TreeNode treeNode = cbtDir.TreeDropDown.SelectedNode;

					// A directory node cannot be edited. Any other node is walked up to its
					// ContactItem before editing.
					if(!(treeNode.Tag is ContactDirectory))
					{
						while(!(treeNode.Tag is ContactItem))
						{
							treeNode = treeNode.Parent;
						}

						UpdateDirectory((Tree)treeNode);
					}
				}
			}
			catch(Exception ex)
			{
				System.Console.WriteLine(ex.Message);	
				System.Console.WriteLine(ex.StackTrace);
			}
		}
	
		private void mnuDirDial_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown=false;

			// Reuses the dial button logic, so the action follows btnDial's current image and the
			// keyStroke flag.
			btnDial_Click(sender, e);
		}
		
		// Speed dial transfer
		private void mnuXfrBlind_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			m_client.BlindTransfer(cbNumber.Text);
		}

		// Speed dial supervised transfer
		private void mnuXfrSup_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			m_client.InitiateTransfer(cbNumber.Text,false);
		}

		private void mnuConf_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			m_client.InitiateConference(cbNumber.Text);
		}

		private void mnuVMail_Click(object sender, System.EventArgs e)
		{
			cbtDir.DroppedDown = false;
			String voiceboxNumber = null;
			
			voiceboxNumber = cbNumber.Text;

			// With no active call the voicemail number is dialled; otherwise the active call is
			// transferred to it.
			if(voiceboxNumber != null)
			{
				if(m_client.ActiveCall == null)
				{
					m_client.VoiceMailDial(voiceboxNumber);
				}
				else
				{
					m_client.VoiceMailTransfer(voiceboxNumber);
				}
			}
		}
		
		private void mnuEMail_Click(object sender, System.EventArgs e)
		{
			String emailAddr = null;
			cbtDir.DroppedDown = false;
			if(m_curContact != null)
			{
				emailAddr = m_curContact.EMail;
			}
			if(emailAddr != null)
			{
				// A non-zero return is logged in hexadecimal, for example 255 is logged as "ff".
				int ret = m_client.CreateEMail(emailAddr);
				if(ret != 0)
				{
					
					m_client.Log("E-Mail return: " + Convert.ToString(ret,16));
				}

			}
		}

		private void cmDirPop_Popup(object sender, System.EventArgs e)
		{
			bool modifyOk = false;
			bool edit = false;
			System.Console.WriteLine("CBT Value: " + cbtDir.Value);
			if(cbtDir.TreeDropDown.SelectedNode != null)
			{
				System.Console.WriteLine("Selected Node: " + cbtDir.TreeDropDown.SelectedNode.Text);
			}
			// Every item starts disabled and is enabled only for a selected contact, so a
			// directory node or an empty selection leaves the menu inert.
			mnuDirEdit.Enabled = false;
			mnuDirDial.Enabled = false;
			mnuDel.Enabled = false;
			mnuConf.Enabled = false;
			mnuXfrBlind.Enabled = false;
			mnuXfrSup.Enabled = false;
			mnuVMail.Enabled = false;
			mnuEMail.Enabled = false;
			TreeNode parent = cbtDir.TreeDropDown.SelectedNode;
			m_curContact = null;

			try
			{
				ContactItem item = null;
				if((parent != null) && (parent.Tag != null) && (parent.Tag is ContactItem))
				{
					item = (ContactItem)parent.Tag;
				}
				if((item == null) && (parent != null))
				{
					parent = parent.Parent;
					if(parent != null)
					{
						// When the parent's Tag is not a ContactItem, the cast throws and the
						// catch below logs it, leaving the items disabled.
						item = (ContactItem)parent.Tag;
					}
				}
			
				bool canDial = !m_client.DestinationActive;

				mnuVMail.Visible = m_client.VoiceMailEnabled;
			
				if(item != null)
				{
					m_curContact = item;
					ContactDirectory curDir = m_client.FindDirectory(item.UniqueID);

					if(curDir != null)
					{
						// Contacts in an "Internal" directory can use voicemail and be edited
						// according to CanEditDirectory. "External" contacts follow
						// CanEditContacts, and those in any other directory are always editable.
						if(curDir.Identifier.IndexOf("Internal") >= 0)
						{
							modifyOk = true;
							edit = m_client.CurrentUser.CanEditDirectory;
						}
						else if (curDir.Identifier.IndexOf("External") >= 0)
						{
							edit = m_client.CurrentUser.CanEditContacts;
						}
						else
						{
							edit = true;
						}
					}

					mnuDirEdit.Enabled = edit;
					mnuDel.Enabled = true;
					mnuVMail.Enabled = ((mnuVMail.Visible) && (canDial) && modifyOk);
					mnuEMail.Enabled = false;

					if((m_client.EMailEnabled) && ((item.EMail != null) && (item.EMail.Length > 0)))
					{
						mnuEMail.Enabled = true;
					}

					// Direct dial is offered only with no active call, and conference and
					// transfers only with one. Each also needs a number and no active destination.
					if(m_client.ActiveCall == null)
					{
						mnuDirDial.Enabled = ((canDial) && (cbNumber.Text.Length > 0));

						mnuConf.Enabled = false;
						mnuXfrBlind.Enabled = false;
						mnuXfrSup.Enabled = false;
					}
					else
					{
						mnuDirDial.Enabled = false;
						mnuConf.Enabled = ((canDial) && (cbNumber.Text.Length > 0));
						mnuXfrBlind.Enabled = ((canDial) && (cbNumber.Text.Length > 0));
						mnuXfrSup.Enabled = ((canDial) && (cbNumber.Text.Length > 0));
					}
				
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("Directory Popup Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}

		}
			
		private void Directory_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch(e.Button)
			{
				case MouseButtons.Right:
				{
					if(e.Clicks == 1)
					{
						// A right click selects the node under the cursor, so the context menu
						// acts on that node.
						TreeNode node = cbtDir.TreeDropDown.GetNodeAt(e.X,e.Y);
						if(node != null)
						{
							cbtDir.TreeDropDown.SelectedNode = node;
						}
					}
					break;
				}
				case MouseButtons.Left:
				{
					if(e.Clicks == 1)
					{
						TreeNode node = cbtDir.TreeDropDown.GetNodeAt(e.X,e.Y);
						if(node != null)
						{
							// The first root node is a new-entry row. Clicking it opens a new
							// directory entry, and TreeDropDown_BeforeSelect stops it from ever
							// becoming the selection.
							if((node.Index == 0) && (node.Parent == null))
							{
								NewDirEntry("edit");
							}
							if(cbtDir.TreeDropDown.SelectedNode != null)
							{
								System.Console.WriteLine("Current Node: " + cbtDir.TreeDropDown.SelectedNode.Text);
							}
						}
					}
					break;
				}

			}
		}

		private void TreeDropDown_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if((e.Node.Index == 0) && (e.Node.Parent == null))
			{
				e.Cancel = true;
			}
		}
		
	}


}
