/*
 * Lays out the console's toolbar, parking-lot orbit buttons and BLF panels, turns function-key
 * presses into the matching button click handlers, shows quick messages and records their replies,
 * and registers a system-wide hotkey. ReloadPreferences is the hub: it reads change flags on
 * m_client and calls LayoutBlfs, LayoutButtons, InitOrbits, SetHeadsetText and EnableButtons as
 * needed. m_client.FunctionKeys is shared by LayoutButtons, which decides which toolbar buttons
 * appear and in what order, and ProcessCmdKey, which maps keystrokes to actions. Handlers that can
 * run on other threads re-post themselves to the form's thread with BeginInvoke, and most methods
 * log exceptions instead of throwing them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Media;
using TorvoTix.QuickMessage;
using TorvoTix.Controls;
using CtiClientCommon;
using TorvoTix.UdpEvent;
using CtiConsole.Properties;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1;
using Microsoft.Win32;
namespace CtiConsole
{
	public partial class frmConsole : System.Windows.Forms.Form, IConsoleForm
	{
        /// <summary>
        /// Saves the panel layouts when the user leaves the speed-dial tab, but only if the speed
        /// panel reports that its layout changed.
        /// </summary>
        private void tabBlfs_Deselected(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
			try
			{
				// The page is found by comparing its Name with the localized "Speed_Dial" string,
				// so the page's Name must come from the same string lookup.
				if ((e.TabPage != null) && (e.TabPage.Name == Constants.Strings.GetString("Speed_Dial")))
				{
					if (m_spdPanel.LayoutChanged)
					{
						this.SaveLayouts();
						// The flag is reset after the save, so leaving the tab again without
						// further edits does not save a second time.
						m_spdPanel.LayoutChanged = false;
					}
				}
			}
			catch (Exception err)
			{
				LogUtil.Log("Form1.tabBlfs_Deselected: {0}", err.Message);
			}
		}
        /// <summary>
        /// Rebuilds the toolbar from scratch using FunctionKeys. Each key whose Action is a
        /// ToolStripButton is sized, styled, given a tooltip and added if enabled. The More
        /// drop-down is appended last with its items sorted, and the size-changed handler is then
        /// run again.
        /// </summary>
        private void LayoutButtons()
		{
			// AutoSize stays off during the rebuild and is switched back on only when a button
			// other than the phone image is added.
			tsButtons.AutoSize = false;
			tsButtons.Items.Clear();
			ToolStripButton btn;
			int btnHeight = 32;
			int btnWidth = 32;
			bool standardAutoSize = false;
			SizeF fontSize;
			// This Graphics object is used only to measure label text when buttons show both image
			// and text.
			Graphics g = this.CreateGraphics();
			ToolStripItemDisplayStyle tsStyle = ToolStripItemDisplayStyle.Image;
			AcceleratorKey[] keys = m_client.FunctionKeys;
			// ImageSize 0 selects the compact style: a 40-pixel strip, 32x32 buttons and 20x20
			// images with no text. Any other value gives a 59-pixel strip, 64x51 buttons, 32x32
			// images and text labels.
			if (m_client.ImageSize == 0)
			{
				tsButtons.Height = 40;
				btnHeight = 32;
				btnWidth = 32;
				standardAutoSize = false;
				tsButtons.ImageScalingSize = new Size(20, 20);
				tsStyle = ToolStripItemDisplayStyle.Image;
			}
			else
			{
				tsButtons.Height = 59;
				tsButtons.ImageScalingSize = new Size(32, 32);
				btnHeight = 51;
				btnWidth = 64;
				standardAutoSize = false;
				tsStyle = ToolStripItemDisplayStyle.ImageAndText;
			}
			Font standardFont = new Font(FontFamily.GenericSansSerif, 8.25F);
			Color textColor = Color.Black;
			if (m_client.IsTypeB)
			{
				textColor = Color.Black;
			}
			tsButtons.ForeColor = textColor;
			int width = ClientSize.Width;
			// Buttons are added in FunctionKeys array order, so that order becomes the order on
			// the toolbar.
			for (int i = 0; i < keys.Length; i++)
			{
				if ((keys[i].Action != null) && (keys[i].Action is ToolStripButton))
				{
					btn = (ToolStripButton)keys[i].Action;
					{
						// Visible follows the key's Enabled flag even for buttons that the checks
						// below keep off the strip.
						btn.Visible = keys[i].Enabled;
						// A key with no binding gets only its description as the tooltip; a bound
						// key gets ToKeyString(), a dash, then the description. The headset button
						// is the exception in both cases, because its tooltip depends on the
						// current headset mode.
						if (keys[i].Key == Keys.None)
						{
							if (btn == btnHead)
							{
								SetHeadsetText();
							}
							else
							{
								btn.ToolTipText = keys[i].Description;
							}
						}
						else
						{
							if (btn == btnHead)
							{
								SetHeadsetText();
							}
							else
							{
								btn.ToolTipText = keys[i].ToKeyString() + " - " + keys[i].Description;
							}
						}
						btn.Height = btnHeight;
						btn.AutoSize = standardAutoSize;
						btn.Width = btnWidth;
						btn.DisplayStyle = tsStyle;
						btn.Font = standardFont;
						btn.ForeColor = textColor;
						// With the 64-pixel text-mode width, a label measuring 68 pixels or more
						// turns on AutoSize for that one button so it grows to fit instead of
						// being clipped.
						if ((tsStyle == ToolStripItemDisplayStyle.ImageAndText) && (!standardAutoSize))
						{
							fontSize = g.MeasureString(btn.Text, btn.Font);
							if (fontSize.Width >= (btnWidth + 4))
							{
								btn.AutoSize = true;
							}
						}
						if (keys[i].Enabled)
						{
							// The headset button is added only when the client reports a headset.
							// The phone image is left out in SL or CTI mode, and adding it does
							// not turn the strip's AutoSize back on.
							if (btn == btnHead)
							{
								if (m_client.HasHeadset)
								{
									tsButtons.Items.Add(btn);
									tsButtons.AutoSize = true;
								}
							}
							else if (btn == btnPhoneImage)
							{
								if (m_client.IsSL || m_client.CtiMode)
								{
									Log("LayoutButtons: Hide Phone Image in SL mode");
								}
								else
								{
									tsButtons.Items.Add(btn);
								}
							}
							else
							{
								tsButtons.Items.Add(btn);
								tsButtons.AutoSize = true;
							}
						}
					}
				}
			}
			// The More button gets the same size and style as the others and is always the last
			// item on the strip.
			btnMore.Height = btnHeight;
			btnMore.AutoSize = standardAutoSize;
			btnMore.Width = btnWidth;
			btnMore.DisplayStyle = tsStyle;
			btnMore.ForeColor = textColor;
			tsButtons.Items.Add(btnMore);
			// The drop-down items are copied out, sorted with a comparer that is given the
			// toolbar, cleared and added back. Clearing first keeps each item from appearing
			// twice.
			ToolStripItem[] items = new ToolStripItem[btnMore.DropDownItems.Count];
			btnMore.DropDownItems.CopyTo(items, 0);
			Array.Sort(items, new CtiClientCommon.MoreMenuItemComparer(tsButtons));
			btnMore.DropDownItems.Clear();
			btnMore.DropDownItems.AddRange(items);
			// The size-changed handler is called directly with null arguments so the
			// size-dependent layout is applied to the new set of buttons.
			this.frmConsole_SizeChanged(this, null);
		}
        /// <summary>
        /// Rebuilds the orbit flow panel, putting the valet button first when settings ask for it
        /// and then one button per monitoredOrbits entry, in that collection's enumeration order.
        /// </summary>
        private void LayoutParkingLot()
		{
			try
			{
				btnValet.Visible = m_client.CurSettings.EnhancedParkSettings.DisplayValetButton;
				flpOrbits.Controls.Clear();
				pnlOrbits.Visible = true;
				if (m_client.CurSettings.EnhancedParkSettings.DisplayValetButton)
				{
					flpOrbits.Controls.Add(btnValet);
				}
				foreach (DictionaryEntry de in monitoredOrbits)
				{
					// Every value must be OrbitData. If it is not, the cast throws and is logged,
					// and the panel keeps only the buttons added so far.
					OrbitData od = (OrbitData)de.Value;
					flpOrbits.Controls.Add(od.Button);
				}
			}
			catch (Exception err)
			{
				LogUtil.Log("Form1.LayoutParkingLot: {0}", err.Message);
			}
		}
        /// <summary>
        /// Passes text to the client's logger when a client exists. Failures are swallowed, so the
        /// many catch blocks that call this can never throw from their own logging.
        /// </summary>
        private void Log(string s)
		{
			try
			{
				if (m_client != null)
				{
					m_client.Log(s);
				}
			}
			catch (Exception err)
			{
			}
		}
		/// <summary>
		/// Writes to the log window only while one exists, and ignores any error.
		/// </summary>
		public void LogToForm(string s)
		{
			try
			{
				if (LogForm != null)
				{
					LogForm.Log(s);
				}
			}
			catch (Exception err)
			{
			}
		}
        /// <summary>
        /// Quick-message arrival can be raised off the UI thread. In that case the method queues
        /// itself on the form's thread with the same arguments and returns. On the UI thread it
        /// optionally plays a chime and then opens a new frmMessage window for this message.
        /// </summary>
        public void m_QMsgClient_MsgReceived(QMsgUser sender, QMsgMessage msg)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    RxMsgHandler caller = new RxMsgHandler(m_QMsgClient_MsgReceived);
                    object[] args = { sender, msg };
                    this.BeginInvoke(caller, args);
                }
                else
                {
                    if (m_client.ChimeOnMessage)
                    {
                        try
                        {
                            // The whole embedded WAV resource is read into memory and played. Any
                            // failure here is suppressed so the message window still opens.
                            System.IO.Stream audioStream = CtiClientCommon.Properties.Resources.NewTextMessage;
                            Byte[] wavFile = new Byte[audioStream.Length];
                            audioStream.Read(wavFile, 0, Convert.ToInt32(audioStream.Length));
                            SoundUtilities.SoundPlayer.Play(wavFile);
                        }
                        catch { }
                    }
                    // Each incoming message gets its own window, and the message is added to its
                    // list before the window is shown.
                    frmMessage frm = new frmMessage(m_client.QuickMessageClient);
                    frm.messages.Add(msg);
                    frm.Show();
                }
            }
            catch (Exception err)
            {
                this.Log("Form1.m_QMsgClient_MsgReceived: " + err.Message);
            }
        }
        /// <summary>
        /// Matches a reply to the call table entry it answers: a non-call entry whose QMessage has
        /// the original's UniqueID and whose Recipient equals the replying user's name. Only the
        /// first match is marked replied, and a reply with no match is dropped.
        /// </summary>
        public void m_QMsgClient_ReplyReceived(QMsgUser sender, QMsgMessage original, string reply)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    RxReplyHandler caller = new RxReplyHandler(m_QMsgClient_ReplyReceived);
                    object[] args = { sender, original, reply };
                    this.BeginInvoke(caller, args);
                }
                else
                {
                    CallTableEntry entry = null;
                    for (int i = 0; i < m_client.CallEntries.Count; i++)
                    {
                        entry = m_client.CallEntries[i];
                        if (!entry.IsCall && entry.QMessage != null && entry.QMessage.UniqueID == original.UniqueID &&
                            entry.Recipient == sender.Name)
                        {
                            entry.ReplyReceived = true;
                            entry.ResponseText = reply;
                            if (m_client.ChimeOnMessage)
                            {
                                try
                                {
                                    System.IO.Stream audioStream = CtiClientCommon.Properties.Resources.NewTextMessage;
                                    Byte[] wavFile = new Byte[audioStream.Length];
                                    audioStream.Read(wavFile, 0, Convert.ToInt32(audioStream.Length));
                                    SoundUtilities.SoundPlayer.Play(wavFile);
                                }
                                catch { }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                this.Log("Form1.m_QMsgClient_ReplyReceived: " + err.Message);
            }
        }
        /// <summary>
        /// Runs before controls see a keystroke. keyData includes modifier bits, so a key bound
        /// with Ctrl matches only when Ctrl is held.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool processed = false;
			try
			{
				// While a destination is active, function keys are not looked up at all and every
				// keystroke goes to the base class.
				if ((m_client != null) && !m_client.DestinationActive)
				{
					AcceleratorKey[] keys = m_client.FunctionKeys;
					EventArgs nullArgs = new EventArgs();
					for (int i = 0; i < keys.Length; i++)
					{
						if (keys[i].Key == keyData)
						{
							if (keys[i].Enabled)
							{
								// The key is consumed as soon as an enabled binding matches, even
								// if the target button is disabled or the feature bit is missing.
								// A disabled binding does not consume the key, and the search goes
								// on to later entries with the same key.
								processed = true;
								switch (keys[i].Function)
								{
									case Accelerators.Answer:
										if (btnAns.Enabled)
										{ btnAns_Click(btnAns, null); }
										break;
									// These feature cases check a bit in CurrentMask instead of a
									// button's Enabled state.
									case Accelerators.AutoCallback:
										if ((m_client.CurrentMask & ElriNia.TelephonyFeatures.AutoCallback) != 0)
										{ m_client.HandleAutoCallback(); }
										break;
									case Accelerators.AutoRedial:
										if (btnRedial.Enabled)
										{ btnRedial_Click(btnRedial, null); }
										break;
									case Accelerators.BackgroundMusic:
										if ((m_client.CurrentMask & ElriNia.TelephonyFeatures.BackgroundMusic) != 0)
										{ m_client.HandleBackgroundMusic(); }
										break;
									case Accelerators.Barge:
										if (btnBarge.Enabled)
										{ btnBarge_Click(btnBarge, null); }
										break;
									case Accelerators.CallbackRequest:
										if ((m_client.CurrentMask & ElriNia.TelephonyFeatures.CallbackRequest) != 0)
										{ m_client.HandleCallbackRequest(); }
										break;
									case Accelerators.Conference:
										if (btnConf.Enabled)
										{ btnConf_Click(btnConf, null); }
										break;
									// DayNight calls EnableDestination with the Dnd state when the
									// NightMode feature bit is set.
									case Accelerators.DayNight:
										if ((m_client.CurrentMask & ElriNia.TelephonyFeatures.NightMode) != 0)
										{ m_client.EnableDestination(DestinationStates.Dnd); }
										break;
									case Accelerators.Dial:
										if (btnDial.Enabled)
										{ btnDial_Click(btnDial, null); }
										break;
									case Accelerators.Drop:
										if (btnDrop.Enabled)
										{ btnDrop_Click(btnDrop, null); }
										break;
									case Accelerators.Forward:
										if (btnFwd.Enabled)
										{ btnFwd_Click(btnFwd, null); }
										break;
									case Accelerators.DND:
										if (btnDND.Enabled)
										{ btnDND_Click(btnDND, null); }
										break;
									case Accelerators.Hold:
										if (btnHold.Enabled)
										{ btnHold_Click(btnHold, null); }
										break;
									// LastNumberRedial and AutoRedial both go to the same redial
									// button handler.
									case Accelerators.LastNumberRedial:
										if (btnRedial.Enabled)
										{ btnRedial_Click(btnRedial, null); }
										break;
									case Accelerators.Message:
										if (btnMsg.Enabled)
										{ btnMsg_Click(btnMsg, null); }
										break;
									case Accelerators.Night:
										if (btnNight.Enabled)
										{ btnNight_Click(btnNight, null); }
										break;
									case Accelerators.Page:
										if (btnPage.Enabled)
										{ btnPage_Click(btnPage, null); }
										break;
									case Accelerators.VoiceMail:
										if (btnVoiceMail.Enabled)
										{ btnVoiceMail_Click(btnVoiceMail, null); }
										break;
									case Accelerators.Park:
										if (btnPark.Enabled)
										{ btnPark_Click(btnPark, null); }
										break;
									case Accelerators.Unpark:
										if (btnUnpark.Enabled)
										{ btnUnpark_Click(btnUnpark, null); }
										break;
									case Accelerators.Pickup:
										if (btnDirPickup.Enabled)
										{ btnDirPickup_Click(btnDirPickup, null); }
										break;
									case Accelerators.GroupPickup:
										if (btnGrpPickup.Enabled)
										{ btnGrpPickup_Click(btnGrpPickup, null); }
										break;
									case Accelerators.GroupPickupOther:
										if (btnOtherGrp.Enabled)
										{ btnOtherGrp_Click(btnOtherGrp, null); }
										break;
									case Accelerators.Record:
										if (btnRecord.Enabled)
										{ btnRecord_Click(btnRecord, null); }
										break;
									case Accelerators.Transfer:
										if (btnTransfer.Enabled)
										{ btnTransfer_Click(btnTransfer, null); }
										break;
									case Accelerators.VoiceOver:
										if (btnVoiceOver.Enabled)
										{
											btnVoiceOver_Click(btnVoiceOver, null);
										}
										break;
									case Accelerators.VoiceAnnounce:
										if (btnVAnnounce.Enabled)
										{
											btnVAnnounce_Click(btnVAnnounce, null);
										}
										break;
									case Accelerators.Redirect:
										if (btnRedirect.Enabled)
										{ btnRedirect_Click(btnRedirect, null); }
										break;
									case Accelerators.Note:
										if (btnNote.Enabled)
										{ btnNote_Click(btnNote, null); }
										break;
									case Accelerators.PhoneMsg:
										if (btnPhoneMsg.Enabled)
										{
											btnPhoneMsg_Click(btnPhoneMsg, null);
										}
										break;
									case Accelerators.SwitchLogin:
										if (btnSwitch.Enabled)
										{
											btnSwitch_Click(btnSwitch, null);
										}
										break;
									// From here on, handlers receive a new EventArgs instead of
									// null.
									case Accelerators.PhoneImage:
										if (btnPhoneImage.Enabled)
										{
											btnPhoneImage_Click(btnPhoneImage, nullArgs);
										}
										break;
									case Accelerators.CustomWindow:
										if (btnCustomWindow.Enabled)
										{
											btnCustomWindow_Click(btnCustomWindow, nullArgs);
										}
										break;
									case Accelerators.Chat:
										if (btnChat.Enabled)
										{
											btnChat_Click(btnChat, nullArgs);
										}
										break;
									case Accelerators.FTP:
										if (btnFTP.Enabled)
										{
											btnFTP_Click(btnFTP, nullArgs);
										}
										break;
									case Accelerators.Headset:
										if (btnHead.Enabled)
										{
											btnHead_Click(btnHead, nullArgs);
										}
										break;
									case Accelerators.Sharing:
										if (btnShare.Enabled)
										{
											btnShare_Click(btnShare, nullArgs);
										}
										break;
									case Accelerators.Video:
										if (btnVideo.Enabled)
										{
											btnVideo_Click(btnVideo, nullArgs);
										}
										break;
									case Accelerators.Whiteboard:
										if (btnWhiteboard.Enabled)
										{
											btnWhiteboard_Click(btnWhiteboard, nullArgs);
										}
										break;
									case Accelerators.DataConference:
										if (btnDataConf.Enabled)
										{
											btnDataConf_Click(btnDataConf, nullArgs);
										}
										break;
									// XLMeeting is the only case dispatched without an Enabled or
									// feature-mask check.
									case Accelerators.XLMeeting:
										btnXLMeeting_Click(btnXLMeeting, nullArgs);
										break;
									case Accelerators.IM:
										if (btnIM.Enabled)
										{
											btnIM_Click(btnIM, nullArgs);
										}
										break;
								}
								// This break leaves the for loop, so only the first enabled
								// matching binding acts.
								break;
							}
						}
					}
				}
				// Keys not handled as function keys go to the base class
				if (!processed)
				{
					// The base class sees the key only when no function key consumed it, and its
					// result is returned. If an exception is thrown, the value processed had at
					// that moment is returned.
					processed = base.ProcessCmdKey(ref msg, keyData);
				}
			}
			catch (Exception err)
			{
				this.Log("Form1.ProcessCmdKey: " + err.Message);
			}
			return processed;
		}
        /// <summary>
        /// Asks every BLFPanel in m_blfPanels to refresh its lamps; other panel types, such as
        /// speed panels, are skipped.
        /// </summary>
        private void RefreshBlfs()
		{
			try
			{
				if ((m_blfPanels != null) && (m_blfPanels.Count > 0))
				{
					foreach (Control ctrl in m_blfPanels)
					{
						if (ctrl is BLFPanel)
						{
							((BLFPanel)ctrl).RefreshLamps();
						}
					}
				}
			}
			catch (Exception err)
			{
				LogUtil.Log("Form1.RefreshBlfs: " + err.Message);
			}
		}
		/// <summary>
		/// Registers a system-wide hotkey for this window through the Win32 RegisterHotKey call,
		/// after first dropping any previous one. It returns true only when registration succeeds;
		/// on any failure it logs and unregisters again.
		/// </summary>
		public bool RegisterHighlightedDialHotKey(Keys hotkey)
		{
			bool retVal = false;
			try
			{
				UnregisterHighlightedDialHotKey();
				// The atom name is the thread id as eight hex digits plus the form name. For
				// example, thread 10 and name "frmConsole" give "0000000AfrmConsole".
				// GlobalAddAtom returns 0 on failure.
				string atomStr = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.Name;
				HighlightedDialHotkeyID = GlobalAddAtom(atomStr);
				if (HighlightedDialHotkeyID == 0)
				{
					throw new Exception("Unable to generate unique hotkey ID. Error code: " + Marshal.GetLastWin32Error().ToString());
				}
				// Split the hotkey code into the modifier and key code components
				int keyCode = (int)hotkey;
				int modifiers = 0;
				// Keys stores Shift, Control and Alt as 0x10000, 0x20000 and 0x40000, so shifting
				// by 16 gives 1, 2 and 4. RegisterHotKey expects Alt as 1, Control as 2 and Shift
				// as 4, so the Shift and Alt bits swap while Control stays. For example,
				// Ctrl+Shift gives 3 here and becomes 4|2|0 = 6.
				switch ((int)hotkey >> 16)
				{
					case 1:		// SHIFT
						modifiers = 4;
						break;
					case 2:		// CTRL
						modifiers = 2;
						break;
					case 4:		// ALT
						modifiers = 1;
						break;
					default:	// combinations of modifiers
						modifiers = ((((int)hotkey >> 16) & 1) != 0 ? 4 : 0) | (((int)hotkey >> 16) & 2) | ((((int)hotkey >> 16) & 4) != 0 ? 1 : 0);
						break;
				}
				// The low 16 bits hold the virtual-key code. For example, Ctrl+F9 leaves 0x78.
				keyCode &= 0xffff;
				if (RegisterHotKey(this.Handle, HighlightedDialHotkeyID, modifiers, keyCode) == 0)
				{
					// Win32 error 1409 means the hotkey is already registered, and only that case
					// shows the user a message naming the key. Every failure then throws into the
					// catch below.
					if (Marshal.GetLastWin32Error() == 1409)
					{
						MessageBox.Show(Constants.Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " +
							String.Format(Constants.Strings.GetString("HotkeyInUse"), (new AcceleratorKey(hotkey).ToKeyString())));
					}
					throw new Exception("Unable to register hotkey. Error code: " + Marshal.GetLastWin32Error().ToString());
				}
				retVal = true;
			}
			catch (Exception err)
			{
				this.Log("Form1.RegisterHighlightedDialHotKey: " + err.Message);
				UnregisterHighlightedDialHotKey();
			}
			return retVal;
		}
		public void ReloadDirectory()
		{
		}
		/// <summary>
		/// With force set, the whole form is rebuilt through InitForm under a wait cursor. Without
		/// it, presence is refreshed only when the profile image changed. After that, each group of
		/// change flags triggers only its own part: the BLF menu and layout, presence animation,
		/// the toolbar, the agent panel, orbits, headset text and button states.
		/// </summary>
		public void ReloadPreferences(bool force)
		{
			try
			{
				if (force)
				{
					this.Cursor = Cursors.WaitCursor;
					this.InitForm();
				}
				else
				{
					if (m_client.ProfileImageChanged)
					{
						this.InitPresencePanel();
						this.UpdatePresenceButton();
						m_client.ProfileImageChanged = false;
					}
				}
				// The checked sort item mirrors BlfSort. In Extension mode the extension item is
				// always enabled and checked, and the by-name item is disabled when DisplayMode is
				// LabelOnly. Manual checks the drag-order item, and any other mode checks by-name.
				if (m_client.BlfPrefsChanged || m_client.UsePbxNamesChanged || m_client.BlfViewChanged || force)
				{
					switch (m_client.BlfSort)
					{
							case BlfSortModes.Extension:
								this.mnuSortExt.Enabled = true;
								this.mnuSortExt.Checked = true;
								this.mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.LabelOnly);
								this.mnuSortByName.Checked = false;
								this.mnuSortByDnD.Checked = false;
							break;
						case BlfSortModes.Manual:
							this.mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.ExtOnly);
							this.mnuSortExt.Checked = false;
							this.mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.LabelOnly);
							this.mnuSortByName.Checked = false;
							this.mnuSortByDnD.Checked = true;
							break;
						default:
							this.mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.ExtOnly);
							this.mnuSortExt.Checked = false;
							this.mnuSortByName.Enabled = true;
							this.mnuSortByName.Checked = true;
							this.mnuSortByDnD.Checked = false;
							break;
					}
                    LayoutBlfs();
                    tmrImStatus.Start();
					this.Refresh();
					if (m_client.PresenceClient != null)
					{
						UpdatePresence(m_client.PresenceClient.PresenceContactItems);
					}
					// Only UsePbxNamesChanged is cleared here; the other flags in the condition
					// are left as they are.
					m_client.UsePbxNamesChanged = false;
				}
				else if (m_client.AnimatePresenceChanged || force)
				{
					SetPresenceAnimation(m_client.AnimatePresence);
				}
				if (m_client.ToolPrefsChanged || force)
				{
					this.LayoutButtons();
				}
				// The ACD connection is re-read from the client on every reload, and the agent
				// panel shows only when that connection exists and is enabled.
				this.m_acdConn = m_client.AcdConnection;
				if (this.m_acdConn != null && this.m_acdConn.IsEnabled)
				{
					this.pnlAgent.Visible = true;
				}
				else
				{
					this.pnlAgent.Visible = false;
				}
                // Orbits are monitored only when enhanced park is on and its settings ask for park
                // monitoring.
                this.InitOrbits(m_client.EnhancedPark && m_client.CurSettings.EnhancedParkSettings.DisplayParkMonitoring);
				this.SetHeadsetText();
				this.EnableButtons(m_client.CommandMask);
            }
			catch (Exception err)
			{
				this.Log("Form1.ReloadPreferences: " + err.Message);
			}
			// The cursor is reset outside the try block, so it is restored even when the reload
			// throws.
			this.Cursor = this.DefaultCursor;
		}

        /// <summary>
        /// Detaches a finished call entry from its call panel, moving to the UI thread first if
        /// needed. For the active panel, the status and elapsed time are blanked and its Tag
        /// cleared, then the entry is looked up again and any panel still found is hidden.
        /// </summary>
        private void RemoveCallEntry(CallTableEntry entry)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    RemoveCallEntryEvent caller = new RemoveCallEntryEvent(RemoveCallEntry);
                    object[] args = { entry };
                    this.BeginInvoke(caller, args);
                }
                else
                {
                    CallPanel cp = this.FindCallPanel(entry);
                    if (cp != null)
                    {
                        if (cp.Equals(this.cpActive))
                        {
                            cp.Status = "";
                            cp.ElapsedTime = "";
                            this.cpActive.Tag = null;
                            cp = this.FindCallPanel(entry);
                            if (cp != null)
                            {
                                cp.Visible = false;
                                cp.Tag = null;
                            }
                        }
                        else
                        {
                            cp.Tag = null;
                            cp.Visible = false;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                this.Log("Form1.RemoveCallEntry: " + err.Message);
            }
        }
		/// <summary>
		/// Passes the current BlfView to each BLFPanel. The tab control is repainted outside the
		/// try block, so it repaints even when resizing failed.
		/// </summary>
		public void ResizeBlfs()
		{
			try
			{
				if ((m_blfPanels != null) && (m_blfPanels.Count > 0))
				{
					foreach (Control ctrl in m_blfPanels)
					{
						if (ctrl is BLFPanel)
						{
							((BLFPanel)ctrl).ResizeBlfs(m_client.BlfView);
						}
					}
				}
			}
			catch (Exception err)
			{
				LogUtil.Log("Form1.ResizeBlfs: " + err.Message);
			}
			tabBlfs.Refresh();
		}
		public void SaveLayouts()
		{
			this.SaveLayouts(true);
		}
		/// <summary>
		/// When asked, and when at least one tab exists, stores the selected tab's text as the
		/// preferred group. Panel layouts are captured only in Manual sort mode; in other modes the
		/// stored layouts are left untouched.
		/// </summary>
		private void SaveLayouts(bool setPreferredTab)
		{
			try
			{
				if ((setPreferredTab) && tabBlfs.TabPages.Count > 0)
				{
					m_client.CurSettings.BlfSettings.PreferredGroup = tabBlfs.SelectedTab.Text;
				}
				if (m_client.BlfSort == BlfSortModes.Manual)
				{
					if ((m_blfPanels != null) && (m_blfPanels.Count > 0))
					{
						PanelLayoutCollection layouts = new PanelLayoutCollection();
						CtiClientCommon.PanelLayout layout;
						foreach (Control ctrl in m_blfPanels)
						{
							layout = null;
							if (ctrl is BLFPanel)
							{
								layout = ((BLFPanel)ctrl).SaveLayout();
							}
							else if (ctrl is SpeedPanel)
							{
								layout = ((SpeedPanel)ctrl).SaveLayout();
							}
							// Panels whose layout is null or holds no UniqueIDs are left out, so
							// only panels with content are stored.
							if ((layout != null) && (layout.UniqueIDs.Count > 0))
							{
								layouts.Layouts.Add(layout);
							}
						}
						m_client.CurSettings.PanelLayouts = layouts;
					}
					else
					{
						// Manual mode with no panels stores null instead of an empty collection.
						m_client.CurSettings.PanelLayouts = null;
					}
				}
			}
			catch (Exception err)
			{
				LogUtil.Log("Form1.SaveLayouts: " + err.Message);
			}
		}
        /// <summary>
        /// Applies two ARGB integers as the gradient for both the container and the header, using
        /// the saved gradient angle. For example, 0xFF0000FF gives opaque blue. The colours are
        /// written back to settings only when CurrentPbx orders before Generic.
        /// </summary>
        private void SetColors(int cStart, int cEnd)
        {
            try
            {
                elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = Color.FromArgb(cEnd);
                elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = Color.FromArgb(cStart);
                elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = (float)m_client.CurSettings.GradientAngle;
                elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = Color.FromArgb(cEnd);
                elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = Color.FromArgb(cStart);
                elRichPanel1.HeaderStyle.BackgroundStyle.GradientAngle = (float)m_client.CurSettings.GradientAngle;
                if (m_client.CurrentPbx < ElriNia.PbxType.Generic)
                {
                    m_client.CurSettings.GradientEnd = cEnd;
                    m_client.CurSettings.GradientStart = cStart;
                }
            }
            catch (Exception err)
            {
                LogUtil.Log("SetColors: " + err.Message);
            }
        }

		/// <summary>
		/// The phone-message button and menu need the caller's supportsPhoneMsg flag, attendant
		/// status and the user's AllowPhoneMsg permission. The quick-message items need a
		/// quick-message server plus the same attendant and permission checks.
		/// </summary>
		public void SetFeatures(bool supportsPhoneMsg)
		{
			try
			{
				if (m_client != null)
				{
					if (supportsPhoneMsg && m_client.IsAttendant && m_client.CurrentUser.AllowPhoneMsg)
					{
						btnPhoneMsg.Enabled = true;
						btnPhoneMsg.Visible = true;
						mnuPhoneMsg.Visible = true;
						mnuPhoneMsg.Enabled = true;
					}
					else
					{
						btnPhoneMsg.Enabled = false;
						btnPhoneMsg.Visible = false;
						mnuPhoneMsg.Enabled = false;
						mnuPhoneMsg.Visible = false;
					}
					if ((m_client.QuickMessageServer != null) && m_client.IsAttendant
						&& m_client.CurrentUser.AllowPhoneMsg)
					{
						btnMsg.Enabled = true;
						btnMsg.Visible = true;
						mnuMessage.Enabled = true;
						mnuMessage.Visible = true;
					}
					else
					{
						btnMsg.Enabled = false;
						btnMsg.Visible = false;
						mnuMessage.Enabled = false;
						mnuMessage.Visible = false;
					}
					// The redirect item is always hidden here, whatever the features.
					cmRedirect.Visible = false;
					// The sort menu uses the same rules as ReloadPreferences, but only when
					// settings are loaded.
					if (m_client.CurSettings != null)
					{    
						switch (m_client.BlfSort)
						{
								case BlfSortModes.Extension:
									this.mnuSortExt.Enabled = true;
									this.mnuSortExt.Checked = true;
									this.mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.LabelOnly);
									this.mnuSortByName.Checked = false;
									this.mnuSortByDnD.Checked = false;
								break;
							case BlfSortModes.Manual:
								this.mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.ExtOnly);
								this.mnuSortExt.Checked = false;
								this.mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.LabelOnly);
								this.mnuSortByName.Checked = false;
								this.mnuSortByDnD.Checked = true;
							break;
							default:
								this.mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.ExtOnly);
								this.mnuSortExt.Checked = false;
								this.mnuSortByName.Enabled = true;
								this.mnuSortByName.Checked = true;
								this.mnuSortByDnD.Checked = false;
							break;
						}
					}
				}
			}
			catch (Exception err)
			{
				this.Log("Form1.SetFeatures: " + err.Message);
			}
		}

        /// <summary>
        /// When UseHeadset is set, the button shows the handset image and texts; otherwise it shows
        /// the headset ones. The menu item copies the tooltip text.
        /// </summary>
        private void SetHeadsetText()
		{
			try
			{
				if (m_client.UseHeadset)
				{
					btnHead.Image = CtiClientCommon.Properties.Resources.Handset;
					btnHead.Text = Constants.Strings.GetString("Handset");
					btnHead.ToolTipText = Constants.Strings.GetString("AutoHandset");
				}
				else
				{
					btnHead.Image = CtiClientCommon.Properties.Resources.Headset;
					btnHead.Text = Constants.Strings.GetString("Headset");
					btnHead.ToolTipText = Constants.Strings.GetString("AutoHeadset");
				}
				// A visible button is hidden and shown again so the toolbar re-applies its layout
				// with the new image and text.
				if (btnHead.Visible)
				{
					btnHead.Visible = false;
					btnHead.Visible = true;
				}
				mnuHead.Text = btnHead.ToolTipText;
			}
			catch (Exception err)
			{
				this.Log("Form1.SetHeadsetText: " + err.Message);
			}
		}
	}
}
