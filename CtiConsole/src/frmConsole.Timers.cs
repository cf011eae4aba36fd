/*
 * Handles the console form's park-orbit buttons, voicemail and status-bar actions, several
 * periodic timers, toolbar hover colours, updater callbacks and the busy-lamp (BLF) tab layout.
 * Nearly everything reads or drives m_client, and every handler catches and logs its own
 * exceptions so one UI event cannot bring the form down. LayoutBlfs builds m_blfPanels with
 * exactly one entry per tab page, in tab order. sbpAlerts_Click, sbpVoicemail_Click and
 * tabBlfs_Selected rely on that by using a tab index as a list index. Park-orbit buttons live in
 * monitoredOrbits, keyed by orbit, and ParkOrbitChanged adds, updates or removes them as orbit
 * states arrive.
 */
using System;
using System.Collections;
using CtiClientCommon;
using ElriNia;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;


using VelraLin;
using Constants;
using UpdaterCommon;
using TorvoTix.UdpEvent;

namespace CtiConsole
{
	public partial class frmConsole : System.Windows.Forms.Form, CtiClientCommon.IConsoleForm
	{
		/// <summary>
		/// Clears the park-button tooltip when the pointer leaves, using the sender as the button.
		/// </summary>
		private void Orbit_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				toolTipPark.SetToolTip((Button)sender, null);
			}
			catch (Exception ex)
			{
				Log("Form1.Orbit_MouseLeave: " + ex.Message);
			}
		}

		/// <summary>
		/// Parks the dragged call only when it is the client's current call and is connected. Any
		/// other drop is refused and only logged.
		/// </summary>
		private void OrbitDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// The format key must match the one the call table uses when it starts the drag;
				// any other dragged data is ignored.
				if (e.Data.GetDataPresent("CallTableEntry"))
				{
					Button retrieve = (Button)sender;
					CtiClientCommon.CallTableEntry entry = (CtiClientCommon.CallTableEntry) e.Data.GetData("CallTableEntry");
					// The null checks come first so the later member accesses on entry and
					// FirstCall cannot throw.
					if (entry != null && entry.FirstCall != null && m_client.CurrentCall.Equals(entry.FirstCall) && entry.FirstCall.State == ElriNia.CallStates.Connected)
					{
						// The valet button has its own click handler. Every other orbit button
						// shares Orbit_Click and passes itself as the sender so the handler knows
						// which orbit was chosen.
						if ((Button)sender == this.btnValet)
							// ensure that the button function is processed after ParkOrbitChanged has made the button visible.
							BeginInvoke(new EventHandler(btnValet_Click), new object[] {this.btnValet, new EventArgs()});
						else
							// ensure that the button function is processed after ParkOrbitChanged has made the button visible.
							BeginInvoke(new EventHandler(Orbit_Click), new object[] {sender, new EventArgs()});
					}
					else
					{
						// Diagnostic branch. It logs the first null it finds, or else each failed
						// condition. A single drop can log both the current-call mismatch and the
						// wrong state.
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
							if (entry.FirstCall != m_client.CurrentCall)
							{
								LogUtil.Log("OrbitDragDrop entry.FirstCall != m_client.CurrentCall");
							}
							if (entry.FirstCall.State != ElriNia.CallStates.Connected)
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

		/// <summary>
		/// Accepts only call-table entries, showing the Move effect and a custom cursor. For other
		/// data, Effect is left unchanged.
		/// </summary>
		private void OrbitDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent("CallTableEntry"))
				{
					Button retrieve = (Button)sender;
					e.Effect = DragDropEffects.Move;
					// The previous drag cursor is disposed before a new one is built, so repeated
					// drag-enters do not pile up cursor objects.
					if (dragCursor != null)
					{
						dragCursor.Dispose();
					}
					Icon cursorIcon = CtiClientCommon.Properties.Resources.DragIcon;
					dragCursor = new Cursor(cursorIcon.Handle);
					Cursor.Current = dragCursor;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.OrbitDragEnter: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Keeps the orbit buttons in step with park events. Example: the current device parks a
		/// call on orbit 7, which is not monitored. A transient button is created and the lot is
		/// laid out again. When orbit 7 is freed, that entry is removed and the lot is laid out
		/// once more.
		/// </summary>
		private void ParkOrbitChanged(ElriNia.ParkChangeArgs args)
		{
			try
			{
				// Park events can arrive off the UI thread. Invoke re-runs this method
				// synchronously on the UI thread before any control is touched.
				if (this.InvokeRequired)
				{
					this.Invoke(new ElriNia.ParkStateEvent(ParkOrbitChanged), new object[] {args});
					return;
				}

				bool redraw = false;
				CtiClientCommon.OrbitData data = null;
				// Any state other than Used is treated as the orbit becoming free.
				if (args.State == ElriNia.ParkOrbitState.Used)
				{
					if (monitoredOrbits.ContainsKey(args.Orbit))
					{
						data = (CtiClientCommon.OrbitData) monitoredOrbits[args.Orbit];
					}
						// park orbit is not currently monitored for current device
					else if (args.Parker.Equals(m_client.CurrentDevice.Number))
					{
						data = new CtiClientCommon.OrbitData();
						data.Button = GetNewOrbitButton(args.Orbit);
						data.Transient = true;
						monitoredOrbits.Add(args.Orbit, data);
						redraw = true;
					}

					// update monitored orbits for current device
					if (data != null)
					{
						// The button's Tag holds the latest park arguments. Image 0 marks the
						// orbit as occupied, and turning off AllowDrop stops a second call being
						// dropped onto it.
						data.Button.Tag = args;
						data.Button.ImageIndex = 0;
						data.Button.AllowDrop = false;
					}
				}
				else // provides a way to remove monitored orbits that are now free
				{
					if (monitoredOrbits.ContainsKey(args.Orbit))
					{
						data = (CtiClientCommon.OrbitData) monitoredOrbits[args.Orbit];
						// Permanent buttons stay and are reset to empty, with no image and drops
						// allowed again. Transient buttons are removed because they existed only
						// for this park.
						if (data.Transient == false)
						{
							data.Button.Tag = null;
							data.Button.ImageIndex = -1;
							data.Button.AllowDrop = true;
						}
						else
						{
							monitoredOrbits.Remove(args.Orbit);
							redraw = true;
						}
					}
				}
				// Layout runs only when a button was added or removed, not for a simple state
				// update.
				if (redraw)
				{
					LayoutParkingLot();
				}
			}
			catch (Exception ex)
			{
				Log("Form1.ParkOrbitChanged: " + ex.Message);
			}
		}

		private void cmVmActions_Opening(object sender, CancelEventArgs e)
		{
		}
		/// <summary>
		/// Toggles voicemail monitoring. The menu item's Tag must already hold a bool, or the cast
		/// throws and is logged. Starting flips the text and Tag only if DoMonitor returns true.
		/// Ending always flips them.
		/// </summary>
		private void mnuVmMonitor_Click(object sender, System.EventArgs e)
		{
			try
			{
				if ((bool)mnuVmMonitor.Tag == false)
				{
					if (m_client.VmHandler.DoMonitor())
					{
						mnuVmMonitor.Text = "End Monitor";
						mnuVmMonitor.Tag = true;
					}
				}
				else
				{
					m_client.VmHandler.EndMonitor();
					mnuVmMonitor.Text = "Monitor";
					mnuVmMonitor.Tag = false;
				}
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVmMonitor_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Passes the hold request straight to the voicemail handler. The Say Who, Take Call and
		/// Take Message items below follow the same pattern.
		/// </summary>
		private void mnuVmHold_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_client.VmHandler.DoHold();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVmHold_Click: " + ex.Message);
			}
		}

		private void mnuVmSayWho_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_client.VmHandler.DoSayWho();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVmSayWho_Click: " + ex.Message);
			}
		}

		private void mnuVmTakeCall_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_client.VmHandler.DoTakeCall();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVmTakeCall_Click: " + ex.Message);
			}
		}

		private void mnuVmTakeMessage_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_client.VmHandler.DoTakeMessage();
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVmTakeMessage_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// Only sets vmTransferPending to record that a transfer was requested. Nothing in this
		/// method performs the transfer.
		/// </summary>
		private void mnuVmTransfer_Click(object sender, System.EventArgs e)
		{
			try
			{
				vmTransferPending = true;
			}
			catch (Exception ex)
			{
				Log("Form1.mnuVmTransfer_Click: " + ex.Message);
			}
		}
		/// <summary>
		/// Runs the Window menu's opening handler first, so mnuAbandonedCalls.Enabled is read after
		/// that handler has run. The menu item stays enabled while the list is not docked, so the
		/// separate window is opened. LayoutBlfs disables it when it docks the list in a tab; in
		/// that case the matching tab is selected instead.
		/// </summary>
		private void sbpAlerts_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.mnuWindow_DropDownOpening(this.mnuWindow, new EventArgs());
				if (mnuAbandonedCalls.Enabled)
				{
					this.mnuAbandonedCalls_Click(this.mnuAbandonedCalls, new EventArgs());
				}
				else
				{
					// The index i works as a tab index only because m_blfPanels is built with one
					// entry per tab page, in order. If several panels carry the tag, the last one
					// wins.
					for(int i = 0; i < this.m_blfPanels.Count; ++i)
					{
						if (m_blfPanels[i] is CtiClientCommon.GenericPanel)
						{
							if ((string)((CtiClientCommon.GenericPanel)m_blfPanels[i]).Tag == "ABANDONED_CALLS")
							{
								this.tabBlfs.SelectedIndex = i;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.sbpAlerts_Click: " + ex.Message);
			}
		}
		/// <summary>
		/// m_rtcActive becomes true only between a right-button press and the next mouse-up, and
		/// only if sharing was active at the press.
		/// </summary>
		private void sbpUser_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (e.Button == MouseButtons.Right)
				{
					m_rtcActive = m_client.SharingActive;
				}
			}
			catch (Exception ex)
			{
				Log("Form1.sbpUser_MouseDown: " + ex.Message);
			}
		}
		/// <summary>
		/// Any button release clears the flag, whichever button was pressed.
		/// </summary>
		private void sbpUser_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				m_rtcActive = false;
			}
			catch (Exception ex)
			{
				Log("Form1.sbpUser_MouseUp: " + ex.Message);
			}
		}

		/// <summary>
		/// Same routing as sbpAlerts_Click, but for the voicemail message list and the VOICE_MAIL
		/// tab.
		/// </summary>
		private void sbpVoicemail_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.mnuWindow_DropDownOpening(this.mnuWindow, new EventArgs());
				if (mnuVoicemailMessages.Enabled)
				{
					this.mnuVoicemailMessages_Click(this.mnuVoicemailMessages, new EventArgs());
				}
				else
				{
					for(int i = 0; i < this.m_blfPanels.Count; ++i)
					{
						if (m_blfPanels[i] is CtiClientCommon.GenericPanel)
						{
							if ((string)((CtiClientCommon.GenericPanel)m_blfPanels[i]).Tag == "VOICE_MAIL")
							{
								this.tabBlfs.SelectedIndex = i;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.sbpVoicemail_Click: " + ex.Message);
			}
		}

		/// <summary>
		/// The action menu opens only on right-click while the panel shows ActiveVmColor. Example:
		/// a click at (5,3) inside a panel placed at (400,0) becomes (405,3) in status-strip
		/// coordinates, which sbStatus then converts to screen coordinates.
		/// </summary>
		private void sbpVoicemail_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (e.Button == MouseButtons.Right && sbpVoicemail.BackColor == ActiveVmColor)
				{
					Point pt = e.Location;
					pt.Offset(sbpVoicemail.Bounds.Location);
					cmVmActions.Show(this.sbStatus.PointToScreen(pt));
				}
			}
			catch (Exception ex)
			{
				Log("Form1.sbpVoicemail_MouseUp: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes workstation lock and unlock times to the client log. All other session-switch
		/// reasons are ignored.
		/// </summary>
		private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
		{
			try
			{
				if (e.Reason == SessionSwitchReason.SessionLock)
				{
					m_client.Log("Workstation locked at: " + DateTime.Now.ToString());
				}
				else if (e.Reason == SessionSwitchReason.SessionUnlock)
				{
					m_client.Log("Workstation unlocked at: " + DateTime.Now.ToString());
				}
			}
			catch (Exception ex)
			{
				m_client.Log("SystemEvents_SessionSwitch: " + ex.Message);
			}
		}
		/// <summary>
		/// Main periodic refresh for call panels, command buttons and the connection indicator on
		/// the user panel.
		/// </summary>
		private void tmrCalls_Tick(object sender, EventArgs e)
		{
			try
			{
				if (this.m_client != null)
				{
					// With calls present, every row from 0 to Count-1 is redrawn, quick-message
					// timeouts are checked, and the encryption icon follows RtpEncrypted.
					if (this.m_client.CallEntries.Count > 0)
					{
						this.UpdateCallTable(0, this.m_client.CallEntries.Count - 1);
						this.CheckQMsgTimeouts();

						if (this.m_client.RtpEncrypted)
						{
							this.cpActive.TimeImage = this.imgEncrypt;
						}
						else
						{
							this.cpActive.TimeImage = null;
						}
					}
					else if (this.cpActive.Visible)
					{
						this.cpActive.Visible = false;
					}
					else
					{
						// Here CallEntries.Count is 0, so the loop hides every call panel and
						// clears its Tag.
						for (int i = m_client.CallEntries.Count; i < m_callPanels.Count; ++i)
						{
							TorvoTix.Controls.CallPanel panel = (TorvoTix.Controls.CallPanel)this.m_callPanels[i];
							panel.Tag = null;
							if (panel.Visible)
							{
								panel.Visible = false;
							}
						}
					}

					// Buttons are re-enabled only when an input they depend on has changed since
					// the last tick. The cached values are stored before EnableButtons runs, so
					// the next tick compares against the new state. A size change is consumed by
					// resetting m_sizeChanged.
					if (this.m_lastMask != this.m_client.CommandMask ||
						this.m_client.IsRecording != m_recording ||
						this.m_destActive != this.m_client.DestinationActive ||
						this.cpActive.Visible != this.btnDrop.Enabled ||
						this.btnDataConf.Enabled != this.m_client.CanDataConference ||
						this.btnVideo.Enabled != this.m_client.HasVideo ||
						this.m_sizeChanged)
					{
						this.m_sizeChanged = false;
						this.m_lastMask = this.m_client.CommandMask;
						this.m_destActive = this.m_client.DestinationActive;
						m_recording = this.m_client.IsRecording;
						this.EnableButtons(this.m_lastMask);
					}
					else if (this.m_acdConn != null && this.m_acdState != this.m_acdConn.CurrentState)
					{
						this.EnableButtons(this.m_lastMask);
					}
					
					// Indicator priority is sharing, then lost connection, then no image. Each
					// branch acts only when the image actually changes, so its side effects run
					// once per transition and not on every tick.
					if (m_client.SharingActive)
					{
                        if (sbpUser.Image != bmpRtcA)
						{
							sbpUser.Image = this.bmpRtcA;
							sbpUser.Invalidate();
						}
					}
					else if (m_client.ConnectionLost)
					{
						if (sbpUser.Image != this.bmpWarning)
						{
							sbpUser.Image = this.bmpWarning;
							sbpUser.Invalidate();
							sbpUser.ToolTipText = Strings.GetString("CtiClient_MsgBox23");
							Log("Form1:  Disable all IM indications with lost connection");
							// On the first tick after the connection drops, each extension is
							// marked logged out of IM. One QMsgUser object is reused, with its
							// Name set for each device.
							ElriNia.DeviceDescriptorList devices = m_client.GetDevices();
							TorvoTix.QuickMessage.QMsgUser user = new TorvoTix.QuickMessage.QMsgUser();
							foreach (ElriNia.DeviceDescriptor desc in devices)
							{
								if (desc.DeviceType == ElriNia.DeviceTypes.Extension)
								{
									user.Name = desc.Number;
									this.m_client_IMUserLoggedOut(user);
								}
							}

						}
					}
					else if (this.sbpUser.Image != null)
					{
						sbpUser.Image = null;
						sbpUser.Invalidate();
						if (this.m_client.CanChat)
						{
							Log("Form1:  Reinitialize IM status with restored connection");
							GetInitialIMStatus();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.tmrCalls_Tick: " + ex.Message);
				Log(ex.StackTrace);
			}
		}

		/// <summary>
		/// Uses a prescaler, so the work runs on every 20th tick. With a 100 ms interval, that
		/// would be every 2 seconds.
		/// </summary>
		private void tmrClipboard_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if (tmrClipboard.Enabled == true)
				{
					if ((TmrClipboardPrescaler += 1) == 20)
					{
						TmrClipboardPrescaler = 0; //Reset the Pre-scaler

						// The viewer is switched off and straight back on only when it is enabled,
						// so its disable and enable work repeats. With no viewer, the timer stops
						// itself.
						if (m_cbViewer != null)
						{
							if (m_cbViewer.Enabled)
							{
								m_cbViewer.Enabled = false;
								m_cbViewer.Enabled = true;
							}
						}
						else
						{
							tmrClipboard.Stop();
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.tmrClipboard_Tick: " + ex.Message);
			}
		}

		/// <summary>
		/// Works as a one-shot timer. It disables itself on its first tick, so its Enabled flag
		/// reads true for only one interval after it is started.
		/// </summary>
		private void tmrDelay_Tick(object sender, System.EventArgs e)
		{
			try
			{
				tmrDelay.Enabled = false;
			}
			catch (Exception ex)
			{
				Log("Form1.tmrDelay_Tick: " + ex.Message);
			}
		}

		/// <summary>
		/// Polls until presence is ready. Stopping first means the timer stays stopped once the
		/// initial IM status is loaded. While not ready, it is restarted and waits another full
		/// interval.
		/// </summary>
		private void tmrImStatus_Tick(object sender, EventArgs e)
		{
			try
			{
				this.tmrImStatus.Stop();
				if (this.m_client.PresenceReady)
				{
					GetInitialIMStatus();
				}
				else
				{
					this.tmrImStatus.Start();
				}
			}
			catch (Exception x)
			{
				Log("Form1.tmrImStatus_Tick: " + x.Message);
			}
		}
		/// <summary>
		/// Refreshes the status-bar text, then re-divides the strip width among the panels.
		/// </summary>
		private void tmrStatusBar_Tick(object sender, System.EventArgs e)
		{
			try
			{
				this.sbpDate.Text = System.DateTime.Now.ToString();

				ElriNia.DeviceDescriptor device = null;

				if (m_client != null)
				{
					device = m_client.CurrentDevice;

					if (device != null)
					{
						// Only DND and Forward have a label; every other device state clears the
						// panel.
						if (device.CurrentState == ElriNia.DeviceStates.Dnd)
						{
							this.sbpForward.Text = Strings.GetString("DoNotDisturb");
						}
						else if (device.CurrentState == ElriNia.DeviceStates.Forward)
						{
							this.sbpForward.Text = Strings.GetString("Forward");
						}
						else
						{
							this.sbpForward.Text = string.Empty;
						}
					}

					// Counts down from 4, so the night mode is read on every fifth tick (4, 3, 2,
					// 1, 0, then -1 triggers).
					this.checkNight--;
					if (this.checkNight < 0)
					{
						ElriNia.NightServiceModes mode = m_client.CurrentNightMode;
						if (mode == ElriNia.NightServiceModes.Day)
						{
							sbpMode.Text = Strings.GetString("DayMode");
						}
						else if (mode == ElriNia.NightServiceModes.Day2)
						{
							sbpMode.Text = Strings.GetString("Day2Mode");
						}
						else if (mode == ElriNia.NightServiceModes.Midnight2)
						{
							sbpMode.Text = Strings.GetString("Midnight2Mode");
						}
						else if (mode == ElriNia.NightServiceModes.Mignight)
						{
							sbpMode.Text = Strings.GetString("MidnightMode");
						}
						else if (mode == ElriNia.NightServiceModes.Night)
						{
							sbpMode.Text = Strings.GetString("NightMode");
						}
						else if (mode == ElriNia.NightServiceModes.Night2)
						{
							sbpMode.Text = Strings.GetString("Night2Mode");
						}
						else if (mode == ElriNia.NightServiceModes.Rest)
						{
							sbpMode.Text = Strings.GetString("RestMode");
						}
						else if (mode == ElriNia.NightServiceModes.Rest2)
						{
							sbpMode.Text = Strings.GetString("Rest2Mode");
						}
						else if (mode == ElriNia.NightServiceModes.Unknown)
						{
							sbpMode.Text = "";
						}
						this.checkNight = 4;
					}
				}

				int allWidths;
				int parts;
				// Sizing is skipped while minimized or while cursorPos is anything other than
				// DONT_CARE.
				if (_WindowState != FormWindowState.Minimized && cursorPos == CursorPosition.DONT_CARE)
				{
					// parts is the number of panels still to size; the user panel counts only when
					// it has text. Each division uses parts and then decrements it, so every share
					// splits what is left among the panels not yet sized.
					if (this.sbpUser.Text == string.Empty)
						parts = 5;
					else
						parts = 6;
					// Divide the available space up to equal widths.
					allWidths = (this.pnlStatusStrip.Width - (this.sbpLogo.Width + this.pnlStatusStrip.Height)) / parts--;

					// Size date.
					if (this.sbpDate.Text == string.Empty)
					{
						this.sbpDate.Width = allWidths;
					}
					else
					{
						this.sbpDate.Width = Convert.ToInt32(this.sbGraphics.MeasureString(this.sbpDate.Text, this.sbpDate.Font).Width) + 10;
					}

					// Size user.
					allWidths = (this.pnlStatusStrip.Width - (this.sbpLogo.Width + this.pnlStatusStrip.Height + this.sbpDate.Width)) / parts--;
					if (this.sbpUser.Text == string.Empty)
					{
						this.sbpUser.Width = allWidths;
					}
					else
					{
						this.sbpUser.Width = Convert.ToInt32(this.sbGraphics.MeasureString(this.sbpUser.Text, this.sbpUser.Font).Width) + 10;
					}
					// Account for an optional image.
					if (this.sbpUser.Image != null)
					{
						this.sbpUser.Width += this.sbpUser.Image.Width;
					}

					// Size voicemail.
					allWidths = (this.pnlStatusStrip.Width - (this.sbpLogo.Width + this.pnlStatusStrip.Height + this.sbpDate.Width + this.sbpUser.Width)) / parts--;
					// Voicemail text only shows for enhanced or BELNETIA voicemail with access enabled
					// and a handler present. Credential errors take priority over the new-message
					// count.
					if (m_client.EnhancedVM || m_client.BelnetiaVM)
					{
						if (this.m_client.CurSettings.EnhancedVMSettings.EnableAccess && this.m_client.VmHandler != null)
						{
							if (this.m_client.VmHandler.InvalidBoxID || this.m_client.VmHandler.InvalidPassword)
							{
								sbpVoicemail.ForeColor = System.Drawing.Color.Red;
								sbpVoicemail.Text = Strings.GetString("VM_CREDS_ERROR");
								sbpVoicemail.ToolTipText = Strings.GetString("VM_CHECK_CREDS");
							}
							else if (this.m_client.VmHandler.NewMessagesCount > 0)
							{
								sbpVoicemail.ForeColor = System.Drawing.SystemColors.ActiveCaption;
								sbpVoicemail.Text = this.m_client.VmHandler.NewMessagesCount.ToString();
							}
							else
							{
								sbpVoicemail.Text = String.Empty;
							}
						}
						else
						{
							sbpVoicemail.Text = String.Empty;
						}
					}
					else
					{
						sbpVoicemail.Text = String.Empty;
					}

					// If it's not going to appear, give it zero width so it doesn't get measured
					if (sbpVoicemail.Text == String.Empty && sbpVoicemail.BackColor == Color.Transparent)
					{
						// Hidden only when there is no text and no highlight colour. A coloured
						// background with no text stays visible, so the right-click menu, which
						// needs ActiveVmColor, can still be reached.
						sbpVoicemail.Width = 0;
						sbpVoicemail.Visible = false;
						sbpVoicemail.ToolTipText = string.Empty;
					}
					else
					{
						sbpVoicemail.Visible = true;
						sbpVoicemail.Width = Convert.ToInt32(this.sbGraphics.MeasureString(this.sbpVoicemail.Text, this.sbpVoicemail.Font).Width) + 10;

						// Account for an optional image.
						if (this.sbpVoicemail.Image != null)
						{
							sbpVoicemail.Width += this.sbpVoicemail.Image.Width;
						}

						// The share is recomputed only when the panel is visible. A hidden panel
						// leaves the previous share and parts unchanged.
						allWidths = (this.pnlStatusStrip.Width - (this.sbpLogo.Width + this.pnlStatusStrip.Height + this.sbpDate.Width + this.sbpUser.Width + this.sbpVoicemail.Width)) / parts--;
					}

					// Size Alarm

					if (this.m_client.AllowAbandonedCallAlerts && this.m_client.CurSettings.AlertSettings.EnableAlerts)
					{
						if (this.m_client.AbandonedCallsCount > 0)
						{
							sbpAlerts.Text = this.m_client.AbandonedCallsCount.ToString();
							// Tag must hold a bool. It flips on every tick, so the alert icon
							// alternates between the two images while abandoned calls exist.
							if ((bool)sbpAlerts.Tag)
							{
								sbpAlerts.Image = ilAlerts.Images[1];
								sbpAlerts.Tag = false;
							}
							else
							{
								sbpAlerts.Image = ilAlerts.Images[0];
								sbpAlerts.Tag = true;
							}
						}
						else
						{
							sbpAlerts.Text = string.Empty;
						}
					}
					else
					{
						sbpAlerts.Text = string.Empty;
					}

					if (sbpAlerts.Text == String.Empty)
					{
						sbpAlerts.Width = 0;
						sbpAlerts.Visible = false;
					}
					else
					{
						sbpAlerts.Visible = true;
						sbpAlerts.Width = (Convert.ToInt32(this.sbGraphics.MeasureString(this.sbpAlerts.Text, this.sbpAlerts.Font).Width) + 10);
						// Account for an optional image.
						if (this.sbpAlerts.Image != null)
						{
							sbpAlerts.Width += this.sbpAlerts.Image.Width;
						}

						allWidths = (this.pnlStatusStrip.Width - (this.sbpLogo.Width + this.pnlStatusStrip.Height + this.sbpDate.Width + this.sbpUser.Width +
							this.sbpVoicemail.Width + this.sbpAlerts.Width)) / parts--;
					}

					// Size Destination/Forward
					if (this.sbpForward.Text == string.Empty)
					{
						// Continuing the example with voicemail and alerts hidden, an empty
						// forward panel keeps the 145 share.
						this.sbpForward.Width = allWidths;
					}
					else
					{
						this.sbpForward.Width = Convert.ToInt32(this.sbGraphics.MeasureString(this.sbpForward.Text, this.sbpForward.Font).Width) + 10;
					}

					// Size mode.
					allWidths = this.pnlStatusStrip.Width - (this.sbpLogo.Width + this.pnlStatusStrip.Height + this.sbpDate.Width + this.sbpUser.Width +
						this.sbpVoicemail.Width + this.sbpAlerts.Width + this.sbpForward.Width);
					sbpMode.Width = allWidths;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.tmrStatusBar_Tick: " + ex.Message);
			}
		}

		/// <summary>
		/// The timer is disabled during the check because a modal dialog keeps pumping messages,
		/// and further ticks could open another license dialog.
		/// </summary>
		private void tmrTrialPeriod_Tick(object sender, System.EventArgs e)
		{
			tmrTrialPeriod.Enabled = false;
			try
			{
				// The license dialog appears only for an expired trial on a client that has not
				// been upgraded.
				if (m_client.TrialPeriod.TrialPeriodExpired && CtiClientCommon.modGlobals.upgraded == false)
				{
					CtiClientCommon.frmLicense license = new CtiClientCommon.frmLicense();
					DialogResult result = license.ShowDialog(this);
					// Any result other than OK explains the expiry and turns off the exit
					// confirmation so Close proceeds. It then returns without re-enabling the
					// timer.
					if (result != DialogResult.OK)
					{
						System.Windows.Forms.MessageBox.Show(this, Strings.GetString("Assist_MsgBox4"), Strings.GetString("TrialExpired"),
							MessageBoxButtons.OK, MessageBoxIcon.Information);
						((CtiClientCommon.ITelephonyApplication)m_client).ConfirmExit = false;
						this.Close();
						return;
					}
				}
			}
			catch (Exception ex)
			{
				Log("Form1.tmrTrialPeriod_Tick: " + ex.Message);
			}
			// Every other path re-enables the timer, including after a logged exception.
			tmrTrialPeriod.Enabled = true;
		}
		/// <summary>
		/// When an item is disabled, its colour is reset to white, so an item disabled while
		/// showing the orange hover colour does not keep it. Senders that are not ToolStripItems
		/// are only logged.
		/// </summary>
		private void ToolStripButton_EnabledChanged(object sender, EventArgs e)
		{
			try
			{
				if (sender != null)
				{
					if (sender is ToolStripItem)
					{
						if (!((ToolStripItem)sender).Enabled)
						{
							((ToolStripItem)sender).BackColor = Color.White;
						}
					}
					else
					{
						Log("Form1.ToolStripButton_EnabledChanged:  Sender is not ToolStripItem, but " + sender.GetType().ToString());
					}
 				}
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripButton_EnabledChanged: " + ex.Message);
			}
		}
		/// <summary>
		/// Highlights the button in orange on hover. A sender of another type makes the as-cast
		/// null, and the resulting exception is caught and logged.
		/// </summary>
		private void ToolStripButton_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				(sender as ToolStripButton).BackColor = Color.Orange;
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripButton_MouseEnter: " + ex.Message);
			}
		}
		/// <summary>
		/// Leaving or releasing the mouse returns the button to white. The drop-down button
		/// handlers below do the same.
		/// </summary>
		private void ToolStripButton_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				(sender as ToolStripButton).BackColor = Color.White;
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripButton_MouseLeave: " + ex.Message);
			}
		}
		private void ToolStripButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				(sender as ToolStripButton).BackColor = Color.White;
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripButton_MouseUp: " + ex.Message);
			}
		}
		private void ToolStripDropDownButton_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				(sender as ToolStripDropDownButton).BackColor = Color.Orange;
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripDropDownButton_MouseEnter: " + ex.Message);
			}
		}
		private void ToolStripDropDownButton_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				(sender as ToolStripDropDownButton).BackColor = Color.White;
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripDropDownButton_MouseLeave: " + ex.Message);
			}
		}
		private void ToolStripDropDownButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				(sender as ToolStripDropDownButton).BackColor = Color.White;
			}
			catch (Exception ex)
			{
				Log("Form1.ToolStripDropDownButton_MouseUp: " + ex.Message);
			}
		}

		/// <summary>
		/// The error is always logged. A message box appears only while mnuCheckForUpdates.Tag
		/// holds true, and that Tag must be a bool.
		/// </summary>
		private void _updater_ErrorEvent(String msg)
		{
			try
			{
				if ((bool)mnuCheckForUpdates.Tag == true)
				{
					System.Windows.Forms.MessageBox.Show(msg);
				}

				Log(msg);
			}
			catch (Exception ex)
			{
				Log("Form1._updater_ErrorEvent: " + ex.Message);
			}
		}
		
		private void _updater_LogEvent(String msg)
		{
			try
			{
				Log(msg);
			}
			catch (Exception ex)
			{
				Log("Form1._updater_LogEvent: " + ex.Message);
			}
		}

		/// <summary>
		/// Nothing is logged here. The notice appears only under the same Tag condition as errors.
		/// </summary>
		private void _updater_NoUpdateAvailableEvent()
		{
			try
			{
				if ((bool)mnuCheckForUpdates.Tag == true)
				{
					System.Windows.Forms.MessageBox.Show("No update available.");
				}
			}
			catch (Exception ex)
			{
				Log("Form1._updater_NoUpdateAvailableEvent: " + ex.Message);
			}
		}

		/// <summary>
		/// Lets the user act on an available update. BeginInvoke hands the call to the UI thread
		/// without blocking the updater's thread.
		/// </summary>
		private void _updater_UpdateAvailableEvent(String s)
		{
			try
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new UpdaterCommon.StringDelegate(_updater_UpdateAvailableEvent), new object[] {s});
					return;
				}

				CtiClientCommon.frmAction actions = new CtiClientCommon.frmAction(s);
				// No saves the installer to a folder the user picks, starting from the working
				// folder. Yes prepares the installer to run. Any other result does nothing.
				switch (actions.ShowDialog())
				{
					case DialogResult.No:
							folderBrowserDialog1.SelectedPath = LogUtil.WorkingFolder;
							if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
							{
								// The wait cursor is set and the form refreshed so the cursor
								// shows before the save blocks. On the UI thread, this Invoke runs
								// SaveInstaller synchronously.
								this.elRichPanel1.Cursor = Cursors.WaitCursor;
								this.Refresh();
								this.Invoke(new UpdaterCommon.StringDelegate(this._updater.SaveInstaller), new object[] {folderBrowserDialog1.SelectedPath});
							}
						break;
					case DialogResult.Yes:
							// An existing ProcDelay.exe in the working folder is reused. Otherwise
							// one is copied from the startup folder, and a failed or impossible
							// copy is only logged.
							bool runProcDelay = File.Exists(Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe"));
							if (!runProcDelay)
							{
								if (File.Exists(Path.Combine(Application.StartupPath, "ProcDelay.exe")))
								{
									try
									{
										File.Copy(Path.Combine(Application.StartupPath, "ProcDelay.exe"), Path.Combine(LogUtil.WorkingFolder, "ProcDelay.exe"));
										runProcDelay = true;
									}
									catch (Exception ex)
									{
										this.Log("Form1._updater_UpdateAvailableEvent failed to copy ProcDelay: " + ex.Message);
									}
								}
								else
								{
									this.Log(String.Format("Form1._updater_UpdateAvailableEvent: {0} not found.", Path.Combine(Application.StartupPath, "ProcDelay.exe")));
								}
							}
							
							if (runProcDelay)
							{
								// Records that the installer should run and where it will be. It
								// is then saved into the working folder, next to ProcDelay.exe.
								_runInstaller = true;
								_installerPath = Path.Combine(LogUtil.WorkingFolder, _updater.InstallerName);
								this.elRichPanel1.Cursor = Cursors.WaitCursor;
								this.Refresh();
								this.Invoke(new UpdaterCommon.StringDelegate(this._updater.SaveInstaller), new object[] {LogUtil.WorkingFolder});
							}
							else
							{
								System.Windows.Forms.MessageBox.Show("Unable to run installer, please save for manual installation.");
							}
						break;
				}
			}
			catch (Exception ex)
			{
				// The catch block restores the default cursor after a failure.
				Log("Form1._updater_UpdateAvailableEvent: " + ex.Message);
				this.elRichPanel1.Cursor = this.DefaultCursor;
				this.Refresh();
			}
		}
	
		/// <summary>
		/// Rebuilds the BLF tab control from the client's current groups. Attendants get a tab per
		/// group. Other users get only the speed-dial tab. Forms such as the call log are docked
		/// inside tabs, and any form that was docked before but no longer has a tab is restored as
		/// a normal window.
		/// </summary>
		public void LayoutBlfs(bool setPreferredTab)
		{
			try
			{
				// Invoke makes the rebuild run synchronously on the UI thread when called from
				// another thread.
				if (this.InvokeRequired)
				{
					BoolDelegate d = new BoolDelegate(LayoutBlfs);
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

				// Notes which hosted forms were docked in the previous layout. Each flag is
				// cleared when the new layout docks that form again, so flags still set at the end
				// mark forms to undock.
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

				// A fresh list replaces the old one. Every tab added below appends exactly one
				// panel, keeping tab index and list index equal.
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
					// UniqueID is compared case-insensitively. A group matching none of the
					// special IDs is an ordinary BLF group, titled with bg.Name.
					if (string.Compare(bg.UniqueID, "ALL", true) == 0)
					{
						tabText = Strings.GetString("All");
						blfAll = true;
					}
					else if (string.Compare(bg.UniqueID, "TRUNKS", true) == 0)
					{
						// The trunks group is skipped entirely for PBX types at or above Generic,
						// which depends on the enum's ordering.
						if (m_client.CurrentPbx >= ElriNia.PbxType.Generic) continue;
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

					// For non-attendants, every group except speed dial is skipped without a tab.
					if (speed || m_client.IsAttendant)
					{
						tp = new TabPage();
						tp.Name = tabText;
						tp.Text = tabText;
						tp.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
						tp.ForeColor = Color.Black;

						if (speed)
						{
							m_spdPanel = new SpeedPanel(m_client);
							m_spdPanel.DpiGt100 = dpiGt100;
							m_spdPanel.Dock = System.Windows.Forms.DockStyle.Fill;
							m_spdPanel.Click += clickHandler;

							tp.Controls.Add(m_spdPanel);
							m_spdPanel.BackColor = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
							// Generic and later PBX types use the configured BLF gradient. Others
							// use the container's own gradient.
							if (m_client.CurrentPbx >= PbxType.Generic)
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

							// The call log is shown before CallLogForm is read. If it is still
							// null, the tab is added empty.
							m_client.ShowCallLog();

							if (m_client.CallLogForm != null)
							{
								// A form must stop being top-level before it can be added to
								// another control's Controls. It is then shown borderless and
								// filling the panel.
								m_client.CallLogForm.TopLevel = false;
								m_client.CallLogForm.FormBorderStyle = FormBorderStyle.None;
								m_client.CallLogForm.Visible = true;
								m_client.CallLogForm.Dock = System.Windows.Forms.DockStyle.Fill;
								genericPanel.Controls.Add(m_client.CallLogForm);
							}

							tp.Controls.Add(genericPanel);
							m_blfPanels.Add(genericPanel);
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
							// Disabling the menu item signals that the list is docked;
							// sbpVoicemail_Click checks this. The abandoned-calls branch does the
							// same.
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
							mnuAbandonedCalls.Enabled = false;
							reCreateAbandonedCall = false;
						}
						else
						{
							if (blfAll)
							{
								// These two lines only log for diagnosis on the ALL group; they do
								// not change the panel.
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
							if (m_client.CurrentPbx >= PbxType.Generic)
							{
								blfPanel.GradientEnd = Color.FromArgb(this.BlfGradientEndValue);
								blfPanel.GradientStart = Color.FromArgb(this.BlfGradientStartValue);
							}
							else
							{
								blfPanel.GradientEnd = elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor;
								blfPanel.GradientStart = elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor;
							}

							// Trunk panels get no context menu or click handler. Their Tag
							// distinguishes them from ordinary panels, which get an empty string.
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
							// Names not found in the device list, devices without a number, and
							// devices with BLF disabled are skipped. Only the missing number is
							// logged.
							foreach (string dn in bg.DeviceNames)
							{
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


							// Lamps are sorted once, after all of them have been added.
							blfPanel.SortLamps(m_client.BlfSort, false);
							tp.Controls.Add(blfPanel);
							m_blfPanels.Add(blfPanel);
						}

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

						// The preferred group is matched against tab text. Special groups use
						// localized titles, and ordinary groups use their names.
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

				// Reverses the docking steps for a form left without a tab. Its parent is cleared
				// before it becomes top-level again.
				if (reCreateCallLog)
				{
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
				// Voicemail and abandoned-call forms are closed after undocking. The call log and
				// directory are only hidden.
				if (reCreateVoiceMail)
				{
					m_client.VmHandler.MsgForm.Dock = System.Windows.Forms.DockStyle.None;
					m_client.VmHandler.MsgForm.Visible = false;
					m_client.VmHandler.MsgForm.FormBorderStyle = FormBorderStyle.Sizable;
					m_client.VmHandler.MsgForm.Parent = null;
					m_client.VmHandler.MsgForm.TopLevel = true;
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

		/// <summary>
		/// Opening a tab clears the matching alert type for the abandoned-calls, call-log or
		/// voicemail tab. e.TabPageIndex indexes m_blfPanels directly, which relies on the
		/// one-panel-per-tab order LayoutBlfs keeps.
		/// </summary>
		private void tabBlfs_Selected(object sender, TabControlEventArgs e)
		{
			try
			{
				if (e.TabPage != null)
				{
					int index = e.TabPageIndex;

					if (m_blfPanels[index] is GenericPanel)
					{
						if ((string)((GenericPanel)m_blfPanels[index]).Tag == "ABANDONED_CALLS")
						{
							m_client.RemoveAlert(Constants.NotifyType.ABANDONED_CALL);
						}
						else if ((string)((GenericPanel)m_blfPanels[index]).Tag == "CALL_LOG")
						{
							m_client.RemoveAlert(Constants.NotifyType.CallLog);
						}
						else if ((string)((GenericPanel)m_blfPanels[index]).Tag == "VOICE_MAIL")
						{
							m_client.RemoveAlert(Constants.NotifyType.VOICEMAIL);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Form1.tabBlfs_Selected: {0}", ex.Message);
			}
		}
}
}
