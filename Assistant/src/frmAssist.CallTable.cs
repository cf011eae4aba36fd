/*
 * Turns telephony state into the main window's call controls. EnableButtons maps a feature bitmask
 * onto toolbar buttons and copies those states onto the matching menu items. UpdateActiveTable
 * keeps one button per call table row on the tbCalls toolbar, each with a state image and a
 * tab-separated tooltip. UpdateParkingLot refreshes the tooltips of the monitored park orbit
 * buttons. Each method checks InvokeRequired and re-posts itself with BeginInvoke, so it can be
 * called from any thread but does its work later, on the UI thread. tbCalls holds both call
 * buttons and orbit buttons tagged with ParkChangeArgs, so row numbers are mapped to button
 * positions by skipping the orbit buttons.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Text;

using Microsoft.Win32;

using ShellLib;
using static TorvoTix.Controls.PopupNotify;
using ElriNia;
using Constants;
using CtiClientCommon;
using TorvoTix.QuickMessage;
using TorvoTix.Directory;
using ClientUpdater;

using TorvoTix.Controls;

using TorvoTix.UdpEvent;



namespace Assistant
{
	/// <summary>
	/// frmAssist is the main application window
	/// </summary>
	public partial class frmAssist : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sets the enabled states of all buttons and menu items based upon the specified feature mask.
		/// </summary>
		/// <param name="mask">The PBXFeatures mask used to set the enabled states for all buttons and menu items.</param>
		internal virtual void EnableButtons(TelephonyFeatures mask)
		{
			// Default menu flags.
			bool resetToolbar=false;

			// BeginInvoke is asynchronous: the caller returns before any control changes, and
			// queued masks are applied in the order they were posted.
			if (this.InvokeRequired)
			{

				EnableCommandsEvent enableCallback = new EnableCommandsEvent(EnableButtons);
				this.BeginInvoke(enableCallback, new object[] { mask });
			}
			else
			{
				// m_lastMask stores the mask as it was passed in, before the corrections below may
				// replace the local copy with m_client.CurrentMask.
				m_lastMask = mask;
				try
				{
					// While DestinationActive is set, the else branch disables every call command.
					// The menu mirroring and the indicator updates after this if/else run in both
					// cases.
					if(!m_client.DestinationActive)
					{
						// Update enabled states of all buttons and menu items.
						btnDial.Enabled		= (mask & TelephonyFeatures.Dial)			!= 0;
						// The main Hold button also shows its state by colour: red when hold is
						// allowed and dark gray when it is not.
						btnMainHold.Enabled = (mask & TelephonyFeatures.Hold)            != 0;
						if (btnMainHold.Enabled)
						{
							btnMainHold.BackColor = Color.Red;
						}
						else
						{
							btnMainHold.BackColor = Color.DarkGray;
						}
						// onlyCall is the offering call, if any. It is used to reconcile the
						// Answer flag in the mask with the calls the client actually holds.
						CallDescriptor onlyCall = m_client.FindOfferingCall();
						tbAnswer.Enabled	= (mask & TelephonyFeatures.Answer)			!= 0;
						// If the mask lacks Answer but there is exactly one call and it is
						// offering, Answer is enabled and the rest of the buttons are read from
						// the client's current mask. For example, a mask posted just before the
						// ring state arrives still produces an enabled Answer button.
						if (!tbAnswer.Enabled)
						{
							// this can be caused by ring starting a little late.
							if(onlyCall != null && m_client.Calls.Count == 1)
							{
								LogUtil.Log("EnableButtons Mask mismatch {0} with offerinf call", mask.ToString());
								mask = m_client.CurrentMask;
								tbAnswer.Enabled = true;
							}
						}
						else
						{
							// In the reverse case, the mask allows Answer but nothing is offering.
							// Answer is then forced off and the client's current mask is used
							// instead. The mismatch is logged only when there are no calls at all.
							if (onlyCall == null)
							{
								if (m_client.Calls.Count == 0)
								{
									LogUtil.Log("EnableButtons Mask mismatch {0} with no offering call", mask);
								}
								// this can be caused by ring not finished, but not an issue.
								mask = m_client.CurrentMask;
								tbAnswer.Enabled = false;
							}
						}
						// The buttons from here on read the possibly replaced mask, so after
						// either correction they follow CurrentMask rather than the mask that was
						// passed in.
						tbHold.Enabled		= (mask & TelephonyFeatures.Hold)			!= 0;
						tbTransfer.Enabled	= (mask & TelephonyFeatures.Transfer)		!= 0;
						tbDrop.Enabled		= (mask & TelephonyFeatures.Drop)			!= 0;
						tbConf.Enabled		= (mask & TelephonyFeatures.Conference)		!= 0;
						tbPage.Enabled		= (mask & TelephonyFeatures.Page)			!= 0;
						tbPark.Enabled		= (mask & TelephonyFeatures.Park)			!= 0;
						tbUnpark.Enabled	= (mask & TelephonyFeatures.Unpark)			!= 0;
						tbFwd.Enabled		= (mask & TelephonyFeatures.Forward)			!= 0;
						tbDND.Enabled		= (mask & TelephonyFeatures.DoNotDisturb)				!= 0;
						tbPickup.Enabled	= (mask & TelephonyFeatures.Pickup)			!= 0;
						// Group pickup and other-group pickup have no bits of their own and simply
						// follow the Pickup flag.
						tbGrpPickup.Enabled = tbPickup.Enabled;
						tbOtherGrp.Enabled	= tbPickup.Enabled;
						tbBarge.Enabled		= (mask & TelephonyFeatures.BargeIn)			!= 0;
						tbMusic.Enabled		= (mask & TelephonyFeatures.BackgroundMusic)		!= 0;
						tbVOSplit.Enabled	= (mask & TelephonyFeatures.VoiceOver)			!= 0;
						btnVAnnounce.Enabled= (mask & TelephonyFeatures.VoiceOver)			!= 0;
						tbCustMsg.Enabled	= (mask & TelephonyFeatures.CustomMessage)		!= 0;
						tbAutoCB.Enabled	= (mask & TelephonyFeatures.AutoCallback)			!= 0;
						tbAutoRedial.Enabled= (mask & TelephonyFeatures.AutoRedial)		!= 0;
						tbCBRequest.Enabled	= (mask & TelephonyFeatures.CallbackRequest)		!= 0;
						btnVoiceMail.Enabled= (mask & TelephonyFeatures.VoiceMail)		!= 0;
						// Instant messaging and recording ignore the mask. Recording also needs an
						// active call table entry.
						tbIM.Enabled	= m_client.EnhancedChat  && m_client.CanChat;
						tbRecord.Enabled	= m_client.CanRecord		&& m_client.ActiveEntry != null;
						btnRedirect.Enabled	= (mask & TelephonyFeatures.Redirect)		!= 0;
						tbFwd.Enabled		= (mask & TelephonyFeatures.Forward)			!= 0;
						// Last-number redial is offered only when dialing is allowed and no call
						// can be dropped, that is, when the line is idle.
						tbLNR.Enabled		= btnDial.Enabled && !tbDrop.Enabled;
						// Night mode additionally requires an attendant on an extension device
						// that is not SIP-only, on top of the idle-line condition for redial.
						btnNight.Enabled	= tbLNR.Enabled && !m_client.IsSipOnly  && 
							m_client.IsAttendant && m_client.CurrentDevice.DeviceType == DeviceTypes.Extension;
						// btnDial serves as Hang Up, Answer or Dial, and its enabled state is
						// copied from whichever role it takes. Drop takes precedence, so a
						// connected call with a second call ringing shows the hang-up face.
						if(tbDrop.Enabled)
						{
							btnDial.Image = imgDrop;
							btnDial.Enabled = tbDrop.Enabled;
							toolTip1.SetToolTip(btnDial, Strings.GetString("HangUp"));
						}
						else if(tbAnswer.Enabled)
						{
							btnDial.Image = imgAnswer;
							btnDial.Enabled = tbAnswer.Enabled;
							toolTip1.SetToolTip(btnDial, Strings.GetString("Answer"));
						}
						else
						{
							btnDial.Image = imgDial;
							toolTip1.SetToolTip(btnDial, Strings.GetString("Dial"));
						}
						// A note can only be added while there is a call that could be dropped.
						tbNote.Enabled	= tbDrop.Enabled;
						// Switching the login is allowed only when the client has no calls.
						btnSwitch.Enabled	= m_client.CanSwitchLogin && m_client.Calls.Count == 0;
						tbPhoneImage.Enabled = !m_client.CtiMode && !m_client.IsSL;
						tbCustomWindow.Enabled = m_client.AllowCustomWindow;
						tbHead.Enabled =	m_client.CanToggleHeadset;
						mnuMultiRing.Enabled = m_client.HasMultiRing;
					}
					else
					{
						// Disable all commands for dialing.
						tbAnswer.Enabled	= false;
						tbHold.Enabled		= false;
						tbTransfer.Enabled	= false;
						tbDrop.Enabled		= false;
						btnDial.Enabled		= false;
						tbConf.Enabled		= false;
						tbPage.Enabled		= false;
						tbPark.Enabled		= false;
						tbUnpark.Enabled	= false;
						tbRecord.Enabled	= false;
						tbFwd.Enabled		= false;
						tbGrpPickup.Enabled	= false;
						tbOtherGrp.Enabled	= false;
						tbPickup.Enabled	= false;
						tbBarge.Enabled		= false;
						tbVOSplit.Enabled	= false;
						btnVAnnounce.Enabled= false;
						tbRecord.Enabled	= false;
						tbDND.Enabled		= false;
						tbMusic.Enabled		= false;
						tbCustMsg.Enabled	= false;
						tbAutoCB.Enabled	= false;
						tbAutoRedial.Enabled= false;
						tbCBRequest.Enabled	= false;
						tbLNR.Enabled		= false;
						tbNote.Enabled		= false;
						btnSwitch.Enabled	= false;
						btnRedirect.Enabled	= false;
						btnNight.Enabled	= false;
						btnVoiceMail.Enabled= false;
						tbPhoneImage.Enabled = false;
						tbCustomWindow.Enabled = false;
						tbHead.Enabled		= false;
						mnuMultiRing.Enabled = false;
					}
					// Menu items copy the toolbar states after either branch, so they also reflect
					// the Answer correction and the disable-all case.
					mnuAnswer.Enabled		= tbAnswer.Enabled;
					mnuHold.Enabled			= tbHold.Enabled;
					mnuTransfer.Enabled		= tbTransfer.Enabled;
					mnuDrop.Enabled			= tbDrop.Enabled;
					mnuConf.Enabled			= tbConf.Enabled;
					mnuConference.Enabled	= tbConf.Enabled;
					mnuPage.Enabled			= tbPage.Enabled;
					mnuPark.Enabled			= tbPark.Enabled;
					mnuUnpark.Enabled		= tbUnpark.Enabled;
					mnuRecord.Enabled		= tbRecord.Enabled;
					mnuForward.Enabled		= tbFwd.Enabled;
					mnuDND.Enabled			= tbDND.Enabled;
					mnuGrpPickup.Enabled	= tbGrpPickup.Enabled;
					mnuOtherGrp.Enabled		= tbOtherGrp.Enabled;
					mnuPickup.Enabled		= tbPickup.Enabled;
					mnuBarge.Enabled		= tbBarge.Enabled;
					mnuMusic.Enabled		= tbMusic.Enabled;
					mnuVOSplit.Enabled		= tbVOSplit.Enabled;
					mnuRedirect.Enabled		= btnRedirect.Enabled;
					mnuForward.Enabled		= tbFwd.Enabled;
					mnuNight.Enabled		= btnNight.Enabled;
					mnuCustMsg.Enabled		= tbCustMsg.Enabled;
					mnuAutoCB.Enabled		= tbAutoCB.Enabled;
					mnuAutoRedial.Enabled	= tbAutoRedial.Enabled;
					mnuCBReq.Enabled		= tbCBRequest.Enabled;
					mnuLNR.Enabled			= tbLNR.Enabled;
					mnuNote.Enabled			= tbNote.Enabled;
					// Update collaboration availability.
					tbChat.Enabled			= m_client.HasCollaboration;
					// Collaboration, video and data conference availability come from client
					// capabilities alone and are set even while DestinationActive is set.
					tbShare.Enabled			= m_client.HasCollaboration;
					tbWhiteboard.Enabled	= m_client.HasCollaboration;
					tbFtp.Enabled			= m_client.HasCollaboration;
					tbVideo.Enabled			= m_client.HasVideo;
					tbDataConf.Enabled			= m_client.CanDataConference;
					mnuVideo.Enabled		= tbVideo.Enabled;
					mnuWhiteboard.Enabled	= tbWhiteboard.Enabled;
					mnuShare.Enabled		= tbShare.Enabled;
					mnuChat.Enabled			= tbChat.Enabled;
					mnuFtp.Enabled			= tbFtp.Enabled;
					mnuDataConf.Enabled		= tbDataConf.Enabled;
					mnuSwitch.Enabled		= btnSwitch.Enabled;
					mnuVoiceMail.Enabled	= btnVoiceMail.Enabled;

					// Update the record button.
					if (tbRecord.Enabled)
					{
						// tbRecord.Tag holds the current face, "Stop" or "Record", so the image
						// and texts are swapped only when the recording state changes and not on
						// every refresh.
						if (m_client.IsRecording)
						{
							// Is recording; Ensure that the recording images are set.
							if (!tbRecord.Tag.Equals("Stop"))
							{
								tbRecord.Image = imgRecStop;
								tbRecord.Text = Strings.GetString("Stop");
								mnuRecord.Text = Strings.GetString("StopRecording");
								tbRecord.Tag = "Stop";
							}
						}
						else
						{
							// Is not recording; Ensure that the regular (not recording) images are set.
							if (!tbRecord.Tag.Equals("Record"))
							{
								// The image is replaced only when imgRecord exists. The text, menu
								// text and tag are updated regardless.
								if (imgRecord != null)
								{
									tbRecord.Image = imgRecord;
								}
								tbRecord.Text = Strings.GetString("Record");
								mnuRecord.Text = Strings.GetString("Record");
								tbRecord.Tag = "Record";
							}
						}
					}
					else if (!tbRecord.Tag.Equals("Record"))
					{
						// When recording is unavailable, the button is returned to its Record face
						// so that a Stop face is not left behind from an earlier call.
						if (imgRecord != null)
						{
							tbRecord.Image = imgRecord;
						}
						tbRecord.Text = Strings.GetString("Record");
						mnuRecord.Text = Strings.GetString("Record");
						tbRecord.Tag = "Record";
					}

					// The encryption icon follows the client's RtpEncrypted flag.
					if (m_client.RtpEncrypted)
					{
						picEncrypt.Visible = true;
					}
					else
					{
						picEncrypt.Visible = false;
					}

					// m_acdState caches the last agent state shown, so the icon is rebuilt only
					// when the state changes. Out maps to image 0, OffDuty to 2, WrapUp to 3, and
					// any other state to 1.
					if (m_acdConn != null && m_acdState != m_acdConn.CurrentState)
					{
						m_acdState = m_acdConn.CurrentState;
						int acdImage = 0;
						string acdTooltip = string.Empty;
						switch (m_acdState)
						{
							case AcdAgentStates.Out: acdImage = 0; acdTooltip = Strings.GetString("AcdLoggedOut"); break;
							case AcdAgentStates.OffDuty: acdImage = 2; acdTooltip = Strings.GetString("AcdBreak"); break;
							case AcdAgentStates.WrapUp: acdImage = 3; acdTooltip = Strings.GetString("AcdWrap"); break;
							default: acdImage = 1; acdTooltip = Strings.GetString("AcdLoggedIn"); break;
						}

						// If the image list is too short for the chosen index, the old image stays
						// but the tooltip is still updated. The image is scaled to m_acdSize.
						if (ilAcd.Images.Count > acdImage)
							btnAcd.Image = new Bitmap(ilAcd.Images[acdImage], m_acdSize);
						btnAcd.ToolTipText = acdTooltip;
					}

					// Volume is disabled in CTI mode. It is hidden outright when the PBX type is
					// Generic or later in the PbxType order.
					mnuVolume.Enabled = !m_client.CtiMode;
					if (m_client.CurrentPbx >= PbxType.Generic &&  !mnuVolume.Enabled)
						mnuVolume.Visible = false;
					mnuProfiles.Visible = m_client.CTIManager != null && !m_client.Standalone;

					// Update PhoneImage and Headset availability.
					mnuPhoneImage.Enabled		= tbPhoneImage.Enabled;
					mnuHead.Enabled				= tbHead.Enabled;
					// The headset button is hidden once the client reports no headset, and a
					// toolbar relayout is requested. Nothing here shows it again.
					if(tbButtons.Items.Contains(tbHead) && tbHead.Visible && !m_client.HasHeadset)
					{
						tbHead.Visible	= m_client.HasHeadset;
						resetToolbar	= true;
					}
				
					mnuHead.Visible				= m_client.HasHeadset;

					// Update CustomWindow availability.
					mnuCustomWindow.Enabled		= tbCustomWindow.Enabled;
					// If the custom window button's enabled state differs from AllowCustomWindow,
					// for example after the disable-all branch, it is reset to that value and a
					// relayout is requested.
					if(tbButtons.Items.Contains(tbCustomWindow) && tbCustomWindow.Enabled != m_client.AllowCustomWindow)
					{
						tbCustomWindow.Enabled	= m_client.AllowCustomWindow;
						resetToolbar			= true;
					}
					mnuCustomWindow.Visible = m_client.AllowCustomWindow;

					if(resetToolbar)
					{
						// The size-changed handler is called directly so the toolbar lays out
						// again after a button has changed visibility or state.
						this.frmAssist_SizeChanged(this, new System.EventArgs());
					}

					// Set all menu tag properties
					mnuAnswer.Tag			= tbAnswer;
					// Each menu item's Tag points to its toolbar button. The overflow count below
					// casts these tags back to ToolStripButton.
					mnuAutoCB.Tag			= tbAutoCB;
					mnuAutoRedial.Tag		= tbAutoRedial;
					mnuBarge.Tag			= tbBarge;
					mnuCBReq.Tag			= tbCBRequest;
					mnuChat.Tag				= tbChat;
					mnuConference.Tag		= tbConf;
					mnuCustMsg.Tag			= tbCustMsg;
					mnuCustomWindow.Tag		= tbCustomWindow;
					mnuDataConf.Tag			= tbDataConf;
					mnuPickup.Tag			= tbPickup;
					mnuDND.Tag				= tbDND;
					mnuDrop.Tag				= tbDrop;
					mnuForward.Tag			= tbFwd;
					mnuFtp.Tag				= tbFtp;
					mnuGrpPickup.Tag		= tbGrpPickup;
					mnuHead.Tag				= tbHead;
					mnuHold.Tag				= tbHold;
					mnuMusic.Tag			= tbMusic;
					mnuNight.Tag			= btnNight;
					mnuNote.Tag				= tbNote;
					mnuOtherGrp.Tag			= tbOtherGrp;
					mnuPage.Tag				= tbPage;
					mnuPark.Tag				= tbPark;
					mnuPhoneImage.Tag		= tbPhoneImage;
					mnuRecord.Tag			= tbRecord;
					mnuLNR.Tag				= tbLNR;
					mnuRedirect.Tag			= btnRedirect;
					mnuShare.Tag			= tbShare;
					mnuSwitch.Tag			= btnSwitch;
					mnuTransfer.Tag			= tbTransfer;
					mnuUnpark.Tag			= tbUnpark;
					mnuVideo.Tag			= tbVideo;
					mnuVoiceMail.Tag		= btnVoiceMail;
					mnuVOSplit.Tag			= tbVOSplit;
					mnuVAnnounce.Tag		= btnVAnnounce;
					mnuWhiteboard.Tag		= tbWhiteboard;
					mnuXLMeeting.Tag		= tbXLMeeting;
					mnuIM.Tag				= tbIM;
					// The multi-ring menu item is visible only when it is enabled.
					mnuMultiRing.Visible = mnuMultiRing.Enabled;
				}
				catch (Exception ex){LogUtil.Log("frmAssist.EnableButtons Error: {0}", ex.Message);}

				try
				{
					// This counts the overflow menu entries whose toolbar button is on tbButtons,
					// enabled and hidden, meaning it did not fit on the bar. More is enabled only
					// if at least one such button exists. If a tag cannot be cast, the exception
					// is logged and tbMore keeps its previous state.
					int count=0;
					foreach(ToolStripMenuItem item in tbMore.DropDownItems)
					{
						if(tbButtons.Items.Contains((ToolStripButton)item.Tag) &&
							((ToolStripButton)item.Tag).Enabled &&
							!((ToolStripButton)item.Tag).Visible)
						{
							count++;
						}
					}
					tbMore.Enabled = count>0;
				}
				catch (Exception ex){LogUtil.Log("frmAssist.EnableButtons Error: {0}", ex.Message);}
			}
		}

		/// <summary>
		/// Refreshes call rows startRow through lastRow, inclusive, as indexes into
		/// m_client.CallEntries. A row beyond the toolbar's button count gets a new button; any
		/// other row reuses its existing button.
		/// </summary>
		internal void UpdateActiveTable(int startRow, int lastRow)
		{
			if (this.InvokeRequired)
			{
				UpdateCallTableEvent callback = new UpdateCallTableEvent(UpdateActiveTable);
				this.BeginInvoke(callback, new object[] { startRow, lastRow });
			}
			else
			{
				try
				{
					CallTableEntry newEntry = null;
					ToolStripButton item = null;
					CallImages cImage = 0;
					bool isNew, showBalloon;
					TimeSpan tmpTimeSpan = TimeSpan.FromSeconds(0);
					// isNew marks a button that was created or newly bound to a call in this pass.
					// Only such buttons can trigger the pop-up and the balloon.
					for (int i = startRow; i <= lastRow; ++i)
					{
						isNew = showBalloon = false;
						// New call added
						if (i + monitoredOrbits.Count >= tbCalls.Items.Count)
						{
							// A row with no button but also no entry ends the whole update. In
							// that case the trailing hide loop and the contact button update below
							// are skipped.
							if (i >= m_client.CallEntries.Count)
							{
								return;
							}

							// A new button is appended, tagged with its entry, and routed to the
							// shared click handler. For example, with 2 orbits and 3 items, row 1
							// gives 1 + 2 >= 3, so a button is created.
							item = new ToolStripButton();
							tbCalls.Items.Add(item);
							newEntry = m_client.CallEntries[i];
							item.Tag = newEntry; 
							item.Click += new EventHandler(tbCalls_ButtonClick);
							isNew = true;

							if (newEntry.IsCall)
							{
								LogUtil.Log("frmAssist.UpdateActiveTable: Add button for entry {0}", newEntry.FirstCall);
							}
						}
						else
						{
							// Need to find the proper index to update because there could be
							// park changed args in the toobar items
							int idx = -1;
							// Walks the items, counting only those not tagged with ParkChangeArgs,
							// until the count reaches row i. For items [call, orbit, call] and i =
							// 1, the loop stops with currPark = 2.
							int currPark = 0;
							for (currPark = 0; currPark < tbCalls.Items.Count; currPark++)
							{
								if (!(tbCalls.Items[currPark].Tag is ParkChangeArgs))
								{
									idx++;
									if (idx == i)
										break;
								}
							}

							item = ((ToolStripButton)tbCalls.Items[currPark]);
							// Non-orbit tags are call table entries, or null for buttons that were
							// hidden and unbound earlier. A null tag means the button is reused
							// for the current entry.
							newEntry = (CallTableEntry)tbCalls.Items[currPark].Tag;
							if (newEntry == null)
							{
								newEntry = m_client.CallEntries[i];
								item.Tag = newEntry;

								if (newEntry.IsCall)
								{
									isNew = true;
									LogUtil.Log("frmAssist.UpdateActiveTable: Bind button to entry {0}", newEntry.FirstCall);
								}
							}

							// The button is shown again. If its entry has since left CallEntries,
							// it is hidden and unbound, but the rest of this pass still uses
							// newEntry.
							item.Visible = true;

							// If the call table entry was removed, remove the button from the Active Calls toolbar.
							if (m_client.CallEntries.IndexOf(newEntry) < 0)
							{
								tbCalls.Items[currPark].Tag = null;
								tbCalls.Items[currPark].Visible = false;
							}
						}

						// Only entries that represent calls get an image and a tooltip.
						if (newEntry.IsCall)
						{
							CallDescriptor call = newEntry.FirstCall;

							if (call == null)
								cImage = CallImages.Idle;
							else
							{
								if (call.State == CallStates.Idle)
								{
									try
									{
										// Idle calls have their button hidden and unbound for reuse,
										// so the positions of all later buttons stay the same.
										item.Tag = null;
										// The button keeps its position in tbCalls, so the
										// row-to-button mapping stays the same for later rows.
										item.Visible = false;
									}
									catch {}
									continue;
								}

								// by default we assume an active call, change this as
								// necessary based on the call state.
								cImage = CallImages.Active;

								int newAddress = call.Address;
								m_client.Provider.GetNameForAddress(newAddress);
								
								// Are we rendering an active conference child call?
								// Render the image as a conference if this entry is currently involved in a conference.
								if (call.IsChildCall)
								{
									// For a child of the current conference, the image follows the
									// conference's primary call: OnHoldPendConf, OnHold, ParkHold
									// and PrivateHold give Held, and other states give Active. The
									// state checks below can still replace this image.
									CallDescriptor primaryCall = m_client.Provider.ConferenceCall;
									if(primaryCall != null)
									{
										CallDescriptor childCall = null;
										for (int k = 0; k < primaryCall.ChildCallCount; ++k)
										{
											childCall = m_client.Calls.Find(primaryCall.GetChildHandleAt(k));
											if(call.Equals(childCall))
											{
												if ((primaryCall.State == CallStates.OnHoldPendConf) ||
													(primaryCall.State == CallStates.OnHold) ||
													(primaryCall.State == CallStates.ParkHold))
												{
													cImage = CallImages.Held;
												}
												else if(primaryCall.State == CallStates.PrivateHold)
												{
													cImage = CallImages.Held;
												}
												else
												{
													cImage = CallImages.Active;
												}
											}
										}
									}
								}
			
								// Check call states and assign appropriate state images.
								if (call.State == CallStates.Offering)
								{
									// A ringing call triggers the pop-up only when its button was
									// just created or bound, so later refreshes do not steal focus
									// again.
									cImage = CallImages.Ringing;

									showBalloon = isNew;	// Only show balloon tip for new calls

									if (isNew)
									{
										// With auto-hide on, the app bar is revealed only if
										// PopupOnCall is set, and the window is forced to the
										// foreground only if MakeTopOnCall is also set. Without
										// auto-hide, either flag forces the window to the
										// foreground.
										if (m_client.AutoHide)
										{
											if (m_client.PopupOnCall)
											{
												LogUtil.Log("frmAssist.UpdateActiveTable: Unhide for new call");
												toolbar.ShowAutoHideAppBar(true);
												this.BringToFront();
												if(m_client.MakeTopOnCall)
												{
													IntPtr toppy = ShellApi.GetForegroundWindow();
													if(!toppy.Equals(this.Handle))
													{
														ShellLib.ShellApi.SetForegroundWindow(this.Handle);
													}
												}
											}
										}
										else if(m_client.PopupOnCall || m_client.MakeTopOnCall)
										{
											LogUtil.Log("frmAssist.UpdateActiveTable: Set foreground window");
											IntPtr toppy = ShellApi.GetForegroundWindow();
											if(!toppy.Equals(this.Handle))
											{
												ShellLib.ShellApi.SetForegroundWindow(this.Handle);
											}
										}
										// DoEvents pumps pending messages so the window can paint
										// before the tooltip and balloon work continues.
										Application.DoEvents();
									}
								}
								else if (call.State == CallStates.Accepted)
									cImage = CallImages.Active;
								else if (call.State == CallStates.Dialing ||
									call.State == CallStates.Ringback ||
									call.State == CallStates.Dialtone ||
									call.State == CallStates.OnHoldPendTransfer)
									cImage = CallImages.Active;
								else if (call.State == CallStates.Busy ||
									call.State == CallStates.SpecialInfo)
									cImage = CallImages.Active;
								else if (call.State == CallStates.OnHoldPendConf)
									cImage = CallImages.Held;
								else if (call.State == CallStates.ParkHold)
									cImage = CallImages.Parked;
								else if (call.State == CallStates.OnHold)
								{
									// A held call shows Held unless DestinationActive is set. In a
									// multi-call entry, a second call that is not on hold makes it
									// Active; for example, calls [OnHold, Accepted] show Active.
									if (!m_client.DestinationActive)
									{
										cImage = CallImages.Held;

										if (newEntry.CallCount > 1)
										{
											call = newEntry.getCallAt(1);
											if (call.State != CallStates.OnHold)
												cImage = CallImages.Active;
										}
									}
									else
										cImage = CallImages.Active;
								}
								else if (call.State == CallStates.PrivateHold)
								{
									// With DestinationActive set, a private hold keeps whatever
									// image was chosen earlier, which is Active by default or the
									// image derived from the conference.
									if (!m_client.DestinationActive)
										cImage = CallImages.Active;
								}
								else if (call.State == CallStates.Conferenced)
								{
									cImage = CallImages.Active;
								}
								else if (call.State == CallStates.Suspended)
								{
									cImage = CallImages.Active;
								}
							
								// ImageIndex is the numeric CallImages value. It is assigned only
								// when it changes.
								if(item.ImageIndex != (int)cImage)
									item.ImageIndex = (int)cImage;

								// Without enhanced park, parked calls use image 1 instead of the
								// Parked image.
								if (cImage == CallImages.Parked &&  !m_client.EnhancedPark)
									item.ImageIndex = 1;

								// The tooltip has four tab-separated fields: name, IDs, state and
								// elapsed time. The balloon code later splits it on tabs.
								StringBuilder tbTip = new StringBuilder();
							
								// Several IDs are listed only for multi-call entries whose call is
								// a conference or child call. Otherwise only the first call is
								// shown.
								int numIds = 1;
								if (newEntry.CallCount > 1)
								{
									// Only conference entries can have more than one call.
									// Check just to be safe.
									if (call.IsChildCall || call.IsConferenceCall)
										numIds = newEntry.CallCount;
								}

								// Display the name if available.
								if (String.IsNullOrEmpty(newEntry.DisplayName))
								{
									// With no display name, the first field shows the trunk number
									// padded to three digits (trunk 7 gives "007") or, failing
									// that, the current extension.
									if (call.Trunk > 0)
										tbTip.Append(Strings.Format(Strings.GetString("TrunkFmt"), call.Trunk.ToString("000")));
									else
										tbTip.Append(Strings.Format(Strings.GetString("LineFmt"), m_client.CurrentExtension));
								}
								else
									tbTip.Append(newEntry.DisplayName);
								tbTip.Append("\t");

								// Display the call's callerID on the 2nd line
								string itemID = ""; string itemName = "";
								// The conference call itself adds nothing to the list. Every other
								// call adds "ID" or "ID/Name", and calls after the first start on
								// a new line within the same field.
								for (int j = 0; j < numIds; ++j)
								{
									call = newEntry.getCallAt(j);
									if (call != null)
									{
										itemID = ""; itemName = "";
										if (!call.IsConferenceCall)
										{
											string timeVal = null;

											if (call.Outbound)
											{
												// Display the called ID and name if it is available.
												if (call.CalledID != null && call.CalledID.Length > 0)
												{
													itemID = call.CalledID;
													itemName = call.CalledName;
												}
												else
												{
													// An outbound call without CalledID splits its
													// string form at the first colon into ID and name,
													// so "1234:Desk" gives ID "1234" and name "Desk".
													// With no colon, or one at position 0, both stay
													// empty.
													timeVal = call.ToString();
													if (timeVal.IndexOf(':') > 0)
													{
														itemName = timeVal.Substring(timeVal.IndexOf(':') + 1);
														itemID = timeVal.Substring(0, timeVal.IndexOf(':'));
													}
												}
											}
											else
											{
												// Display the calling ID and name if it is available.
												if (call.CallerID != null && call.CallerID.Length > 0)
													itemID = call.CallerID;
												if (call.CallerName != null && call.CallerName.Length > 0)
													itemName = call.CallerName;
											}

											// An empty ID falls back to the trunk text or the ICM
											// string.
											if (string.IsNullOrEmpty(itemID))
											{
												if (call.Trunk > 0)
													itemID = string.Format(Strings.GetString("TrunkFmt"), call.Trunk.ToString("000"));
												else
													itemID = Strings.GetString("ICM");
											}

											if (itemID.Length > 0)
											{
												if (j > 0)
													tbTip.Append('\n');
												tbTip.Append(itemID);
												if (itemName.Length > 0)
												{
													tbTip.Append('/');
													tbTip.Append(itemName);
												}
											}
										}
									}
								}

								tbTip.Append("\t");
												
								// Display the call state on the 3rd line.
								if (cImage == CallImages.Active)
									tbTip.Append(Strings.GetString("Active"));
								else if (cImage == CallImages.Ringing)
								{
									// A ringing call that is a recall shows the recall text. It
									// includes the redirecting ID when one is present.
									call = newEntry.getCallAt(0);
									if (call != null && call.IsRecalling)
									{
										if (string.IsNullOrEmpty(call.RedirectingID))
											tbTip.Append(Strings.GetString("Recalling"));
										else
											tbTip.Append(Strings.Format(Strings.GetString("RecallFrom"), call.RedirectingID));
									}
									else
										tbTip.Append(Strings.GetString("Ringing"));
								}
								else if (cImage == CallImages.Held)
									tbTip.Append(Strings.GetString("Hold"));
								else if (cImage == CallImages.Parked)
								{
									if(!m_client.EnhancedPark)
										tbTip.Append(Strings.GetString("Parked"));
									else
										tbTip.Append(Strings.Format(Strings.GetString("Parked_At"), call.ParkLocation));
								}

								tbTip.Append("\t");

								// Display timer on the 4th line.
								Int64 callTime = 0;
								// Held, parked and offering calls, and OnHold or PrivateHold calls
								// while DestinationActive is not set, are timed from their last
								// state change. Other calls are timed from connect time, or from
								// creation time if ConnectTime is still MinValue.
								try
								{
									DateTime checkTime = DateTime.Now;
									if	(call.State == CallStates.OnHoldPendConf ||
										call.State == CallStates.ParkHold ||
										call.State == CallStates.Offering ||
										(!(m_client.DestinationActive) && (call.State == CallStates.OnHold || call.State == CallStates.PrivateHold))) 
										tmpTimeSpan = (checkTime).Subtract(call.LastStateChangeTime);
									else if (call.ConnectTime.Equals(DateTime.MinValue))
										tmpTimeSpan = (checkTime).Subtract(call.CreateTime);
									else
										tmpTimeSpan = (checkTime).Subtract(call.ConnectTime);

									// Convert.ToInt32 throws on very large spans. The catch then
									// shows 0 seconds, and the next check also turns a negative
									// span into 0. A call connected 90 seconds ago shows
									// convertSecondsToString(90).
									callTime = Convert.ToInt32(tmpTimeSpan.TotalSeconds);
								}
								catch (Exception ex){LogUtil.Log("UpdateCallTable TimeSpan Error for TimeSpan " + tmpTimeSpan.TotalSeconds + " : " + ex.Message);callTime = 0;}

								if(callTime<0)
									callTime = 0;
								tbTip.Append(convertSecondsToString(callTime));
							
								item.ToolTipText = tbTip.ToString();
							
								// Only show balloon tip the first time. We don't want to flood it with balloon tips.
								if (showBalloon)
								{
									// Display the balloon, since it's a new call.
									if (toolbar.IsHidden)
									{
										// When the bar is hidden, the button is stored and
										// tmrBalloon is started so the balloon appears after the
										// bar has finished showing. This happens unless the timer
										// is already running or another balloon is busy.
										if (m_client.PopupOnCall)
										{
											// The AutoHide if true, will automatically display the balloon.
											// We need to wait for the toolbar to display fully before we can show the balloon.
											balloonButton = item;
											if (!tmrBalloon.Enabled && !busyBalloon)
												tmrBalloon.Enabled = true;
										}
									}
									else if (!busyBalloon)
									{
										// Appbar is open. We need to show the balloon.
										if (toolbar.AutoHide)
											RecreateBalloon();

										LogUtil.Log("frmAssist.UpdateActiveTable busyBalloon = true, show balloon");
										// busyBalloon, together with tmrBusyBalloon, keeps a
										// second new call from replacing a balloon that is still
										// on screen.
										busyBalloon = true;
										tmrBusyBalloon.Enabled = true;
										ShowBalloon(item);
									}
									else
									{
										// Do not show balloon tip. It is busy showing another balloon.
										LogUtil.Log("frmAssist.UpdateActiveTable ignore balloon tip with busy balloon");
									}
								}
								else if (newEntry.Equals(m_balloonEntry))
								{
									// If this entry's balloon is already showing, its text is
									// refreshed from the tab-separated tooltip fields.
									string[] parts = item.ToolTipText.Split(new char[] {'\t'});
									if (parts != null && parts.Length > 0)
									{
										UpdateBalloon(parts);
									}
								}
							}
						}
					}


					// Re-adjust indexing if rows have been removed.
					for (int i = tbCalls.Items.Count - 1; i > lastRow + monitoredOrbits.Count; --i)
					{
						// Buttons beyond lastRow plus the orbit count are hidden and unbound for
						// reuse. With 6 items, lastRow 2 and 1 orbit, items 5 and 4 are cleared.
						tbCalls.Items[i].Tag = null;
						tbCalls.Items[i].Visible = false;
					}

					bool contactItem = false;
					CallTableEntry currCall = m_client.CurrentEntry;
					// The contact button appears only when the current entry has a contact name
					// and the CRM provider number is a valid index into ilContacts. That number is
					// used as the image index.
					if (currCall != null && m_client.ContactMgr != null && currCall.ContactName.Length > 0 && m_client.Crm != null && m_client.Crm.ProviderNumber >= 0 && m_client.Crm.ProviderNumber < ilContacts.Images.Count)
					{
						contactItem = true;
						btnCM.ImageList = ilContacts;
						if (btnCM.ImageList.Images.Count > m_client.Crm.ProviderNumber)
							btnCM.ImageIndex = m_client.Crm.ProviderNumber;
					}

					btnCM.Visible = contactItem;

				}
				catch (Exception ex)
				{
					LogUtil.Log("UpdateActiveTable Error: " + ex.Message);
					LogUtil.Log(ex.StackTrace);
				}
			}
		}

		/// <summary>
		/// Recomputes each monitored orbit's tooltip from the ParkChangeArgs stored in its button's
		/// Tag. monitoredOrbits values are OrbitData, and any failure is logged.
		/// </summary>
		internal void UpdateParkingLot()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new VoidEventHandler(UpdateParkingLot));
			}
			else
			{
				try
				{
					foreach (DictionaryEntry de in monitoredOrbits)
					{
						((OrbitData)de.Value).TSButton.ToolTipText = GetOrbitTooltip((ElriNia.ParkChangeArgs)((OrbitData)de.Value).TSButton.Tag);
					}
				}
				catch (Exception ex)
				{
					LogUtil.Log("frmAssist.UpdateParkingLot: " + ex.Message);
					LogUtil.Log(ex.StackTrace);
				}
			}
		}
	}
}
