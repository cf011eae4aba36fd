/*
 * Holds the main console form's menu, context-menu and toolbar handlers. Most handlers forward to
 * the shared client object `m_client` or to the ACD connection `m_acdConn`, and each wraps its
 * work in try/catch so that errors are only logged. Several handlers run when a menu opens and
 * recompute item states from live conditions: the call-entry count, the ACD connection, the
 * voicemail settings and which views already sit as BLF panels. Switching to compact or toolbar
 * mode hides the voicemail form, detaches owned forms, records the new `GuiMode` on the client and
 * closes this form, whose closing overrides unhook events and save layouts. Other handlers change
 * the gradient colors, the BLF and speed-dial sort orders, the BLF views and presence animation,
 * and park or unpark orbits. `ApplyButtons` loads button artwork chosen by PBX type.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Draterio.Windows.Forms.EntryLib.v1.Common;
using Microsoft.Win32;

using TorvoTix.Directory;
using CtiClientCommon;
using Constants;
using ElriNia;

namespace CtiConsole
{
	public partial class frmConsole : Form, IConsoleForm
	{
		#region Menu Handlers
		#region File
		#region Exit
		/// <summary>
		/// Closing runs the `OnFormClosing` and `OnFormClosed` overrides further down, which save
		/// layouts and unhook client events; any exception here is only logged.
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				Close();
			}
			catch(Exception ex)
			{
				Log("Form1.mnuExit_Click: " + ex.Message);
			}
		}
        #endregion
#endregion

		#region View
		#region Dialpad
		/// <summary>
		/// Keeps at most one dialpad window. The first click creates it, wires in the client and a
		/// close handler, and shows it. Later clicks only raise the existing window.
		/// </summary>
		private void mnuDialpad_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (Dialpad == null)
				{
					Dialpad = new frmDialpad();
					Dialpad.Client = this.m_client;
					// When the numeric value of `CurrentPbx` is below 7, `Is1100` is set to false
					// and the window gets the localized "Dialpad" title; otherwise both stay as
					// `frmDialpad` sets them.
					if ((int)m_client.CurrentPbx < 7)
					{
						Dialpad.Is1100 = false;
						Dialpad.Text = Strings.GetString("Dialpad");
					}
					// Without this handler `Dialpad` would keep pointing at the closed form, and
					// later clicks would never build a new one.
					Dialpad.FormClosed += new FormClosedEventHandler(Dialpad_FormClosed);
					Dialpad.Show();
				}
				else
				{
					// Setting `TopMost` to true and straight back to false brings the open dialpad
					// in front of other windows without leaving it pinned on top.
					Dialpad.TopMost = true;
					Dialpad.TopMost = false;
				}
			}
			catch(Exception ex)
			{
				Log("Form1.mnuDialpad_Click: " + ex.Message);
			}
		}

        /// <summary>
        /// Clearing the reference is what lets the next Dialpad click create a fresh window.
        /// </summary>
        private void Dialpad_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Dialpad = null;
            }
            catch (Exception ex)
            {
                Log("Form1.Dialpad_FormClosed: " + ex.Message);
            }
        }

        #endregion Dialpad

        #region Log
        /// <summary>
        /// The debug log form is created on first use, and that same instance is shown on every
        /// later click.
        /// </summary>
        private void mnuLogForm_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (LogForm == null)
                {
                    LogForm = new frmDebugLog();
                }
                LogForm.Show();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuLogForm_Click: " + ex.Message);
            }
        }
        #endregion 

        #region AbandonedCallList
        private void mnuAbandonedCalls_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Shows the list through the client, brings its form to the front, then clears the
                // pending abandoned-call alert, so opening the list also removes the alert.
                m_client.ShowAbandonedCallsList();
                m_client.AbandonedCallsForm.BringToFront();
                m_client.RemoveAlert(NotifyType.ABANDONED_CALL);
            }
            catch (Exception ex)
            {
                Log("Form1.mnuAbandonedCalls_Click: " + ex.Message);
            }
        }
        #endregion 

        #region Voice Mail
        // 491168 refactoring vm msg window
        private void mnuVoicemailMessages_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Does nothing while the client has no voicemail handler.
                if (m_client.VmHandler != null)
                    m_client.VmHandler.ShowForm();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuVoicemailMessages_Click: " + ex.Message);
            }
        }
        #endregion
		#endregion

        #region Windows
        /// <summary>
        /// Runs each time the Window menu opens, so item states are recomputed from the current
        /// connection, settings and panels rather than kept from an earlier state.
        /// </summary>
        private void mnuWindow_DropDownOpening(object sender, System.EventArgs e)
        {
            // Agent and queue monitors both need a non-null, connected ACD link, and the two items
            // always share one enabled state.
            mnuAgentMon.Enabled = (m_acdConn != null && m_acdConn.IsConnected);
			mnuQueueMon.Enabled = mnuAgentMon.Enabled;

			// Voicemail is listed when `EnhancedVM` is on, or when `BelnetiaVM` is on and the
			// handler's device is signed in. It is enabled only when one of those modes is on,
			// settings allow access and a handler exists.
			mnuVoicemailMessages.Visible = m_client.EnhancedVM ||
                (m_client.BelnetiaVM && m_client.VmHandler != null && m_client.VmHandler.VMDevice.VmIsSignedIn);
				
            mnuVoicemailMessages.Enabled = (m_client.EnhancedVM || m_client.BelnetiaVM)
                && m_client.CurSettings.EnhancedVMSettings.EnableAccess && m_client.VmHandler != null;

            // Abandoned calls are shown only when the client allows alerts for them, and enabled
            // only if alerts are also switched on in the settings.
            mnuAbandonedCalls.Visible = m_client.AllowAbandonedCallAlerts;
            mnuAbandonedCalls.Enabled = m_client.AllowAbandonedCallAlerts && m_client.CurSettings.AlertSettings.EnableAlerts;

			// Call log and directory start out enabled, and the loop below may turn them off.
			mnuCallLog.Enabled = true;
			mnuDir.Enabled = true;
			// Each `GenericPanel` among the BLF panels whose `Tag` names a view disables the
			// matching menu item, so a view already present as a panel is not offered from the
			// menu. Because this loop runs last, it overrides the voicemail and abandoned-call
			// states set above.
			for(int i = 0; i < m_blfPanels.Count; ++i)
			{
				if (m_blfPanels[i] is GenericPanel)
				  {
					  if ((string)((GenericPanel)m_blfPanels[i]).Tag == "CALL_LOG")
						  mnuCallLog.Enabled = false;
					  else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "DIRECTORY")
						  mnuDir.Enabled = false;
					  else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "VOICE_MAIL") 
						  mnuVoicemailMessages.Enabled = false;
					  else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "ABANDONED_CALLS")
						  mnuAbandonedCalls.Enabled = false;
				  }
			}
		}
        #endregion

        #region Tools
        /// <summary>
        /// Preferences, configuration and profiles are offered only while the client has no call
        /// entries; one or more entries disables all three together.
        /// </summary>
        private void mnuTools_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_client.CallEntries.Count == 0)
                {
                    mnuPrefs.Enabled = true;
                    mnuConfig.Enabled = true;
                    mnuProfiles.Enabled = true;
                }
                else
                {
                    mnuPrefs.Enabled = false;
                    mnuConfig.Enabled = false;
                    mnuProfiles.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuTools_Click: " + ex.Message);
            }
        }

        private void mnuConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // The count is checked again at click time, so configuration never opens while a
                // call entry exists, even if the menu state was set earlier.
                if (m_client.CallEntries.Count == 0)
                    m_client.ShowConfig();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuConfig_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Hides the voicemail form first so it is not left showing once this window closes for
        /// compact mode.
        /// </summary>
        private void mnuCompact_Click(object sender, EventArgs e)
        {
            try
            {
				if	(m_client.VmHandler != null)
				{
					m_client.VmHandler.HideForm();
					Log("Form1.mnuCompact_Click: VmHandler.HideForm()");
				}

                // `OwnedForms` returns an array copy, so removing owners inside the loop is
                // allowed. Detaching matters because WinForms closes owned forms along with their
                // owner.
                Form[] list = this.OwnedForms;
                foreach (Form item in list)
                {
                    RemoveOwnedForm(item);
                }
                m_client.WindowMode = GuiMode.Compact;
                Close();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCompact_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same sequence as compact mode, with one extra step first: directory and call
        /// log forms docked inside this window are turned back into hidden, sizable top-level
        /// forms, so they are no longer children of the form being closed.
        /// </summary>
        private void mnuToolbar_Click(object sender, EventArgs e)
        {
            try
            {
                if(m_client.DirectoryForm != null)
                    if(m_client.DirectoryForm.Dock != DockStyle.None)
                    {
                        m_client.DirectoryForm.Dock = DockStyle.None;
                        m_client.DirectoryForm.Visible = false;
                        m_client.DirectoryForm.FormBorderStyle = FormBorderStyle.Sizable;
                        // `Parent` is cleared before `TopLevel` is set, since WinForms refuses to
                        // make a control top-level while it still has a parent.
                        m_client.DirectoryForm.Parent = null;
                        m_client.DirectoryForm.TopLevel = true;
                    }
                if(m_client.CallLogForm != null)
                    if(m_client.CallLogForm.Dock != DockStyle.None)
                    {
                        m_client.CallLogForm.Dock = DockStyle.None;
                        m_client.CallLogForm.Visible = false;
                        m_client.CallLogForm.FormBorderStyle = FormBorderStyle.Sizable;
                        m_client.CallLogForm.Parent = null;
                        m_client.CallLogForm.TopLevel = true;
                    }
				if	(m_client.VmHandler != null)
				{
					m_client.VmHandler.HideForm();
					Log("Form1.mnuToolbar_Click: VmHandler.HideForm()");
				}

                Form[] list = this.OwnedForms;
                foreach (Form item in list)
                {
                    RemoveOwnedForm(item);
                }
                m_client.WindowMode = GuiMode.Toolbar;
                Close();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuToolbar_Click: " + ex.Message);
            }
        }

        private void mnuProfiles_Click(object sender, EventArgs e)
        {
            try
            {
                // `HandleProfiles` returns a `GuiMode`. Any result other than `Window`, including
                // `Compact`, is routed through the toolbar switch.
                if (m_client.HandleProfiles() != GuiMode.Window)
                {
                    // `BeginInvoke` posts the switch to the message queue, so the form closes only
                    // after this handler has returned instead of from inside the profile handling.
                    this.BeginInvoke( new EventHandler(mnuToolbar_Click),
                        new Object[] { sender, e });
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuProfiles_Click: " + ex.Message);
            }
        }

        private void mnuPrefs_Click(object sender, EventArgs e)
        {
            try
            {
                //Auto Prefs 9.5
                SaveLayouts();

                // Layouts are saved before the dialog opens. Preferences are reloaded only when
                // `ShowPreferences` returns true, and `InvalidateButtons` runs either way, so
                // buttons are repainted even after a cancel.
                if (m_client.EnhancedPark)
                {
                    bool parkMonitoring = m_client.CurSettings.EnhancedParkSettings.DisplayParkMonitoring;
                }

                //Auto Prefs 9.5
                if (m_client.ShowPreferences())
                {
                    ReloadPreferences(false);
                }
                InvalidateButtons();
			}
            catch (Exception ex)
            {
                Log("Form1.mnuPrefs_Click: " + ex.Message);
            }
        }
        #endregion

        #region Phone\Keypad
        private void mnuPhone_Click(object sender, EventArgs e)
        {
            try
            {
                // Only delegates to the client's `ToggleDterm`; failures are logged.
                m_client.ToggleDterm();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuPhone_Click: " + ex.Message);
            }
        }
        private void mnuRtcEnd_Click(object sender, EventArgs e)
        {
            try
            {
                // Ends sharing through the client; any failure is only logged.
                m_client.EndSharing();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuRtcEnd_Click: " + ex.Message);
            }
        }
        #endregion
        #endregion

        #region New Skin menu item handlers
        private void mnuCmShow_Click(object sender, System.EventArgs e)
        {
            try
            {
                // These context handlers act on the panel in `m_curPanel`, whose `Tag` is cast to
                // `CallTableEntry`. A null panel or null entry does nothing, and a `Tag` of
                // another type throws on the cast and is logged.
                if (m_curPanel != null)
                {
                    CallTableEntry ent = (CallTableEntry)m_curPanel.Tag;
                    // Screen pop applies only to entries that are live calls.
                    if (ent != null && ent.IsCall)
                        m_client.ScreenPop(ent);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCmShow_Click: " + ex.Message);
            }
        }


        private void mnuCallRedir_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry ent = (CallTableEntry)m_curPanel.Tag;
                    // Redirect is allowed only while the entry's first call is still `Offering`;
                    // an entry without a first call is ignored.
                    if (ent != null && ent.FirstCall != null && ent.FirstCall.State == ElriNia.CallStates.Offering)
                        m_client.HandleRedirect(ent);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallRedir_Click: " + ex.Message);
            }
        }

        private void mnuRedirectVM_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry ent = (CallTableEntry)m_curPanel.Tag;
                    // Uses the same checks as `mnuCallRedir_Click`. The only difference is the
                    // second argument, true, passed to `HandleRedirect`.
                    if (ent != null && ent.FirstCall != null && ent.FirstCall.State == ElriNia.CallStates.Offering)
                        m_client.HandleRedirect(ent, true);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuRedirectVM_Click: " + ex.Message);
            }
        }

        private void mnuCallRemove_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry ent = (CallTableEntry)m_curPanel.Tag;
                    // Only entries that are not calls can be removed; entries for live calls stay.
                    if (ent != null && !ent.IsCall)
                        m_client.RemoveEntry(ent);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallRemove_Click: " + ex.Message);
            }
        }

        private void mnuCallNote_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry ent = (CallTableEntry)m_curPanel.Tag;
                    // Notes can only be edited on entries that are calls.
                    if (ent != null && ent.IsCall)
                        m_client.EditNote(ent);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallNote_Click: " + ex.Message);
            }
        }

        private void mnuCallLog_Click(object sender, EventArgs e)
        {
            try
            {
                // Buttons are invalidated after the view opens so their painted state follows the
                // change.
                m_client.ShowCallLog();
                InvalidateButtons();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallLog_Click: " + ex.Message);
            }

        }
        private void mnuDir_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.ShowDirectory();
                // Same pattern as the call log: show through the client, then repaint the buttons.
                InvalidateButtons();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuDir_Click: " + ex.Message);
            }
        }

        #endregion

        #region Change color
        private void mnuChangeColor_Click(object sender, System.EventArgs e)
        {
            try
            {
                // `frmColor` is seeded with the container's current gradient. The result is
                // applied only when the dialog returns OK and at least one of end color, start
                // color or angle differs.
                frmColor frm = new frmColor();

                frm.GradientAngle = elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle;
                frm.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
                frm.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if ((elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor != frm.GradientEnd) ||
                        (elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor != frm.GradientStart) ||
                        (elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle != frm.GradientAngle))
                    {
                        // The same gradient goes to both the container and the header, so the
                        // panel and its header stay matched.
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = frm.GradientEnd;
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = frm.GradientStart;
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = frm.GradientAngle;

                        elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = frm.GradientEnd;
                        elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = frm.GradientStart;
                        elRichPanel1.HeaderStyle.BackgroundStyle.GradientAngle = frm.GradientAngle;

                        // Settings are written only when `CurrentPbx`'s numeric value is below 7.
                        // Colors are stored as ARGB integers and the angle is cast to `Int32`.
                        if ((int)m_client.CurrentPbx < 7)
                        {
                            m_client.CurSettings.GradientEnd = frm.GradientEnd.ToArgb();
                            m_client.CurSettings.GradientStart = frm.GradientStart.ToArgb();
                            m_client.CurSettings.GradientAngle = (Int32)frm.GradientAngle;
                        }

                        // The BLF gradient gets the chosen end color as its start value and the
                        // start color as its end value, the same pairing `ChangeColor` uses.
                        // `LayoutBlfs` then redraws the lamps with them.
                        BlfGradientStartValue = frm.GradientEnd.ToArgb();
                        BlfGradientEndValue = frm.GradientStart.ToArgb();

                        LayoutBlfs();

                        // Presence is redrawn only when presence is ready and `CurrentPbx` is
                        // below 7, since the call reads `PresenceClient`'s contact items.
                        if ((int)m_client.CurrentPbx < 7 && m_client.PresenceReady)
                            UpdatePresence(m_client.PresenceClient.PresenceContactItems);

                        // Copying the event to a local before the null check keeps a subscriber
                        // that unsubscribes in between from causing a null call.
                        System.EventHandler handler = ColorSelectionChanged;
                        if (handler != null)
                        {
                            handler(this, EventArgs.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuChangeColor_Click: " + ex.Message);
            }
        }

		//Color Prompt Event
		private void ChangeColor(bool wholeThing)
		{
			// Lets the user pick a start color in `colorDialog1`, seeded with the current one, and
			// derives the end color from it. `wholeThing` halves every channel; otherwise only one
			// channel is halved.
			try
			{
				Color endColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
				Color startColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;

				colorDialog1.Color = startColor;
				if (colorDialog1.ShowDialog() == DialogResult.OK)
				{
					startColor = colorDialog1.Color;
					byte red = startColor.R;
					byte green = startColor.G;
					byte blue = startColor.B;

					// For example, start (200,100,50) gives end (100,50,25) when every channel is
					// halved.
					if (wholeThing)
					{
						endColor = Color.FromArgb(red / 2, green / 2, blue / 2);
					}
					else
					{
						// Picks the largest channel, with ties going to the later one.
						// (200,100,50) halves red to give (100,100,50). (120,120,60) has red not
						// greater than green, so green is halved, giving (120,60,60).
						// (100,100,200) halves blue, giving (100,100,100).
						if (red > green)
						{
							if (red > blue)
								red /= 2;
							else
								blue /= 2;
						}
						else if (green > blue)
							green /= 2;
						else
							blue /= 2;

						// `Color.FromArgb` with three channels makes a fully opaque color.
						endColor = Color.FromArgb(red, green, blue);
					}

					// `SetColors` takes the end color first and the start color second. The BLF
					// values below use the same end-first pairing as `mnuChangeColor_Click`.
					SetColors(endColor.ToArgb(), startColor.ToArgb());

					BlfGradientStartValue = endColor.ToArgb();
					BlfGradientEndValue = startColor.ToArgb();

					LayoutBlfs();

					if ((int)m_client.CurrentPbx < 7 && m_client.PresenceReady)
						UpdatePresence(m_client.PresenceClient.PresenceContactItems);
				}
			}
			catch (Exception ex)
			{
				Log("Form1.ChangeColor: " + ex.Message);
			}
		}

		private void mnuColorSelection_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Simply reuses the gradient dialog flow of `mnuChangeColor_Click`.
				mnuChangeColor_Click(sender, e);
			}
			catch (Exception ex)
			{
				Log("Form1.mnuColorSelection_Click: " + ex.Message);
			}
		}
		#endregion

		#region Window Mode
		private void mnuView_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Despite its name, haveCalls stays true when a video session is active or there
				// is no call entry. Call entries without a video session disable all three mode switches.
				bool haveCalls = true;
                //really we just want to eliminate the case where there are multiple calls
                //if they are in video sessions, this can't be a problem and we should allow the space toggle.
                if (m_client.VidWindow != null && m_client.VidWindow.SessionCount > 0)
                    haveCalls = true;                
                else if (m_client.CallEntries.Count > 0)
					haveCalls = false;
                    
				// All three window-mode items share one state, so full, toolbar and compact are
				// offered or withheld together.
				mnuFull.Enabled = haveCalls;
                mnuToolbar.Enabled = haveCalls;
                mnuCompact.Enabled = haveCalls;
			}
			catch (Exception ex)
			{
				Log("Form1.mnuView_Click: " + ex.Message);
			}
		}
		#endregion

        #region Help
        private void mnuCheckForUpdates_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing when no updater exists; otherwise it marks the menu item's `Tag`
                // with true before running.
                if (_updater != null)
                {
                    mnuCheckForUpdates.Tag = true;

                    // run manifest check on this thread
                    this.Invoke(new VoidDelegate(_updater.Run), null);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCheckForUpdates_Click: " + ex.Message);
            }
        }

        private void mnuHlpContents_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.ShowHelpFile(HELP_FILE);
            }
            catch (Exception ex)
            {
                Log("Form1.mnuHlpContents_Click: " + ex.Message);
            }
        }

        private void mnuHlpAbout_Click(object sender, EventArgs e)
        {
            try
            {
                // The About dialog gets the product version; a localized line that reads
                // `ThirdParty` when `UseRemoteCallControl` is true and `FirstParty` otherwise; the
                // current extension when it is non-empty; and the RTP encryption flag.
                String remoteCallControlMsg = string.Empty;
                if (m_client.CygnusSettings.UseRemoteCallControl == true)
                {
                    remoteCallControlMsg += Strings.GetString("ThirdParty") + "\n";
                }
                else
                {
                    remoteCallControlMsg += Strings.GetString("FirstParty") + "\n";
                }

                string productVersionString = System.Windows.Forms.Application.ProductVersion.ToString();
                frmAbout f = new frmAbout(this, productVersionString, remoteCallControlMsg);
                // An empty extension leaves `ExtraString` unset.
                if (m_client.CurrentExtension.Length > 0)
                    f.ExtraString = string.Format(Strings.GetString("CurrentExtension"), m_client.CurrentExtension);

				f.Encrypted = m_client.RtpEncrypted;

                f.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log("Form1.mnuHlpAbout_Click: " + ex.Message);
            }
        }
        private void mnuDebugHide_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides the Debug menu; this handler has no way to show it again.
                mnuDebug.Visible = false;
            }
            catch (Exception ex)
            {
                Log("Form1.mnuHide_Click: " + ex.Message);
            }
        }
        #endregion

        #region Drop-down Events
        private void mnuAgentMon_Click(object sender, EventArgs e)
        {
            // There is no try/catch. If the connection is null or down at click time, the item is
            // disabled instead of opening the monitor.
            if (m_acdConn != null && m_acdConn.IsConnected)
            {
                m_acdConn.ShowAgentMonitor();
            }
            else
            {
                mnuAgentMon.Enabled = false;
            }
        }

        private void mnuQueueMon_Click(object sender, EventArgs e)
        {
            // Same rule as the agent monitor: a missing or disconnected ACD link disables the
            // item.
            if (m_acdConn != null && m_acdConn.IsConnected)
            {
                m_acdConn.ShowQueueMonitor();
            }
            else
            {
                mnuQueueMon.Enabled = false;
            }
        }

        #region Sorting
        /// <summary>
        /// Each BLF sort handler saves layouts, sets the client's `BlfSort`, checks its own item,
        /// unchecks the others and calls `SortLamps`. Name sorting is disabled in `ExtOnly` display
        /// mode, and extension sorting in `LabelOnly` mode.
        /// </summary>
        private void mnuSortExt_Click(object sender, EventArgs e)
        {
            try
            {
                //Auto Prefs 9.5
                SaveLayouts();
                
                m_client.BlfSort = BlfSortModes.Extension;
                mnuSortExt.Enabled = true;
                mnuSortExt.Checked = true;
                mnuSortByName.Enabled = (
                m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.ExtOnly);
                mnuSortByName.Checked = false;
                mnuSortByDnD.Checked = false;

                SortLamps();

            }
            catch (Exception ex)
            {
                Log("Form1.mnuSortExt_Click: " + ex.Message);
            }
        }

        private void mnuSortByDnD_Click(object sender, EventArgs e)
        {
            try
            {
                //Auto Prefs 9.5
                SaveLayouts();

                // Manual order leaves its own item's `Enabled` untouched and works out both other
                // items from the display mode.
                m_client.BlfSort = BlfSortModes.Manual;
                mnuSortExt.Enabled = (
                m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.LabelOnly);
                mnuSortExt.Checked = false;

                mnuSortByName.Enabled = (
                m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.ExtOnly);
                mnuSortByName.Checked = false;
                mnuSortByDnD.Checked = true;                

                SortLamps();

            }
            catch (Exception ex)
            {
                Log("Form1.mnuSortExt_Click: " + ex.Message);
            }
        }

        private void mnuSortByName_Click(object sender, EventArgs e)
        {
            try
            {
                //Auto Prefs 9.5
                SaveLayouts();

                // `FirstLast` name display sorts by first name; every other name mode sorts by
                // last name.
                if (m_client.CurSettings.BlfSettings.NameMode == NameDisplayModes.FirstLast)
                {
                    m_client.BlfSort = CtiClientCommon.BlfSortModes.FirstName;
                }
                else    //Other BLF sorting
                {
                    m_client.BlfSort = CtiClientCommon.BlfSortModes.LastName;
                }


                mnuSortExt.Enabled = (
                m_client.CurSettings.BlfSettings.DisplayMode != BlfLabelModes.LabelOnly);
                mnuSortExt.Checked = false;
                mnuSortByName.Enabled = true;
                mnuSortByName.Checked = true;
                mnuSortByDnD.Checked = false;

                SortLamps();

            }
            catch (Exception ex)
            {
                Log("Form1.mnuSortByName_Click: " + ex.Message);
            }
        }
        #endregion


        #region Speed Sorting
        private void mnuSpeedFirst_Click(object sender, EventArgs e)
        {
            try
            {
                // Speed-dial sort handlers do nothing until `m_spdPanel` exists. Each keeps the
                // three check marks exclusive and writes the same mode to both the client and the
                // panel.
                if (m_spdPanel != null)
                {
                    this.mnuSpeedLast.Checked = false;
                    this.mnuSpeedFirst.Checked = true;
                    this.mnuSpeedDnD.Checked = false;
                    m_client.SpeedSort = NameDisplayModes.FirstLast;
                    this.m_spdPanel.SortOrder = NameDisplayModes.FirstLast;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuSpeedFirst_Click: " + ex.Message);
            }
        }

        private void mnuSpeedLast_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_spdPanel != null)
                {
                    this.mnuSpeedLast.Checked = true;
                    this.mnuSpeedFirst.Checked = false;
                    this.mnuSpeedDnD.Checked = false;

                    //Sorting by last name
                    if (m_client.IsJapan == true)
                    {
                        m_client.SpeedSort = NameDisplayModes.LastSpFirst;
                        this.m_spdPanel.SortOrder = NameDisplayModes.LastSpFirst;
                    }
                    else
                    {
                        m_client.SpeedSort = NameDisplayModes.LastFirst;
                        this.m_spdPanel.SortOrder = NameDisplayModes.LastFirst;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuSpeedLast_Click: " + ex.Message);
            }
        }

        private void mnuSpeedDnD_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_spdPanel != null)
                {
                    this.mnuSpeedLast.Checked = false;
                    this.mnuSpeedFirst.Checked = false;
                    this.mnuSpeedDnD.Checked = true;

                    // Manual order keeps the manual counterpart of the current order: `LastFirst`
                    // becomes `ManualLastFirst`, `LastSpFirst` becomes `ManualLastSpFirst`, and
                    // anything else, including `FirstLast` or a value already manual, becomes
                    // `ManualFirstLast`.
                    switch (m_client.SpeedSort)
                    {
                        case NameDisplayModes.LastFirst:
                            {
                                m_client.SpeedSort = NameDisplayModes.ManualLastFirst;
                                break;
                            }
                        case NameDisplayModes.LastSpFirst:
                            {
                                m_client.SpeedSort = NameDisplayModes.ManualLastSpFirst;
                                break;
                            }
                        default:
                            {
                                m_client.SpeedSort = NameDisplayModes.ManualFirstLast;
                                break;
                            }
                    }
                    // The panel is updated after the switch, so it always receives the mode just
                    // stored on the client.
                    this.m_spdPanel.SortOrder = m_client.SpeedSort;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuSpeedDnD_Click: " + ex.Message);
            }
        }
        #endregion

        #region BLF Views
        private void mnuBlfSmall_Click(object sender, EventArgs e)
        {
            try
            {
                // Acts only when the clicked item is now checked, so clearing a check changes
                // nothing. The sender must be a `ToolStripMenuItem`. With a presence client, the
                // view is set, lamps are laid out again and presence is redrawn.
                if (((ToolStripMenuItem)sender).Checked)
                {
                    this.mnuBlfClassic.Checked = false;
                    this.mnuBlfProfile.Checked = false;
                    if (this.m_client.PresenceClient != null)
                    {
                        this.m_client.BlfView = PresenceClient.ElLabelEx.DisplayFormats.Small;
                        this.LayoutBlfs();
                        this.UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuBlfBottom_Click: " + ex.Message);
            }
        }

        private void mnuBlfClassic_Click(object sender, EventArgs e)
        {
        }

        private void mnuBlfProfile_Click(object sender, EventArgs e)
        {
            try
            {
                if (((ToolStripMenuItem)sender).Checked)
                {
                    this.mnuBlfClassic.Checked = false;
                    this.mnuBlfSmall.Checked = false;
                    if (this.m_client.PresenceClient != null)
                    {
						// The profile view maps to the `Normal` display format, while the small
						// view maps to `Small`.
						this.m_client.BlfView = PresenceClient.ElLabelEx.DisplayFormats.Normal;
                        this.LayoutBlfs();
                        this.UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuBlfRight_Click: " + ex.Message);
            }
        }
        #endregion
        #endregion

        #region Presence Animation
        private void mnuBurst_Click(object sender, EventArgs e)
        {
            try
            {
                // Burst and wipe are kept exclusive. A checked click sets the client's animation
                // style, then relays out and redraws the BLFs, but only when a presence client
                // exists.
                if (((ToolStripMenuItem)sender).Checked)
                {
                    this.mnuWipe.Checked = false;
                    if (this.m_client.PresenceClient != null)
                    {
                        this.m_client.PresenceAnimationStyle = PresenceCommon.PresenceAnimationStyles.BURST;
                        this.LayoutBlfs();
                        this.UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuBurst_Click: " + ex.Message);
            }
        }

        private void mnuWipe_Click(object sender, EventArgs e)
        {
            try
            {
                if (((ToolStripMenuItem)sender).Checked)
                {
                    this.mnuBurst.Checked = false;
                    if (this.m_client.PresenceClient != null)
                    {
                        this.m_client.PresenceAnimationStyle = PresenceCommon.PresenceAnimationStyles.WIPE;
                        this.LayoutBlfs();
                        this.UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuWipe_Click: " + ex.Message);
            }
        }
        #endregion

        #region Miscellaneous
        private void mnuVolume_Click(object sender, EventArgs e)
        {
            try
            {
                // The client-area point (60,24) is converted to screen coordinates, so a form
                // whose client origin sits at screen (100,200) yields (160,224).
                Point pt = this.PointToScreen(new Point(60, 24)); //the coordinates of the Call Settings button
                m_client.ShowVolume(pt);
            }
            catch (Exception ex)
            {
                Log("Form1.mnuVolume_Click: " + ex.Message);
            }
        }

        private void mnuSuspend_Click(object sender, EventArgs e)
        {
            // Simulates a suspend by calling the client's `PowerModeChanged` directly, with a new
            // object as sender. There is no try/catch, so errors escape the handler.
            m_client.PowerModeChanged(new Object(), new PowerModeChangedEventArgs(PowerModes.Suspend));
        }

        private void mnuResume_Click(object sender, EventArgs e)
        {
            // Simulates a resume the same way as `mnuSuspend_Click`.
            m_client.PowerModeChanged(new Object(), new PowerModeChangedEventArgs(PowerModes.Resume));
        }
        #endregion

		#region Agent menu handlers
		private void mnuWrap_Click(object sender, System.EventArgs e)
		{
            // Agent handlers call `m_acdConn` without a null check or try/catch, so the connection
            // must exist. If `cmWrap` is checked when this runs, the agent is set ready; otherwise
            // wrap-up is requested.
            if (cmWrap.Checked)
			    m_acdConn.SetReady();
            else
                m_acdConn.SetWrapUp();
		}

        private void mnuRest_Click(object sender, System.EventArgs e)
        {
            // If `cmRest` is checked when this runs, the agent is set ready; otherwise off-duty is
            // requested.
            if (cmRest.Checked)
                m_acdConn.SetReady();
            else
                m_acdConn.SetOffDuty();
        }
        private void mnuEmergency_Click(object sender, System.EventArgs e)
        {
            m_acdConn.PushEmergency();
        }

        private void mnuLogin_Click(object sender, System.EventArgs e)
        {
            m_acdConn.Login();
        }

        private void mnuLogout_Click(object sender, System.EventArgs e)
        {
            m_acdConn.Logout();
        }
		#endregion

		#region Call Menu handlers
		private void mnuValetPark_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Forwards to `btnValet_Click` with `btnValet` as the sender, so that handler sees
				// the same sender as a real button click.
				btnValet_Click(btnValet, e);
			}
			catch (Exception ex)
			{
				Log("Form1.mnuValetPark_Click: " + ex.Message);
			}
		}

		private void mnuPersonalPark_Click(object sender, System.EventArgs e)
		{
		}
		
		#endregion

		#region Form Closing
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Unhooks the message and voicemail events, saves layouts, then lets the base class
			// raise `FormClosing`. Layouts are saved even when `m_client` is null.
			if (m_client != null)
			{
				if (QMsg != null)
				{
					// Removing these handlers stops the message listener and voicemail handler
					// from calling back into this form after it closes.
					QMsg.MessageListener.MsgReceived -= MsgReceiveHandler;
					QMsg.MessageListener.ReplyReceived -= MsgReplyHandler;
				}
				if (m_client.VmHandler != null)
				{
					m_client.VmHandler.VmMessageBegin -= new VmStringEvent(VmHandler_VmMessageBegin);
					m_client.VmHandler.VmMessageEnd -= new VmVoidEvent(VmHandler_VmMessageEnd);
				}
			}
			SaveLayouts();
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			try
			{
				// Detaches the client events. Any exception is swallowed, so `base.OnFormClosed`,
				// which raises `FormClosed`, still runs.
				if (m_client != null)
				{
					m_client.EnableButtons -= new EnableCommandsEvent(EnableButtons);
					m_client.RemoveCallEntry -= new RemoveCallEntryEvent(RemoveCallEntry);
					m_client.PresenceReadyEvent -= new VoidEventHandler(PresenceReadyEvent);
				}
			}
			catch
			{
			}
			base.OnFormClosed(e);
		}
		#endregion

		#region Orbit Menu Handlers

		#region Public Click Event
		private void Orbit_Click(object sender, System.EventArgs e)
		{
			try
			{
				String strOrbit = String.Empty;
				// A `Tag` holding `ParkChangeArgs` marks an orbit to unpark from; a null `Tag`
				// marks a park target.
				if (((System.Windows.Forms.Button)sender).Tag != null)
				{
					if (btnUnpark.Enabled) // don't let them unpark if they're already doing so
					{
                        // Unpark happens only when `btnUnpark` is enabled and the state is `Used`.
                        // An `Orbit` of 0 or less leaves `strOrbit` empty, so `Orbit` 0 with state
                        // `Used` calls `ProcessUnpark` with an empty string.
                        ParkChangeArgs Data = (ParkChangeArgs)(((System.Windows.Forms.Button)sender).Tag);
                        if (Data.Orbit > 0) // This should always be the case now
                            strOrbit = Data.Orbit.ToString();
                        if (Data.State == ParkOrbitState.Used) // we used to also allow you to unpark BLF orbits, but that got to be too hard...
                            m_client.ProcessUnpark(strOrbit);
					}
				}
				else //only happens when you right click on the Park button, and choose which orbits to park on
				{
					if (btnPark.Enabled) // don't let them park if they're already doing so
					{
						// `monitoredOrbits` keys are cast to int and values to `OrbitData`. The
						// first entry whose `Button` is the clicked button supplies the orbit, so
						// key 5 parks on "5", and the search then stops.
						foreach(System.Collections.DictionaryEntry de in monitoredOrbits)
						{
							if (((CtiClientCommon.OrbitData)de.Value).Button == ((System.Windows.Forms.Button)sender))
							{
								strOrbit = ((int)de.Key).ToString();
								m_client.ProcessPark(strOrbit);
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.Orbit_Click: " + ex.Message);
			}
		}

		private void Orbit_MouseEnter(object sender, EventArgs e)
		{
			try
			{
				// A button without a `Tag` keeps whatever tooltip it already has.
				if (((System.Windows.Forms.Button)sender).Tag != null) //may not be null given that we've already tooltipped the buttons as they are created, but it's not a big deal to rewrite it (and assures us that the tooltip will stay up to date with what's happening on the system)
					toolTipPark.SetToolTip((System.Windows.Forms.Button)sender, GetOrbitTooltip((ParkChangeArgs)(((System.Windows.Forms.Button)sender).Tag)));
			}
			catch (Exception ex)
			{
				Log("Form1.Orbit_MouseEnter: " + ex.Message);
			}
		}
		#endregion
		#endregion
	
        internal void ApplyButtons()
        {
            try
            {
                Bitmap img;

                // When `CurrentPbx` is `PbxType.SL1100` or later in the enum's order, the SL1100
                // artwork is used; otherwise the `B_` set. Each resource is copied into a new
                // `Bitmap` before `MakeTransparent`, so the transparency change applies to the
                // copy.
                if (m_client.CurrentPbx >= PbxType.SL1100)
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Answer);
                else
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Answer);
                // The color of the top-left pixel becomes transparent everywhere in the image.
                img.MakeTransparent(img.GetPixel(0, 0));
                btnAns.Image = img;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Hold);
                else
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Hold);
                img.MakeTransparent(img.GetPixel(0, 0));
                btnHold.Image = img;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Transfer);
                else
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Transfer);
                img.MakeTransparent(img.GetPixel(0, 0));
                btnTransfer.Image = img;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Drop);
                else
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Drop);
                img.MakeTransparent(img.GetPixel(0, 0));
                btnDrop.Image = img;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Dial);
                else
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Dial);

                // The dial image uses magenta as its transparent color instead of the top-left
                // pixel.
                img.MakeTransparent(Color.Magenta);
                btnDial.Image = img;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Conf);
                else
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Conf);

                img.MakeTransparent(img.GetPixel(0, 0));
                btnConf.Image = img;

                // Record-start, record-stop and encrypt bitmaps are kept in fields, but only the
                // record-start image is placed on a button here.
                img = new Bitmap(CtiClientCommon.Properties.Resources.B_Record);
                img.MakeTransparent(img.GetPixel(0, 0));
                imgRecord = img;
                btnRecord.Image = imgRecord;
                img = new Bitmap(CtiClientCommon.Properties.Resources.Stop_Record_32);
                img.MakeTransparent(img.GetPixel(0, 0));
                imgRecStop = img;

                img = new Bitmap(CtiClientCommon.Properties.Resources.B_Encrypt);
                img.MakeTransparent(Color.Magenta);
                imgEncrypt = img;

                // Cti and Soft mode buttons
                bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.B_Cti_Soft);
                // `bmpCti` and `bmpSoft` get magenta transparency but are not assigned to any
                // control in this method.
                bmpCti.MakeTransparent(Color.Magenta);
                bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.B_Soft_Cti);
                bmpSoft.MakeTransparent(Color.Magenta);

                // Page, park and unpark images are assigned directly without transparency
                // processing. `btnMsg` only receives an image in the older-PBX branch.
                if (m_client.CurrentPbx >= PbxType.SL1100)
                {
                    btnPage.Image = CtiClientCommon.Properties.Resources.SL1100_Page;
                    btnPark.Image = CtiClientCommon.Properties.Resources.SL1100_Park;
                    btnUnpark.Image = CtiClientCommon.Properties.Resources.SL1100_Unpark;
                }
                else
                {
                    btnPage.Image = CtiClientCommon.Properties.Resources.B_Page;
                    btnPark.Image = CtiClientCommon.Properties.Resources.B_Park;
                    btnUnpark.Image = CtiClientCommon.Properties.Resources.B_Unpark;
                    btnMsg.Image = CtiClientCommon.Properties.Resources.B_QMsg;
                }

                btnPhoneMsg.Image = CtiClientCommon.Properties.Resources.B_PhMsg;
                btnVideo.Image = CtiClientCommon.Properties.Resources.B_Video;
                btnChat.Image = CtiClientCommon.Properties.Resources.B_Chat;
                btnShare.Image = CtiClientCommon.Properties.Resources.B_Share;
                btnWhiteboard.Image = CtiClientCommon.Properties.Resources.B_Whiteboard;
                btnVoiceMail.Image = CtiClientCommon.Properties.Resources.B_VMail;
                btnVoiceOver.Image = CtiClientCommon.Properties.Resources.B_VoiceOver;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                {
                    btnRedirect.Image = CtiClientCommon.Properties.Resources.SL1100_Redirect;
                    // The SL1100 redial bitmap is used as loaded, while the older one has magenta
                    // made transparent.
                    img = new Bitmap(CtiClientCommon.Properties.Resources.SL1100_Redial);
                }
                else
                {
                    btnRedirect.Image = CtiClientCommon.Properties.Resources.B_Redirect;
                    img = new Bitmap(CtiClientCommon.Properties.Resources.B_Redial);
                    img.MakeTransparent(Color.Magenta);
                }
                btnRedial.Image = img;

                btnOtherGrp.Image = CtiClientCommon.Properties.Resources.B_OtherPU;
                btnNote.Image = CtiClientCommon.Properties.Resources.B_Note;
                btnNight.Image = CtiClientCommon.Properties.Resources.B_Night;
                btnMusic.Image = CtiClientCommon.Properties.Resources.B_Music;
                btnMore.Image = CtiClientCommon.Properties.Resources.B_More;
                btnGrpPickup.Image = CtiClientCommon.Properties.Resources.B_Pickup2;
                btnDirPickup.Image = CtiClientCommon.Properties.Resources.B_Pickup;
                btnCustMsg.Image = CtiClientCommon.Properties.Resources.B_CustMsg;
                btnFwd.Image = CtiClientCommon.Properties.Resources.B_Fwd;
                btnFTP.Image = CtiClientCommon.Properties.Resources.B_Ftp;
                btnDND.Image = CtiClientCommon.Properties.Resources.B_Dnd;
                btnCBReq.Image = CtiClientCommon.Properties.Resources.B_CBReq;

                if (m_client.CurrentPbx >= PbxType.SL1100)
                {
                    // `btnAutoCB` only receives an image in the older-PBX branch.
                    btnBarge.Image = CtiClientCommon.Properties.Resources.SL1100_Barge;
                }
                else
                {
                    btnBarge.Image = CtiClientCommon.Properties.Resources.B_Barge;
                    btnAutoCB.Image = CtiClientCommon.Properties.Resources.B_AutoCB;
                }

                btnAutoRedial.Image = CtiClientCommon.Properties.Resources.B_AutoRedial;

                mnuDir.Image = CtiClientCommon.Properties.Resources.B_Directory;
                mnuCallLog.Image = CtiClientCommon.Properties.Resources.B_CallLog;
                mnuPrefs.Image = CtiClientCommon.Properties.Resources.B_Prefs;
                mnuHlpContents.Image = CtiClientCommon.Properties.Resources.B_Help;

                if (m_client.CurrentPbx < PbxType.SL1100)
                {
                    // On PBXs ordered before `SL1100`, the window gets a stretched background
                    // image and a back color sampled from its center pixel; a 200×100 image
                    // samples pixel (100,50). Menu items are restyled through `FormatMenu`, and
                    // other strip items take the form's colors.
                    Bitmap bgImage = new Bitmap(CtiClientCommon.Properties.Resources.TypeBWindowBack);
                    BackColor = bgImage.GetPixel(bgImage.Width/2, bgImage.Height/2);
                    BackgroundImage = bgImage;
                    BackgroundImageLayout = ImageLayout.Stretch;
                    gbActive.BackColor = BackColor;
                    foreach (ToolStripItem btn in menuStrip1.Items)
                    {
                        if (btn is ToolStripMenuItem)
                        { FormatMenu((ToolStripMenuItem)btn); }
                        else
                        {
                            btn.BackColor = BackColor;
                            btn.ForeColor = ForeColor;
                        }
                    }
                }

                // Every call panel is given the background color of `pnlAllCalls`.
                int i = 0;
                for (; i < m_callPanels.Count; i++)
                {
                    ((TorvoTix.Controls.CallPanel)m_callPanels[i]).BackColor = pnlAllCalls.BackColor;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.ApplyButtons: " + ex.Message);
            }
        }
}
}
