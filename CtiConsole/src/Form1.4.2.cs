/*
 * Handles the main console window's menu, close and parking events. Most handlers forward to the
 * shared client (m_client) or the ACD connection (m_acdConn), catch exceptions and pass them to
 * Log. The color handlers write the chosen gradient into elRichPanel1 and the BLF gradient fields,
 * and for some PBX types into the client settings. They then re-layout the lamps and refresh
 * presence. The view-switch handlers release owned forms, record the new m_client.WindowMode and
 * close this form. The close overrides unhook handlers from the client, the quick-message listener
 * and the voicemail handler. The parking handlers use monitoredOrbits to tie orbit buttons to
 * orbit numbers, turning clicks and drops into park or unpark requests and keeping the buttons in
 * step with park-state updates.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Compression;
using System.Media;

using ElriNia;
using TorvoTix.Directory;
using PresenceCommon;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using CtiClientCommon;

namespace CtiConsole {
	public partial class Form1 : Form, IConsoleForm {
		
		#region Event Handlers
		/// <summary>
		/// Removes the entry attached to the selected panel, but only when that entry is not a live
		/// call (IsCall false). Each call panel carries its CallTableEntry in Tag. When there is no
		/// current panel or its Tag is null, nothing happens.
		/// </summary>
		private void mnuCallRemove_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_curPanel != null) {
					CallTableEntry current = (CallTableEntry) m_curPanel.Tag;
					if ((current != null) && (! current.IsCall))
					{
						m_client.RemoveEntry(current);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuCallRemove_Click: " + ex.Message);
			}
		}
		
		/// <summary>
		/// This is the counterpart of mnuCallRemove_Click: a screen pop is requested only for an
		/// entry that is a live call.
		/// </summary>
		private void mnuCmShow_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_curPanel != null) {
					CallTableEntry current = (CallTableEntry) m_curPanel.Tag;
					if ((current != null) && (current.IsCall))
					{
						m_client.ScreenPop(current);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuCmShow_Click: " + ex.Message);
			}
		}
		
		private void mnuChangeColor_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog starts with the container's current gradient, so confirming without
				// edits compares equal below and changes nothing.
				frmColor dlg = new frmColor();
                dlg.GradientAngle = elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle;
                dlg.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
                dlg.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;

                if (dlg.ShowDialog() == DialogResult.OK) {
                    // Nothing is reapplied, saved or announced unless at least one of end color,
                    // start color or angle differs.
                    if (elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor != dlg.GradientEnd ||
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor != dlg.GradientStart ||
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle != dlg.GradientAngle) {

                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = dlg.GradientEnd;
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = dlg.GradientStart;
                        elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = dlg.GradientAngle;

                        // The header gets the same gradient as the container so both parts of the
                        // panel match.
                        elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = dlg.GradientEnd;
                        elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = dlg.GradientStart;
                        elRichPanel1.HeaderStyle.BackgroundStyle.GradientAngle = dlg.GradientAngle;

                        // The colors are persisted as ARGB ints only for PBX types whose enum
                        // value is below the compared member. Other types update only the
                        // on-screen colors.
                        if (m_client.CurrentPbx < CtiClientCommon.PbxType.Cisco) {
                            m_client.CurSettings.GradientEnd = dlg.GradientEnd.ToArgb();
                            m_client.CurSettings.GradientStart = dlg.GradientStart.ToArgb();
                            m_client.CurSettings.GradientAngle = (int) dlg.GradientAngle;
                        }

                        BlfGradientStartValue = dlg.GradientEnd.ToArgb();
                        BlfGradientEndValue = dlg.GradientStart.ToArgb();
                        // LayoutBlfs runs after the BLF gradient fields are set, so the lamps are
                        // rebuilt with the new values.
                        LayoutBlfs();

                        // Presence items are fed back to UpdatePresence only when a presence
                        // client is ready and the PBX type is below the compared member.
                        if ((m_client.CurrentPbx < CtiClientCommon.PbxType.Cisco) && m_client.PresenceReady) {
                            UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                        }

                        // Raised only when a value actually changed, and only after all local
                        // updates are done.
                        if (ColorChanged != null)
                            ColorChanged(this, EventArgs.Empty);
                    }
                }
			}
			catch (Exception ex)
			{
				Log("Form1.mnuChangeColor_Click: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Lets the user pick a start color in colorDialog1 and derives the end color from it. With
		/// wholeThing set, every channel is halved. Otherwise only the largest channel is halved,
		/// which keeps the hue family while darkening it.
		/// </summary>
		private void ChangeColor(bool wholeThing)
		{
			try
			{
				Color newEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
                Color newStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
				colorDialog1.Color = newStart;

                if (colorDialog1.ShowDialog() == DialogResult.OK) {
                    newStart = colorDialog1.Color;

                    byte r = newStart.R;
                    byte g = newStart.G;
                    byte b = newStart.B;

                    if (wholeThing) {
                        // Integer halving of each channel, e.g. (200,100,50) becomes (100,50,25).
                        // FromArgb with three values gives full alpha.
                        newEnd = Color.FromArgb(r / 2, g / 2, b / 2);
                    }
                    else {


                        // Only the largest channel is halved: (200,100,50) becomes (100,100,50).
                        // Ties fall through to g or b: (120,120,60) has r not greater than g and g
                        // greater than b, so it becomes (120,60,60); (90,90,90) becomes
                        // (90,90,45).
                        if (r > g) {
                            if (r > b)
                                r = (byte)(r / 2);
                            else
                                b = (byte)(b / 2);
                        }
                        else if (g > b)
                            g = (byte)(g / 2);
                        else
                            b = (byte)(b / 2);

                        newEnd = Color.FromArgb((int)r, (int)g, (int)b);

                    }
                    // End color is passed first and start color second, the same pairing used for
                    // the BLF fields just below.
                    SetColors(newEnd.ToArgb(),
                        newStart.ToArgb());

                    // adjust the colors for the blfs
                    BlfGradientStartValue = newEnd.ToArgb();
                    BlfGradientEndValue = newStart.ToArgb();
                    LayoutBlfs();

                    // As in mnuChangeColor_Click, presence is refreshed only for a ready presence
                    // client on PBX types below the compared member.
                    if ((m_client.CurrentPbx < CtiClientCommon.PbxType.Cisco) && m_client.PresenceReady) {
                        UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
			}
			catch (Exception ex)
			{
				Log("Form1.ChangeColor: " + ex.Message);
			}
		}
		
		private void mnuColorSelection_Click(object sender, EventArgs e)
		{
			try
			{
				// The color-selection item reuses the gradient dialog path instead of ChangeColor.
				mnuChangeColor_Click(sender, e);
			}
			catch (Exception ex)
			{
				Log("Form1.mnuColorSelection_Click: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Switches to the simple view. It hides the voicemail form and releases owned forms so
		/// they are not closed along with this one, records the mode, then closes.
		/// </summary>
		private void mnuCompact_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_client.VmHandler != null)
				{
					m_client.VmHandler.HideForm();
					Log("Form1.mnuCompact_Click: VmHandler.HideForm()");
				}
				
				// OwnedForms returns an array, so removing owners inside the loop does not disturb
				// the array being iterated.
				Form[] forms = OwnedForms;
				
				for (int i = 0; i < forms.Length; i++)
				{
					RemoveOwnedForm(forms[i]);
				}
				
				// The mode is recorded before Close, so it is already set while the form goes
				// through its closing handlers.
				m_client.WindowMode = GuiMode.Simple;
				this.Close();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuCompact_Click: " + ex.Message);
			}
		}
		
		private void mnuConfig_Click(object sender, EventArgs e)
		{
			try
			{
				// Configuration opens only when there are no call entries. mnuTools_Click also
				// disables this item while entries exist.
				if (m_client.CallEntries.Count == 0)
				{
					m_client.ShowConfig();
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuConfig_Click: " + ex.Message);
			}
		}
		
		private void mnuDebugHide_Click(object sender, EventArgs e)
		{
			try
			{
				mnuDebug.Visible = false;
			}
			catch (Exception ex)
			{
				Log("Form1.mnuHide_Click: " + ex.Message);
			}
		}
		
		private void mnuDialpad_Click(object sender, EventArgs e)
		{
			try
			{
				// Keeps a single dialpad instance. The field is null when none is open, and
				// Dialpad_FormClosed resets it.
				if (this.Dialpad == null)
				{
					Dialpad = new frmDialpad();
					Dialpad.Client = m_client;
					// Only for PBX types below the compared member is the Is1100 flag cleared and
					// the localized title set. Other types keep the frmDialpad defaults.
					if (m_client.CurrentPbx < CtiClientCommon.PbxType.Cisco)
					{
						Dialpad.Is1100 = false;
						Dialpad.Text = Constants.Strings.GetString("Dialpad");
					}

                    Dialpad.FormClosed += new FormClosedEventHandler(Dialpad_FormClosed);	
					Dialpad.Show();
				}
				else
				{
					// Setting TopMost on and then off raises the existing dialpad to the front
					// without leaving it permanently on top.
					this.Dialpad.TopMost = true;
					this.Dialpad.TopMost = false;
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuDialpad_Click: " + ex.Message);
			}
		}
		
		private void Dialpad_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Clearing the field lets the next dialpad click create a new window instead of
				// raising a closed one.
				Dialpad = null;
			}
			catch (Exception ex)
			{
				Log("Form1.Dialpad_FormClosed: " + ex.Message);
			}
		}
		
		private void mnuDir_Click(object sender, EventArgs e)
		{
			try
			{
				m_client.ShowDirectory();
				InvalidateButtons();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuDir_Click: " + ex.Message);
			}
		}
		
		private void mnuEmergency_Click(object sender, EventArgs e)
		{
			m_acdConn.PushEmergency();
		}
		
		private void mnuExit_Click(object sender, EventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuExit_Click: " + ex.Message);
			}
		}
		
		private void mnuHlpAbout_Click(object sender, EventArgs e)
		{
			try
			{
				// Gets one localized line, ending in a newline, that reflects whether remote call
				// control is enabled.
				string addition = string.Empty;
				if (m_client.CygnusSettings.UseRemoteCallControl) {
					addition += Constants.Strings.GetString("ThirdParty") + "\n";
				} else {
					addition += Constants.Strings.GetString("FirstParty") + "\n";
				}
				
				string SHIP_BUILD = Application.ProductVersion;
				
				frmAbout dlg = new frmAbout(this, SHIP_BUILD, addition);
				// The extension line is added only when a current extension is set;
				// CurrentExtension is used as the format argument.
				if (m_client.CurrentExtension.Length > 0) {
					dlg.ExtraString = String.Format(Constants.Strings.GetString("CurrentExtension"), m_client.CurrentExtension);
				}
				dlg.Encrypted = m_client.RtpEncrypted;
				dlg.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Log("Form1.mnuHlpAbout_Click: " + ex.Message);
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
		
		private void mnuLogForm_Click(object sender, EventArgs e)
		{
			try
			{
				// The log window is created lazily and then reused, and Show is called on every
				// click.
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
		
		private void mnuLogin_Click(object sender, EventArgs e)
		{
			m_acdConn.Login();
		}
		
		private void mnuLogout_Click(object sender, EventArgs e)
		{
			m_acdConn.Logout();
		}
		
		private void mnuPersonalPark_Click(object sender, EventArgs e)
		{
		}
		
		private void mnuPhone_Click(object sender, EventArgs e)
		{
			try
			{
				m_client.ToggleDterm();					
			}
			catch (Exception ex)
			{
				Log("Form1.mnuPhone_Click: " + ex.Message);
			}
		}
		
		private void mnuPrefs_Click(object sender, EventArgs e)
		{
			try
			{
				// Layouts are saved before the preferences dialog opens. The form reloads its
				// preferences only when ShowPreferences returns true.
				SaveLayouts();
				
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
		
		private void mnuProfiles_Click(object sender, EventArgs e)
		{
			try
			{
				// Any result other than Application switches to the toolbar view. BeginInvoke
				// posts that switch so it runs after this handler returns, instead of closing the
				// form from inside the menu click.
				if (m_client.HandleProfiles() != GuiMode.Application)
				{
					this.BeginInvoke(new EventHandler(this.mnuToolbar_Click), new object[] {sender, e});
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuProfiles_Click: " + ex.Message);
			}
		}
		
		private void mnuQueueMon_Click(object sender, EventArgs e)
		{
			// Without a connected ACD link, the click only disables the item.
			// mnuWindow_DropDownOpening recomputes its state each time the menu opens.
			if ((m_acdConn != null) && m_acdConn.IsConnected)
			{
				m_acdConn.ShowQueueMonitor();
			}
			else
			{
				mnuQueueMon.Enabled = false;
			}
		}

		private void mnuRest_Click(object sender, EventArgs e)
		{
			// The current check state of cmRest chooses between returning to ready and going off
			// duty.
			if (cmRest.Checked)
			{
				m_acdConn.SetReady();
			}
			else
			{
				m_acdConn.SetOffDuty();
			}
		}

		private void mnuResume_Click(object sender, EventArgs e)
		{
            // Simulates a system resume by calling the client's power-mode handler directly with
            // made-up event args and a placeholder sender.
            m_client.PowerModeChanged(new object(), new Microsoft.Win32.PowerModeChangedEventArgs(Microsoft.Win32.PowerModes.Resume));
		}
		
		private void mnuRtcEnd_Click(object sender, EventArgs e)
		{
			try
			{
				m_client.EndSharing();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuRtcEnd_Click: " + ex.Message);
			}
		}
		
		private void mnuSortByDnD_Click(object sender, EventArgs e)
		{
			try
			{
				// Each BLF sort handler follows the same steps: save layouts, set BlfSort, leave
				// exactly one of the three sort items checked, then SortLamps. The extension and
				// name items are disabled while the lamp label display mode equals that same
				// field.
				SaveLayouts();
				m_client.BlfSort = BlfSortModes.DropAndDrag;
				mnuSortExt.Enabled = !(m_client.CurSettings.BlfSettings.DisplayMode == BlfLabelModes.Extension);
				mnuSortExt.Checked = false;
				mnuSortByName.Enabled = !(m_client.CurSettings.BlfSettings.DisplayMode == BlfLabelModes.Name);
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
				SaveLayouts();
				// Name sorting follows the BLF name display mode: First gives NameFirst, and every
				// other mode gives NameLast.
				if (m_client.CurSettings.BlfSettings.NameMode == NameDisplayModes.First)
				{
					m_client.BlfSort = BlfSortModes.NameFirst;
				}
				else
				{
					m_client.BlfSort = BlfSortModes.NameLast;
				}
				mnuSortExt.Enabled = !(m_client.CurSettings.BlfSettings.DisplayMode == BlfLabelModes.Extension);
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
		
		private void mnuSortExt_Click(object sender, EventArgs e)
		{
			try
			{
				SaveLayouts();
				m_client.BlfSort = BlfSortModes.Extension;
				mnuSortExt.Enabled = true;
				mnuSortExt.Checked = true;
				mnuSortByName.Enabled = !(m_client.CurSettings.BlfSettings.DisplayMode == BlfLabelModes.Name);
				mnuSortByName.Checked = false;
				mnuSortByDnD.Checked = false;
				SortLamps();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuSortExt_Click: " + ex.Message);
			}
		}
		
		private void mnuSpeedFirst_Click(object sender, EventArgs e)
		{
			try
			{
				// The speed-dial sort handlers do nothing without a speed panel. Otherwise they
				// keep the three menu checks exclusive and write the same order to both the client
				// and the panel.
				if (m_spdPanel != null)
				{
					mnuSpeedLast.Checked = false;
					mnuSpeedFirst.Checked = true;
					mnuSpeedDnD.Checked = false;
					m_client.SpeedSort = NameDisplayModes.First;
					m_spdPanel.SortOrder = NameDisplayModes.First;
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
					mnuSpeedLast.Checked = true;
					mnuSpeedFirst.Checked = false;
					mnuSpeedDnD.Checked = false;
					// The IsJapan flag selects LastFirst instead of Last for the last-name order.
					if (m_client.IsJapan)
					{
						m_client.SpeedSort = NameDisplayModes.LastFirst;
						m_spdPanel.SortOrder = NameDisplayModes.LastFirst;
					}
					else
					{
						m_client.SpeedSort = NameDisplayModes.Last;
						m_spdPanel.SortOrder = NameDisplayModes.Last;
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
					mnuSpeedLast.Checked = false;
					mnuSpeedFirst.Checked = false;
					mnuSpeedDnD.Checked = true;
					
					// Drag-and-drop ordering keeps the current name order by mapping it to its
					// reorder variant: Last to ReorderLast, LastFirst to ReorderLastFirst.
					// Anything else, including a reorder mode already selected, becomes plain
					// Reorder, so ReorderLast becomes Reorder.
					switch (m_client.SpeedSort) {
						case NameDisplayModes.Last:
							m_client.SpeedSort = NameDisplayModes.ReorderLast;
							break;
						case NameDisplayModes.LastFirst:
							m_client.SpeedSort = NameDisplayModes.ReorderLastFirst;
							break;
						default:
							m_client.SpeedSort = NameDisplayModes.Reorder;
							break;
					}

					m_spdPanel.SortOrder = m_client.SpeedSort;
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuSpeedDnD_Click: " + ex.Message);
			}
		}

		private void mnuSuspend_Click(object sender, EventArgs e)
		{
            m_client.PowerModeChanged(new object(), new Microsoft.Win32.PowerModeChangedEventArgs(Microsoft.Win32.PowerModes.Suspend));
		}
		
		private void mnuToolbar_Click(object sender, EventArgs e)
		{
			try
			{
				// Directory and call-log forms that are docked into this window are turned back
				// into hidden, sizable top-level windows before it closes. Parent is cleared
				// before TopLevel is set, because a top-level form cannot keep a parent control.
				if (m_client.DirectoryForm != null && m_client.DirectoryForm.Dock != DockStyle.None)
				{
					m_client.DirectoryForm.Dock = DockStyle.None;
					m_client.DirectoryForm.Visible = false;
					m_client.DirectoryForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.DirectoryForm.Parent = null;
					m_client.DirectoryForm.TopLevel = true;
				}
				if (m_client.CallLogForm != null && m_client.CallLogForm.Dock != DockStyle.None)
				{
					m_client.CallLogForm.Dock = DockStyle.None;
					m_client.CallLogForm.Visible = false;
					m_client.CallLogForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.CallLogForm.Parent = null;
					m_client.CallLogForm.TopLevel = true;
				}
				
				// After undocking, this follows the same steps as mnuCompact_Click, but records
				// GuiMode.Toolbar.
				if (m_client.VmHandler != null)
				{
					m_client.VmHandler.HideForm();
					Log("Form1.mnuToolbar_Click: VmHandler.HideForm()");
				}
				
				Form[] forms = OwnedForms;
				
				for (int i = 0; i < forms.Length; i++)
				{
					RemoveOwnedForm(forms[i]);
				}
				
				m_client.WindowMode = GuiMode.Toolbar;
				this.Close();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuToolbar_Click: " + ex.Message);
			}
		}

		private void mnuTools_Click(object sender, EventArgs e)
		{
			try
			{
				// Preferences, configuration and profiles stay disabled while any call entry
				// exists, and are re-enabled once the list is empty.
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
		
		private void mnuValetPark_Click(object sender, EventArgs e)
		{
			try
			{
				// Forwards to the valet button's handler with the button as sender, so both paths
				// run the same code.
				btnValet_Click(btnValet, e);
			}
			catch (Exception ex)
			{
				Log("Form1.mnuValetPark_Click: " + ex.Message);
			}
		}
		
		private void mnuView_Click(object sender, EventArgs e)
		{
			try
			{
				bool enabled = true;
				// View switching is blocked while a video session is open or any call entry
				// exists. Otherwise all three view items are enabled.
				if (m_client.VidWindow != null && m_client.VidWindow.SessionCount > 0)
				{
					enabled = false;
				}
				else if (m_client.CallEntries.Count > 0)
				{
					enabled = false;
				}
				
				mnuFull.Enabled = enabled;
				mnuToolbar.Enabled = enabled;
				mnuCompact.Enabled = enabled;
			}
			catch (Exception ex)
			{
				Log("Form1.mnuView_Click: " + ex.Message);
			}
		}
		
		private void mnuVoicemailMessages_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_client.VmHandler != null)
				{
					m_client.VmHandler.ShowForm();
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVoicemailMessages_Click: " + ex.Message);
			}
		}
		
		private void mnuVolume_Click(object sender, EventArgs e)
		{
			try
			{
				// Anchors the volume popup at point (60,24) in this form's client coordinates,
				// converted to screen coordinates.
				Point current = PointToScreen(new Point(60, 24));
				m_client.ShowVolume(current);
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVolume_Click: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Menu states are recomputed every time the Window menu opens, so they reflect the current
		/// connection, voicemail and panel state.
		/// </summary>
		private void mnuWindow_DropDownOpening(object sender, EventArgs e)
		{
			mnuAgentMon.Enabled = (m_acdConn != null) && m_acdConn.IsConnected;
			mnuQueueMon.Enabled = mnuAgentMon.Enabled;
			// Voicemail is visible either for EnhancedVM or when the other VM flag is set and the
			// handler's device is signed in. It is enabled only when access is enabled in settings
			// and a handler exists.
			mnuVoicemailMessages.Visible = m_client.EnhancedVM || (m_client.BelnetiaVM && m_client.VmHandler != null && m_client.VmHandler.VMDevice.VmIsSignedIn);
			mnuVoicemailMessages.Enabled = ((m_client.EnhancedVM || m_client.BelnetiaVM) && m_client.CurSettings.EnhancedVMSettings.EnableAccess) && m_client.VmHandler != null;
			mnuAbandonedCalls.Visible = m_client.AllowAbandonedCallAlerts;
			mnuAbandonedCalls.Enabled = m_client.AllowAbandonedCallAlerts && m_client.CurSettings.AlertSettings.EnableAlerts;
			
			mnuCallLog.Enabled = true;
			mnuDir.Enabled = true;
			// Generic panels in the BLF area are identified by their string Tag. While a matching
			// panel is present, the corresponding menu item is disabled. Panels of other types are
			// skipped.
			for (int i = 0; i < m_blfPanels.Count; i++)
			{
				if (m_blfPanels[i] is GenericPanel)
				{
					if ((string)((GenericPanel)m_blfPanels[i]).Tag == "CALL_LOG")
					{
						mnuCallLog.Enabled = false;
					}
					else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "DIRECTORY")
					{
						mnuDir.Enabled = false;
					}
					else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "VOICE_MAIL")
					{
						mnuVoicemailMessages.Enabled = false;
					}
					else if ((string)((GenericPanel)m_blfPanels[i]).Tag == "ABANDONED_CALLS")
					{
						mnuAbandonedCalls.Enabled = false;
					}
				}
			}
		}
		
		private void mnuWipe_Click(object sender, EventArgs e)
		{
			try
			{
				// Acts only when the item ends up checked; unchecking does nothing. Burst is
				// unchecked so only one animation style stays selected.
				if (((ToolStripMenuItem) sender).Checked)
				{
					mnuBurst.Checked = false;
					if (m_client.PresenceClient != null)
					{
						m_client.PresenceAnimationStyle = PresenceAnimationStyles.Wipe;
                        LayoutBlfs();
						UpdatePresence(m_client.PresenceClient.PresenceContactItems);
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuWipe_Click: " + ex.Message);
			}
		}

		private void mnuWrap_Click(object sender, EventArgs e)
		{
			// Same pattern as mnuRest_Click, choosing between ready and wrap-up from the check
			// state of cmWrap.
			if (cmWrap.Checked)
			{
				m_acdConn.SetReady();
			}
			else
			{
				m_acdConn.SetWrapUp();
			}
		}
		#endregion

		#region Event Overrides
		/// <summary>
		/// Removing handlers with new delegate instances works because delegates compare equal when
		/// they have the same target and method. Layouts are saved before the base closing logic
		/// runs.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (m_client != null) {
				if (QMsg != null) {
					QMsg.MessageListener.MsgReceived -= new QMEventHandler(MsgReceiveHandler);
					QMsg.MessageListener.ReplyReceived -= new QMEventHandler(MsgReplyHandler);
				}
				if (m_client.VmHandler != null) {
					m_client.VmHandler.VmMessageBegin -= new VmStringEvent(VmHandler_VmMessageBegin);
					m_client.VmHandler.VmMessageEnd -= new VmVoidEvent(VmHandler_VmMessageEnd);
				}
			}
			SaveLayouts();

            base.OnFormClosing(e);
        }

        /// <summary>
        /// The empty catch lets base.OnFormClosed run even if unhooking the client events fails.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            try
            {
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

		#region Parking
		/// <summary>
		/// A non-null Tag marks an occupied orbit, since ParkOrbitChanged stores the park args
		/// there. Clicking an occupied orbit unparks; clicking an empty one parks the current call.
		/// Each action also requires its matching button to be enabled.
		/// </summary>
		private void Orbit_Click(object sender, EventArgs e)
		{
			try
			{
				string orbit = string.Empty;
				if (((Button) sender).Tag != null)
				{
					if (btnUnpark.Enabled)
					{
						ParkChangeArgs ctiArgs = (ParkChangeArgs) ((Button) sender).Tag;
						// An orbit number of zero or less passes an empty string to ProcessUnpark.
						if (ctiArgs.Orbit > 0)
						{
							orbit = ctiArgs.Orbit.ToString();
						}
						if (ctiArgs.State == ParkOrbitState.ParkOrbitStateParked)
						{
							m_client.ProcessUnpark(orbit);
						}
					}
				}
				else
				{
					if (btnPark.Enabled)
					{
						// Finds the orbit number by scanning monitoredOrbits for the entry whose
						// button was clicked. The keys are ints, and only the first match parks.
						foreach (DictionaryEntry item in monitoredOrbits)
						{
							if (((OrbitData) item.Value).Button == ((Button) sender))
							{
								orbit = ((int) item.Key).ToString();
								m_client.ProcessPark(orbit);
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
				// Tooltips are shown only for occupied orbits, built from their park args.
				// MouseLeave clears them.
				if (((Button) sender).Tag != null)
				{
					toolTipPark.SetToolTip((Button) sender, GetOrbitTooltip((ParkChangeArgs) ((Button) sender).Tag));
				}
			}
			catch (Exception ex)
			{
				Log("Form1.Orbit_MouseEnter: " + ex.Message);
			}
		}
		
		private void Orbit_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				toolTipPark.SetToolTip((Button) sender, null);
			}
			catch (Exception ex)
			{
				Log("Form1.Orbit_MouseLeave: " + ex.Message);
			}
		}
		
		private void OrbitDragDrop(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent("CallTableEntry"))
				{
					Button parkButton = (Button) sender;
					CallTableEntry entry = (CallTableEntry) e.Data.GetData("CallTableEntry");
					// A drop is accepted only when the entry's first call is the client's current
					// call and is on hold. The park action is posted with BeginInvoke so it runs
					// after the drag-drop event finishes, using the valet handler for btnValet and
					// Orbit_Click for any other button.
					if ((entry != null) && 
						(entry.FirstCall != null) && 
						m_client.CurrentCall.Equals(entry.FirstCall) && 
						(entry.FirstCall.State == CallState.OnHold))
					{
						if (parkButton == btnValet)
						{
							this.BeginInvoke(new EventHandler(this.btnValet_Click), new object[] {btnValet, new EventArgs()});
						}
						else
						{
							this.BeginInvoke(new EventHandler(this.Orbit_Click), new object[] {sender, new EventArgs()});
						}
					}
					else
					{
						// Rejected drops are logged with the reason. In the last branch, both the
						// current-call mismatch and the call state can be logged.
						if (entry == null)
						{
							LogUtil.Log("OrbitDragDrop entry == null");
						}
						else if (entry.FirstCall == null)
						{
							LogUtil.Log("OrbitDragDrop entry.FirstCall == null");
						}
						else
						{
							if ((object) entry.FirstCall != (object) m_client.CurrentCall)
							{
								LogUtil.Log("OrbitDragDrop entry.FirstCall != m_client.CurrentCall");
							}
							if (entry.FirstCall.State != CallState.OnHold)
							{
								LogUtil.Log("OrbitDragDrop entry.FirstCall.State = {0}", entry.FirstCall.State.ToString());
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
                LogUtil.Log("Form1.OrbitDragDrop: {0}", ex.Message);
			}
		}

		private void OrbitDragEnter(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent("CallTableEntry"))
				{
					e.Effect = DragDropEffects.Move;
					// The previous drag cursor is disposed before a new one is built from the
					// icon, so only one is held at a time.
					if (dragCursor != null)
					{
                        dragCursor.Dispose();
                    }
					Icon ico = CtiClientCommon.Properties.Resources.DragIcon;

					dragCursor = new Cursor(ico.Handle);
				    Cursor.Current = dragCursor;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.OrbitDragEnter: {0}", ex.Message);
			}
		}
		
		private void ParkOrbitChanged(ParkChangeArgs args)
		{
			try
			{
				// Update calls from other threads are passed to the UI thread with a synchronous
				// Invoke, where this method runs again and does the work.
				if (this.InvokeRequired)
				{
				    this.Invoke(new ParkStateEvent(ParkOrbitChanged), new object[] {args});
					return;
				}

				bool forceLayoutButtons = false;
				OrbitData data = null;

				// A parked state updates a monitored orbit. For an unmonitored orbit parked by
				// this device, it creates a transient button, registers it and forces a re-layout.
				// Unmonitored orbits parked by others are ignored.
				if (args.State == ParkOrbitState.ParkOrbitStateParked)
				{
					if (monitoredOrbits.ContainsKey(args.Orbit))
					{
						data = (OrbitData) monitoredOrbits[args.Orbit];
					}
					else if (args.Parker.Equals(m_client.CurrentDevice.Number))
					{
						data = new OrbitData();
						data.Button = GetNewOrbitButton(args.Orbit);
						data.Transient = true;
						monitoredOrbits.Add(args.Orbit, data);
						forceLayoutButtons = true;
					}
					
					if (data != null)
					{
						// The occupied look stores the args in Tag, shows image 0 and stops the
						// button from accepting drops.
						data.Button.Tag = args;
						data.Button.ImageIndex = 0;
						data.Button.AllowDrop = false;
					}
				}
				else
				{
					// Any other state resets a permanent orbit to its empty look (Tag null, no
					// image, drops allowed). A transient orbit is removed and the lot is laid out
					// again. Unknown orbits are ignored.
					if (monitoredOrbits.ContainsKey(args.Orbit))
					{
						data = (OrbitData) monitoredOrbits[args.Orbit];
						if (! data.Transient)
						{
							data.Button.Tag = null;
							data.Button.ImageIndex = -1;
							data.Button.AllowDrop = true;
						}
						else
						{
							monitoredOrbits.Remove(args.Orbit);
							forceLayoutButtons = true;
						}
					}
				}
				
				// LayoutParkingLot runs only when a button was added or removed.
				if (forceLayoutButtons)
				{
					LayoutParkingLot();
				}
			}
			catch (Exception ex)
			{
				Log("Form1.ParkOrbitChanged: " + ex.Message);
			}
		}
		#endregion
	}
}
