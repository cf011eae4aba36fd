/*
 * Keeps the console's main window in step with the telephony client held in m_client. Keyboard
 * shortcuts are mapped to the same click handlers the toolbar buttons use, and a system-wide
 * hotkey for dialing highlighted text is registered and released. Preference reloads rebuild the
 * BLF (lamp) tabs, sort menus, toolbar, agent panel and headset button. Window size, panel layouts
 * and colours are written back into m_client.CurSettings. Methods that other threads can reach hop
 * onto the UI thread with BeginInvoke first, and every method catches its own exceptions and logs
 * them instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;

using CtiClientCommon;
using Draterio.Windows.Forms.v1.Common;
using Draterio.Windows.Forms.v1.EntryLib;
using ElriNia;
using Constants;
using TorvoTix.UdpEvent;
using TorvoTix.QuickMessage;
using TorvoTix.Controls;
using TorvoTix.Directory;
using VelraLin;
using Presence;
using PresenceCommon;
using PresenceClient;


namespace CtiConsole
{
	public partial class Form1 : System.Windows.Forms.Form, IConsoleForm
	{
        /// <summary>
        /// Checks each keystroke against the client's configurable function keys before normal form
        /// handling. Nothing is matched while the client reports an active destination, so the keys
        /// then act as plain input. The first key that is equal to keyData and enabled claims the
        /// keystroke, and the loop stops there.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool retVal = false;
            try
            {
                // The client is cast to ITelephonyApplication to reach DestinationActive and
                // CurrentMask.
                if (m_client != null && ((ITelephonyApplication)m_client).DestinationActive != true)
                {
                    AcceleratorKey[] keys = m_client.FunctionKeys;
                    // A single EventArgs is shared by the newer handlers, which are passed em; the
                    // older button handlers are called with null for their EventArgs.
                    EventArgs em = new EventArgs();
                    for (int i = 0; i < keys.Length; i++)
                    {
                        if (keys[i].Key == keyData && keys[i].Enabled == true)
                        {
                            // The key counts as handled as soon as it matches, even if the target
                            // button is disabled and nothing runs. The keystroke is then swallowed
                            // rather than passed to base.ProcessCmdKey.
                            retVal = true;
                            switch (keys[i].Function)
                            {
                                // Each case only fires when the matching button is enabled, so a
                                // shortcut can never do more than a click on that button could at
                                // that moment.
                                case Accelerators.AnswerCall:
                                    if (this.btnAns.Enabled)
                                        this.btnAns_Click(this.btnAns, null);
                                    break;
                                case Accelerators.AutoCallback:
                                    // Actions without a toolbar button are gated on a
                                    // TelephonyOptions bit in CurrentMask instead of on a button's
                                    // Enabled state.
                                    if ((((ITelephonyApplication)m_client).CurrentMask & TelephonyOptions.DoAutoCallback) != 0)
                                        m_client.HandleAutoCallback();
                                    break;
                                // AutoRedial and Redial both end in the same redial button
                                // handler.
                                case Accelerators.AutoRedial:
                                    if (this.btnRedial.Enabled)
                                        this.btnRedial_Click(this.btnRedial, null);
                                    break;
                                case Accelerators.BargeIn:
                                    if (this.btnBarge.Enabled)
                                        this.btnBarge_Click(this.btnBarge, null);
                                    break;
                                case Accelerators.CallBackRequest:
                                    if ((((ITelephonyApplication)m_client).CurrentMask & TelephonyOptions.DoCallBackRequest) != 0)
                                        m_client.HandleCallbackRequest();
                                    break;
                                case Accelerators.BackgroundMusic:
                                    if ((((ITelephonyApplication)m_client).CurrentMask & TelephonyOptions.DoBackgroundMusic) != 0)
                                        m_client.HandleBackgroundMusic();
                                    break;
                                case Accelerators.DNDOff:
                                    if ((((ITelephonyApplication)m_client).CurrentMask & TelephonyOptions.DoDataConference) != 0)
                                        m_client.EnableDestination(DestinationStates.ChatSession);
                                    break;
                                case Accelerators.Conference:
                                    if (this.btnConf.Enabled)
                                        this.btnConf_Click(this.btnConf, null);
                                    break;
                                case Accelerators.Dial:
                                    if (this.btnDial.Enabled)
                                        this.btnDial_Click(this.btnDial, null);
                                    break;
                                case Accelerators.Drop:
                                    if (this.btnDrop.Enabled)
                                        this.btnDrop_Click(this.btnDrop, null);
                                    break;
                                case Accelerators.FollowMeSet:
                                    if (this.btnFwd.Enabled)
                                        this.btnFwd_Click(this.btnFwd, null);
                                    break;
                                case Accelerators.DNDSet:
                                    if (this.btnDND.Enabled)
                                        this.btnDND_Click(this.btnDND, null);
                                    break;
                                case Accelerators.Hold:
                                    if (this.btnHold.Enabled)
                                        this.btnHold_Click(this.btnHold, null);
                                    break;
                                case Accelerators.Redial:
                                    if (this.btnRedial.Enabled)
                                        this.btnRedial_Click(this.btnRedial, null);
                                    break;
                                case Accelerators.SendMessage:
                                    if (this.btnMsg.Enabled)
                                        this.btnMsg_Click(this.btnMsg, null);
                                    break;
                                case Accelerators.NightTransferSet:
                                    if (this.btnNight.Enabled)
                                        this.btnNight_Click(this.btnNight, null);
                                    break;
                                case Accelerators.StopPage:
                                    if (this.btnPage.Enabled)
                                        this.btnPage_Click(this.btnPage, null);
                                    break;
                                case Accelerators.VoiceMail:
                                    if (this.btnVoiceMail.Enabled)
                                        this.btnVoiceMail_Click(this.btnVoiceMail, null);
                                    break;
                                case Accelerators.Park:
                                    if (this.btnPark.Enabled)
                                        this.btnPark_Click(this.btnPark, null);
                                    break;
                                case Accelerators.RetrieveParkedCall:
                                    if (this.btnUnpark.Enabled)
                                        this.btnUnpark_Click(this.btnUnpark, null);
                                    break;
                                case Accelerators.DirectoryPickup:
                                    if (this.btnDirPickup.Enabled)
                                        this.btnDirPickup_Click(this.btnDirPickup, null);
                                    break;
                                case Accelerators.GroupPickup:
                                    if (this.btnGrpPickup.Enabled)
                                        this.btnGrpPickup_Click(this.btnGrpPickup, null);
                                    break;
                                case Accelerators.OtherGroupPickup:
                                    if (this.btnOtherGrp.Enabled)
                                        this.btnOtherGrp_Click(this.btnOtherGrp, null);
                                    break;
                                case Accelerators.RecordCall:
                                    if (this.btnRecord.Enabled)
                                        this.btnRecord_Click(this.btnRecord, null);
                                    break;
                                case Accelerators.Transfer:
                                    if (this.btnTransfer.Enabled)
                                        this.btnTransfer_Click(this.btnTransfer, null);
                                    break;
                                case Accelerators.VoiceOver:
                                    if (this.btnVoiceOver.Enabled)
                                        this.btnVoiceOver_Click(this.btnVoiceOver, null);
                                    break;
                                case Accelerators.VoiceAnnounce:
                                    if (this.btnVAnnounce.Enabled)
                                        this.btnVAnnounce_Click(this.btnVAnnounce, null);
                                    break;
                                case Accelerators.Redirect:
                                    if (this.btnRedirect.Enabled)
                                        this.btnRedirect_Click(this.btnRedirect, null);
                                    break;
                                case Accelerators.Notes:
                                    if (this.btnNote.Enabled)
                                        this.btnNote_Click(this.btnNote, null);
                                    break;
                                case Accelerators.PhoneMessage:
                                    if (this.btnPhoneMsg.Enabled)
                                        this.btnPhoneMsg_Click(this.btnPhoneMsg, null);
                                    break;
                                case Accelerators.Switch:
                                    if (this.btnSwitch.Enabled)
                                        this.btnSwitch_Click(this.btnSwitch, null);
                                    break;
                                case Accelerators.PhoneImage:
                                    if (this.btnPhoneImage.Enabled)
                                        this.btnPhoneImage_Click(this.btnPhoneImage, em);
                                    break;
                                case Accelerators.CustomWindow:
                                    if (this.btnCustomWindow.Enabled)
                                        this.btnCustomWindow_Click(this.btnCustomWindow, em);
                                    break;
                                case Accelerators.Chat:
                                    if (this.btnChat.Enabled)
                                        this.btnChat_Click(this.btnChat, em);
                                    break;
                                case Accelerators.FTP:
                                    if (this.btnFTP.Enabled)
                                        this.btnFTP_Click(this.btnFTP, em);
                                    break;
                                case Accelerators.ChangeHeadset:
                                    if (this.btnHead.Enabled)
                                        this.btnHead_Click(this.btnHead, em);
                                    break;
                                case Accelerators.Share:
                                    if (this.btnShare.Enabled)
                                        this.btnShare_Click(this.btnShare, em);
                                    break;
                                case Accelerators.Video:
                                    if (this.btnVideo.Enabled)
                                        this.btnVideo_Click(this.btnVideo, em);
                                    break;
                                case Accelerators.Whiteboard:
                                    if (this.btnWhiteboard.Enabled)
                                        this.btnWhiteboard_Click(this.btnWhiteboard, em);
                                    break;
                                case Accelerators.DataConference:
                                    if (this.btnDataConf.Enabled)
                                        this.btnDataConf_Click(this.btnDataConf, em);
                                    break;
                                case Accelerators.XLMeeting:
                                    // Unlike the other cases, this one has no Enabled check, so
                                    // the handler runs whenever the key is defined and enabled.
                                    this.btnXLMeeting_Click(this.btnXLMeeting, em);
                                    break;
                                default:
                                    break;
                            }
                            // Leaves the for loop, so later entries bound to the same key are
                            // never considered.
                            break;
                        }
                    }
                }
                // Only unmatched keys fall through to the base class, which keeps normal menu
                // shortcuts and dialog keys working.
                if (retVal == false)
                    retVal = base.ProcessCmdKey(ref msg, keyData);
            }
            catch (Exception ex)
            {
                // If an exception is thrown, base.ProcessCmdKey is skipped and the value of retVal
                // at that point is returned.
                Log("Form1.ProcessCmdKey: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Tells every BLFPanel among the BLF tabs to redraw its lamps. Other panel types in
        /// m_blfPanels are skipped, and a null or empty list does nothing.
        /// </summary>
        private void RefreshBlfs()
        {
            try
            {
                if (m_blfPanels != null && m_blfPanels.Count > 0)
                {
                    foreach (Control c in m_blfPanels)
                    {
                        if (c is BLFPanel)
                            ((BLFPanel)c).RefreshLamps();
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Form1.RefreshBlfs: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Registers keys as a system-wide hotkey that posts to this form's window handle,
        /// replacing any hotkey registered earlier. Returns true on success. On any failure it
        /// logs, releases the partly created registration, and returns false.
        /// </summary>
        public bool RegisterHighlightedDialHotKey(Keys hotkey)
        {
            bool retVal = false;
            try
            {
                // Releasing first means calling this again with a new key swaps the hotkey instead
                // of leaving the old one registered.
                UnregisterHighlightedDialHotKey();
                // The atom name is the managed thread id as eight hex digits followed by the form
                // name. For example, thread 10 and a form named Form1 give "0000000AForm1".
                // GlobalAddAtom returns 0 on failure, which is why 0 is checked.
                string atomstr = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.Name;
                HighlightedDialHotkeyID = GlobalAddAtom(atomstr);
                if (HighlightedDialHotkeyID == 0)
                    throw new Exception("Unable to generate unique hotkey ID. Error code: " + Marshal.GetLastWin32Error().ToString());

                // A Keys value carries the key code in its low 16 bits and the Shift, Control and
                // Alt flags above them. For example, Ctrl+Shift+D is 0x30044, so the value shifted
                // right by 16 is 3 and the key code is 0x44.
                int virtualKeyCode = (int)hotkey;
                int modifiers = 0;
                // The Keys modifier bits are translated to the Win32 MOD_ flags: MOD_ALT is 1,
                // MOD_CONTROL is 2 and MOD_SHIFT is 4. Combinations such as Ctrl+Shift are
                // translated bit by bit.
                switch (((int)hotkey >> 16))
                {
                    case 1:		//SHIFT
                        modifiers = 4;
                        break;
                    case 2:		//CTRL
                        modifiers = 2;
                        break;
                    case 4:		//ALT
                        modifiers = 1;
                        break;
                    default:	//combinations of modifiers
                        // Tracing Ctrl+Shift (3): bit 1 gives 4, bit 2 passes through as 2, and
                        // bit 4 is clear, giving 0. The modifiers are therefore 6.
                        modifiers = ((((int)hotkey >> 16) & 1) != 0 ? 4 : 0) | (((int)hotkey >> 16) & 2) | ((((int)hotkey >> 16) & 4) != 0 ? 1 : 0);
                        break;
                }
                // Strips the modifier bits so only the virtual key code, such as 0x44 for D,
                // reaches RegisterHotKey.
                virtualKeyCode = virtualKeyCode & 0xFFFF;

                if (RegisterHotKey(this.Handle, HighlightedDialHotkeyID, modifiers, virtualKeyCode) == 0)
                {
                    // Error 1409 is the case in which the user is told the key combination is
                    // already in use. The exception is thrown either way, so the catch block still
                    // cleans up.
                    if (Marshal.GetLastWin32Error() == 1409)
                        MessageBox.Show(Strings.GetString("RegisterHighlightedDialHotkeyFailed") + " " + string.Format(Strings.GetString("HotkeyInUse"), new AcceleratorKey(hotkey).ToKeyString()));

                    throw new Exception("Unable to register hotkey. Error code: " + Marshal.GetLastWin32Error().ToString());
                }
                retVal = true;
            }
            catch (Exception ex)
            {
                Log("Form1.RegisterHighlightedDialHotKey: " + ex.Message);
                // This releases the atom and any partial registration, and resets
                // HighlightedDialHotkeyID to 0.
                UnregisterHighlightedDialHotKey();
            }
            return retVal;
        }

		public void ReloadDirectory()
		{
		}

		/// <summary>
		/// Reapplies the client's current preferences to the window. When force is true, the form
		/// is reinitialised first and every section is rebuilt regardless of the client's change
		/// flags.
		/// </summary>
		public void ReloadPreferences(bool force)
		{
			try
			{				
				if(force == true)
				{
					// The wait cursor is set only for a forced reload. It is put back after the
					// try block, so it is reset even if the reload throws.
					this.Cursor = Cursors.WaitCursor;
                    InitForm();
				}

                // Any BLF-related change flag, or a forced reload, rebuilds the BLF area. Of those
                // flags, only UsePbxNamesChanged is cleared here.
                if (m_client.BlfPrefsChanged == true || m_client.UsePbxNamesChanged == true || m_client.BlfViewChanged == true || force == true)
				{
					// Sync the three sort menu items with the current sort mode. Sort by extension
					// is disabled only in Labels display mode. Sort by name is disabled in Buttons
					// display mode, except when name sort is the active mode, where it always
					// stays enabled.
					switch(m_client.BlfSort)
					{
						case BlfSortModes.Extension:
							this.mnuSortExt.Enabled = true;
							this.mnuSortExt.Checked = true;
                            this.mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Buttons);
							this.mnuSortByName.Checked = false;
                            this.mnuSortByDnD.Checked = false;
							break;
						case BlfSortModes.Presence:
                            this.mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Labels);
                            this.mnuSortExt.Checked = false;
                            this.mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Buttons);
                            this.mnuSortByName.Checked = false;
                            this.mnuSortByDnD.Checked = true;
							break;
						default:
                            this.mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Labels);
                            this.mnuSortExt.Checked = false;
                            this.mnuSortByName.Enabled = true;
							this.mnuSortByName.Checked = true;
							this.mnuSortByDnD.Checked = false;
							break;
					}

					this.LayoutBlfs();
					this.tmrImStatus.Start();
					this.Refresh();
					if(m_client.PresenceClient != null)
						UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    m_client.UsePbxNamesChanged = false;
				}
                else if (m_client.AnimatePresenceChanged == true || force == true)
                {
                    // Changes only animation on the existing lamps, without rebuilding the layout.
                    SetPresenceAnimation(m_client.AnimatePresence);
                }

				if(m_client.ToolPrefsChanged == true || force == true)
				{
					this.LayoutButtons();
				}
				
				// The ACD connection is cached in m_acdConn, and the agent panel is shown only
				// while that connection exists and is enabled.
				m_acdConn = m_client.AcdConnection;
				if(m_acdConn != null && m_acdConn.IsEnabled == true)
				{
					this.pnlAgent.Visible = true;
				}
				else
					this.pnlAgent.Visible = false;

				// The park orbit display needs both enhanced park and its park monitoring setting
				// to be on.
				InitOrbits(m_client.EnhancedPark && m_client.CurSettings.EnhancedParkSettings.DisplayParkMonitoring);
				SetHeadsetText();
				// Button enable states are recomputed last, after the toolbar may have been laid
				// out again.
				EnableButtons(m_client.CommandMask);
			}
			catch(Exception ex)
			{
                Log("Form1.ReloadPreferences: " + ex.Message);
			}

			this.Cursor = this.DefaultCursor;
		}
		/// <summary>
		/// Clears the on-screen call panel for a call table entry that has gone away. Calls from
		/// other threads are queued onto the UI thread with BeginInvoke and return at once, so the
		/// removal happens later.
		/// </summary>
		private void RemoveCallEntry(CallTableEntry entry)
		{
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new RemoveCallEntryEvent(RemoveCallEntry), new object[] { entry });
                    return;
                }


                CallPanel cPanel = this.FindCallPanel(entry);

                if (cPanel != null)
                {
                    // The active call panel is blanked rather than hidden. Its status, elapsed
                    // time and tag are cleared so it stays in place, empty.
                    if (cPanel.Equals(this.cpActive))
                    {
                        cPanel.Status = string.Empty;
                        cPanel.ElapsedTime = string.Empty;
                        this.cpActive.Tag = null;

                        // The lookup runs again after cpActive's tag is cleared, and whatever
                        // panel it now returns is hidden and detached from the entry.
                        cPanel = this.FindCallPanel(entry);
                        if (cPanel != null)
                        {
                            cPanel.Visible = false;
                            cPanel.Tag = null;
                        }
                    }
                    else
                    {
                        // A non-active panel is simply detached from its entry and hidden.
                        cPanel.Tag = null;
                        cPanel.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.RemoveCallEntry: " + ex.Message);
            }
		}

        /// <summary>
        /// Resizes each BLFPanel for the client's current BLF view. The tab control is refreshed
        /// afterwards even if resizing threw.
        /// </summary>
        public void ResizeBlfs()
        {
            try
            {
                if (m_blfPanels != null && m_blfPanels.Count > 0)
                {
                    foreach (Control c in m_blfPanels)
                    {
                        if (c is BLFPanel)
                            ((BLFPanel)c).ResizeBlfs(m_client.BlfView);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Form1.ResizeBlfs: " + ex.Message);
            }

            this.tabBlfs.Refresh();
        }

		/// <summary>
		/// The public overload always records the selected tab as the preferred BLF group.
		/// </summary>
		public void SaveLayouts()
		{
			this.SaveLayouts(true);
		}

		/// <summary>
		/// Writes the BLF panel state into the client's settings. The selected tab's text becomes
		/// the preferred group when asked and at least one tab exists. Per-panel lamp layouts are
		/// captured only in presence sort mode.
		/// </summary>
		private void SaveLayouts(bool setPreferredTab)
		{
			try
			{
				if(setPreferredTab == true && this.tabBlfs.TabPages.Count > 0)
					m_client.CurSettings.BlfSettings.PreferredGroup = this.tabBlfs.SelectedTab.Text;
				
				if(m_client.BlfSort == BlfSortModes.Presence)
				{
					if(m_blfPanels != null && m_blfPanels.Count > 0)
					{
						PanelLayoutCollection layouts = new PanelLayoutCollection();
						PanelLayout panelLayout;
						foreach(Control c in m_blfPanels)
						{
							panelLayout = null;
							if(c is BLFPanel)
								panelLayout = ((BLFPanel)c).SaveLayout();
							else if(c is SpeedPanel)
								panelLayout = ((SpeedPanel)c).SaveLayout();

							// Panels that produced no layout, or a layout with no UniqueIDs, are
							// left out of the saved collection.
							if(panelLayout != null && panelLayout.UniqueIDs.Count > 0)
								layouts.Layouts.Add(panelLayout);
						}
						m_client.CurSettings.PanelLayouts = layouts;
					}
					else
						m_client.CurSettings.PanelLayouts = null;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("Form1.SaveLayouts: " + ex.Message);
			}
		}
		/// <summary>
		/// cStart and cEnd are packed ARGB integers, converted with Color.FromArgb. The same
		/// gradient and angle are applied to both the container and the header of elRichPanel1.
		/// </summary>
		private void SetColors(int cStart, int cEnd)
		{
			try
			{
				this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = Color.FromArgb(cEnd);
				this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = Color.FromArgb(cStart);
				this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = m_client.CurSettings.GradientAngle;

				this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = Color.FromArgb(cEnd);
				this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = Color.FromArgb(cStart);
				this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientAngle = m_client.CurSettings.GradientAngle;

				// The colours are written back to settings only for PBX types ordered below IPFXNN
				// in the enum. For later types the panel is recoloured but nothing is persisted.
				if(m_client.CurrentPbx < PbxType.IPFXNN)
				{
					m_client.CurSettings.GradientEnd = cEnd;
					m_client.CurSettings.GradientStart = cStart;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("SetColors: " + ex.Message);
			}
		}
		/// <summary>
		/// Shows or hides message-related controls to match what this client supports. Both phone
		/// messages and quick messages also require the client to be an attendant, and each button
		/// is toggled together with its menu item.
		/// </summary>
		public void SetFeatures(bool supportsPhoneMsg)
		{
			try
			{
				if(m_client != null)
				{
					if(supportsPhoneMsg == false || m_client.IsAttendant == false)
					{
						this.btnPhoneMsg.Enabled = false;
						this.btnPhoneMsg.Visible = false;
						this.mnuPhoneMsg.Enabled = false;
						this.mnuPhoneMsg.Visible = false;
					}
					else
					{
						this.btnPhoneMsg.Enabled = true;
						this.btnPhoneMsg.Visible = true;
						this.mnuPhoneMsg.Visible = true;
						this.mnuPhoneMsg.Enabled = true;						
					}
					
					if(m_client.QuickMessageServer == null || m_client.IsAttendant == false)
					{
						this.btnMsg.Enabled = false;
						this.btnMsg.Visible = false;
						this.mnuMessage.Enabled = false;
						this.mnuMessage.Visible = false;
					}
					else
					{
						this.btnMsg.Enabled = true;
						this.btnMsg.Visible = true;
						this.mnuMessage.Enabled = true;
						this.mnuMessage.Visible = true;
					}

					// The redirect context menu item is hidden unconditionally here.
					this.cmRedirect.Visible = false;

					// Same menu rules as in ReloadPreferences, so both paths leave the sort menus
					// in the same state.
					switch(m_client.BlfSort)
					{
						case BlfSortModes.Extension:
                            mnuSortExt.Enabled = true;
                            mnuSortExt.Checked = true;
                            mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Buttons);
                            mnuSortByName.Checked = false;
                            mnuSortByDnD.Checked = false;
							break;
                        case BlfSortModes.Presence:
                            mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Labels);
                            mnuSortExt.Checked = false;
                            mnuSortByName.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Buttons);
                            mnuSortByName.Checked = false;
                            mnuSortByDnD.Checked = true;
                            break;
						default:
                            mnuSortExt.Enabled = (m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.Labels);
                            mnuSortExt.Checked = false;
                            mnuSortByName.Enabled = true;
							mnuSortByName.Checked = true;
							mnuSortByDnD.Checked = false;
							break;
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.SetFeatures: " + ex.Message);
			}
		}
		/// <summary>
		/// Labels the headset button with the mode it will switch to. While the headset is in use,
		/// the button offers the handset, and otherwise it offers the headset.
		/// </summary>
		private void SetHeadsetText()
		{
			try
			{
				if(m_client.UseHeadset == true)
				{
					this.btnHead.Image = CtiClientCommon.Properties.Resources.Handset32;
					this.btnHead.Text = Strings.GetString("Handset");
					this.btnHead.ToolTipText = Strings.GetString("AutoHandset");
				}
				else
				{
					this.btnHead.Image = CtiClientCommon.Properties.Resources.Headset;
					this.btnHead.Text = Strings.GetString("Headset");
					this.btnHead.ToolTipText = Strings.GetString("AutoHeadset");
				}

				// Hiding and reshowing a visible button makes it redraw with the new image and
				// text. A hidden button is left hidden.
				if(this.btnHead.Visible == true)
				{
					this.btnHead.Visible = false;
					this.btnHead.Visible = true;
				}
				// The menu item mirrors the button's tooltip text, so both describe the same
				// action.
				this.mnuHead.Text = this.btnHead.ToolTipText;
			}
			catch(Exception ex)
			{
				Log("Form1.SetHeadsetText: " + ex.Message);
			}
		}
		/// <summary>
		/// Sizes the agent label to fit the widest of the four ACD status strings plus 10 pixels,
		/// so it does not change width as the agent state changes. For example, measured widths of
		/// 48.2, 61.7, 66.9 and 40.0 give (int)66.9 + 10 = 76.
		/// </summary>
		private void SetLblAgentWidth()
		{
			try
			{
				float curWidth = 0;
				float maxWidth = 0;
				Graphics gfx = this.lblAgent.CreateGraphics();

				curWidth = gfx.MeasureString(Strings.GetString("AcdBreak"), this.lblAgent.Font).Width;
				if(curWidth > maxWidth)
					maxWidth = curWidth;

				curWidth = gfx.MeasureString(Strings.GetString("AcdLoggedIn"), this.lblAgent.Font).Width;
				if(curWidth > maxWidth)
					maxWidth = curWidth;

				curWidth = gfx.MeasureString(Strings.GetString("AcdLoggedOut"), this.lblAgent.Font).Width;
				if(curWidth > maxWidth)
					maxWidth = curWidth;

				curWidth = gfx.MeasureString(Strings.GetString("AcdWrap"), this.lblAgent.Font).Width;
				if(curWidth > maxWidth)
					maxWidth = curWidth;

				this.lblAgent.Width = (int)maxWidth + 10;
			}
			catch(Exception ex)
			{
				Log("Form1.SetLblAgentWidth: " + ex.Message);
			}
		}

        /// <summary>
        /// Turns presence animation on or off on every BLFPanel. The wait cursor is set here only
        /// when there are panels to update.
        /// </summary>
        private void SetPresenceAnimation(bool animate)
        {
            try
            {
                if (m_blfPanels != null && m_blfPanels.Count > 0)
                {
                    this.Cursor = Cursors.WaitCursor;
                    foreach (Control c in m_blfPanels)
                    {
                        if (c is BLFPanel)
                            ((BLFPanel)c).SetPresenceAnimation(animate);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Form1.SetPresenceAnimation: " + ex.Message);
            }
        }
		/// <summary>
		/// Chooses the window title by checking, in order, Japan, type B, then a PBX type of IPFXNN
		/// or later, with US as the fallback. The first true test wins, so a Japan client gets the
		/// Japanese title whatever its PBX type.
		/// </summary>
		private void SetTitle()
		{
			try
			{
				string sTitle = string.Empty;
				
				if(m_client.IsJapan == true)
					sTitle = Strings.GetString("WindowTitle_JP");
				else if(((ITelephonyApplication)m_client).IsTypeB == true)
					sTitle = Strings.GetString("WindowTitle_B");
				else if(m_client.CurrentPbx >= PbxType.IPFXNN)
				{
					sTitle = Strings.GetString("WindowTitle_SL1100");
					// Only the IPFXNN-and-later title is switched to a bold font. The other
					// branches leave the current font as it is.
					this.lblTitle.Font = new Font(this.lblTitle.Font, FontStyle.Bold);
				}
				else
					sTitle = Strings.GetString("WindowTitle_US");

				// The same text goes to the window caption and to the in-form title label.
				this.Text = sTitle;
				this.lblTitle.Text = sTitle;

			}
			catch(Exception ex)
			{
				Log("Form1.SetTitle: " + ex.Message);
			}
		}

		/// <summary>
		/// Switches to the abandoned calls tab when one is pinned, identified by the tag
		/// "ABANDONED_CALLS". Only when no such tab exists is the client asked to show its separate
		/// abandoned calls form, which is then brought to the front.
		/// </summary>
		public void ShowAbandonedCallsList()
		{
			try
			{
				bool found = false;
				for(int i=0; i < m_blfPanels.Count; i++)
				{
					if(m_blfPanels[i] is GenericPanel && (string)((GenericPanel)m_blfPanels[i]).Tag == "ABANDONED_CALLS")
					{
						// Tab index i is assumed to line up with position i in m_blfPanels.
						this.tabBlfs.SelectedIndex = i;
						found = true;
						break;
					}
				}

				if(found == false)
				{
					m_client.ShowAbandonedCallsList();
					m_client.AbandonedCallsForm.BringToFront();
				}
			}
			catch(Exception ex)
			{
				Log("Form1.sbpAlerts_Click: " + ex.Message);
			}		
		}

		/// <summary>
		/// Selects the tab whose panel is tagged "CALL_LOG". The loop does not stop at a match, so
		/// if several match, the last one stays selected. If none match, nothing changes.
		/// </summary>
		public void ShowPinnedCallLog()
		{
			try
			{
				for(int i=0; i < m_blfPanels.Count; i++)
				{
					if(m_blfPanels[i] is GenericPanel && (string)((GenericPanel)m_blfPanels[i]).Tag == "CALL_LOG")
					{
						this.tabBlfs.SelectedIndex = i;
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.ShowPinnedCallLog: " + ex.Message);
			}
		}

		/// <summary>
		/// Releases window resources and records the window geometry into settings before the
		/// application exits. It closes the log form and voicemail form, stops clipboard watching,
		/// and unregisters the global hotkey.
		/// </summary>
		public void Shutdown()
		{
			try
			{	
				if(LogForm != null)
					LogForm.Shutdown();

				if(m_client.VmHandler != null)
				{
					m_client.VmHandler.CloseForm();
					Log("Form1.Shutdown: VmHandler.CloseForm()");
				}

				if(m_cbViewer != null)
				{
					// The clipboard timer is stopped before the viewer is disabled and dropped, so
					// no tick runs against a null viewer.
					tmrClipboard.Stop();
					m_cbViewer.Enabled = false;
					m_cbViewer = null;
				}
				
				UnregisterHighlightedDialHotKey();

				// Geometry comes from the saved _Location and _Size fields, not from the form's
				// live bounds.
				m_client.CurSettings.X = _Location.X;
				m_client.CurSettings.Y = _Location.Y;
				m_client.CurSettings.Height = _Size.Height;
				m_client.CurSettings.Width = _Size.Width;

				// When minimized, the state before minimizing decides the saved maximized flag.
				// For example, a window maximized and then minimized reopens maximized.
				if(_WindowState != FormWindowState.Minimized)
					m_client.CurSettings.Maximized = (_WindowState == FormWindowState.Maximized);
				else
					m_client.CurSettings.Maximized = (_PreviousWindowState == FormWindowState.Maximized);

				if(Dialpad !=null)
					this.Dialpad.Close();
			}
			catch(Exception ex)
			{
				Log("Form1.Shutdown: " + ex.Message);
			}
		}

		/// <summary>
		/// Reapplies the client's current sort mode to every tab. BLFPanels re-sort their lamps,
		/// SpeedPanels reload their lists, and other panel types are left unchanged.
		/// </summary>
		public void SortLamps()
		{
			try
			{
				Log(string.Format("Form1.SortLamps({0})",m_client.BlfSort));
				for(int i=0; i < m_blfPanels.Count; i++)
				{
					if(m_blfPanels[i] is BLFPanel)
					{
						((BLFPanel)m_blfPanels[i]).SortLamps(m_client.BlfSort);
					}
					else if(m_blfPanels[i] is SpeedPanel)
					{
						((SpeedPanel)m_blfPanels[i]).LoadList();
					}
				}
			}
			catch(Exception ex)
			{
				Log("Form1.SortLamps: " + ex.Message);
			}
		}
		/// <summary>
		/// Starts a transfer to the number of the currently selected device, blind or consultative
		/// as requested. It does nothing when there is no device or its number is null or empty.
		/// </summary>
		private void StartTransfer(bool blind)
		{
			try
			{
				DeviceDescriptor dev = CurrentDevice;
				if(dev != null)
				{
					string s = dev.Number;
					if(s != null && s.Length > 0)
					{
						((ITelephonyApplication)m_client).InitiateTransfer(s, blind);
					}
				}			
			}
			catch(Exception ex)
			{
				Log("Form1.StartTransfer: " + ex.Message);
				Log(ex.StackTrace);
			}
		}
		/// <summary>
		/// An ID of 0 means no hotkey is registered. Resetting the ID to 0 after unregistering and
		/// deleting the atom makes repeated calls harmless.
		/// </summary>
		private void UnregisterHighlightedDialHotKey()
		{
			try
			{
				if(this.HighlightedDialHotkeyID != 0)
				{
					UnregisterHotKey(this.Handle, this.HighlightedDialHotkeyID);
					GlobalDeleteAtom(this.HighlightedDialHotkeyID);
					this.HighlightedDialHotkeyID = 0;
				}
			}
			catch(Exception ex)
			{
				this.Log("Form1.UnregisterHighlightedDialHotKey: " + ex.Message);
			}
		}

		/// <summary>
		/// Refreshes the ACD agent panel on the UI thread, marshalling there with BeginInvoke when
		/// needed.
		/// </summary>
		private void UpdateAgentButton()
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new VoidEventHandler(UpdateAgentButton));
				return;
			}

			try
			{
				if(m_client.AcdConnection != null && m_client.AcdConnection.IsEnabled)
				{
					this.pnlAgent.Visible = true;
					this.lblAgentName.Text = string.Empty;
					// The status label takes the ACD button's tooltip text, and the agent name is
					// cleared.
					this.lblAgent.Text = this.btnAcd.ToolTipText;
					Utils.AdjustLabels(this.pnlAgent);
					// The panel is widened to whichever label ends further right, plus one pixel.
					// For example, label right edges of 120 and 96 give a width of 121.
					if(this.lblAgentName.Right > this.lblAgent.Right)
						this.pnlAgent.Width = this.lblAgentName.Right + 1;
					else
						this.pnlAgent.Width = this.lblAgent.Right + 1;
					// The form's minimum width is recomputed because the agent panel's width may
					// have changed.
					MinimumWidth = GetMinimumWidth();
				}
				else
					this.pnlAgent.Visible = false;
			}
			catch(Exception ex)
			{
				this.Log("Form1.UpdateAgentButton: " + ex.Message);
			}
		}
	}
}
