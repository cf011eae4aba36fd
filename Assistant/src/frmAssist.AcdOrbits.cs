/*
 * Handlers for the assistant window's toolbar, tray and context menus: headset toggle text,
 * clipboard viewer refresh, cross-link and data-conference launchers, ACD agent-state menu, park
 * orbit buttons, voicemail startup, dialpad, alerts, updates and a custom toolstrip renderer. Most
 * handlers forward to m_client or m_acdConn. Menu items usually carry state in Tag, either the
 * toolbar button they mirror or a bool saying whether the item applies. Park orbit buttons live
 * both in monitoredOrbits and in tbCalls.Items, and ParkOrbitChanged keeps the two in step on the
 * UI thread.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using ElriNia;
using Constants;
using ClientUpdater;
using CtiClientCommon;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;

namespace Assistant
{
	public partial class frmAssist: Form
	{
		#region Private Members

		#region UI

		/// <summary>
		/// Sets the appropriate text of the toolstrip "more" [Handset / Headset] button.
		/// </summary>
		private void SetHeadsetText()
		{
			// The button offers the opposite mode: while the headset is in use it shows the
			// handset image and text, and the other way round.
			if (m_client.UseHeadset)
			{
				this.tbHead.Image = CtiClientCommon.Properties.Resources.Handset;
				this.tbHead.Text = Strings.GetString("Handset");
				this.tbHead.ToolTipText = Strings.GetString("AutoHandset");
			}
			else
			{
				this.tbHead.Image = CtiClientCommon.Properties.Resources.Headset;
				this.tbHead.Text = Strings.GetString("Headset");
				this.tbHead.ToolTipText = Strings.GetString("AutoHeadset");
			}

			// Hiding and reshowing a visible button makes the toolstrip lay it out again with its
			// new image and text; a hidden button is left hidden.
			if (this.tbHead.Visible)
			{
				this.tbHead.Visible = false;
				this.tbHead.Visible = true;
			}

			// The menu entry reuses the tooltip text, so both always name the same action.
			this.mnuHead.Text = this.tbHead.ToolTipText;
		}

		#endregion

		/// <summary>
		/// Clip board changed event.  Notify the clipboard viewer.
		/// </summary>
		/// <param name="clipText">The text on the clipboard</param>
		private delegate void ClipboardUpdateEvent(string clipText);

        /// <summary>
        /// Refreshes the clipboard viewer on every 20th tick of the timer,
        /// cutting the render frame rate to something eyes can handle.
        /// </summary>
        private void tmrClipboard_Tick(object sender, System.EventArgs e)
        {
            // TmrClipboardPrescaler counts ticks, and only the 20th does any work before the
            // counter goes back to 0, so with a 50 ms interval the viewer is touched once a
            // second.
            if (tmrClipboard.Enabled)
            {
                if (++TmrClipboardPrescaler == 20)
                {
                    TmrClipboardPrescaler = 0;
                    if (m_cbViewer != null)
                    {												// update the clipboard timer too
                        // A disabled viewer stays disabled; only one that is already enabled is
                        // switched off and on again.
                        if (m_cbViewer.Enabled)
                        {
                            m_cbViewer.Enabled = false;
                            m_cbViewer.Enabled = true;
                        }
                    }
                    else	//disable the timer. this might get set by the clipboard viewer
                    {
                        // Once the viewer is gone the timer stops; the prescaler was already
                        // reset, so a restart begins a fresh count of 20.
                        tmrClipboard.Stop();
                    }
                }
            }
        }

		#endregion

		#region Cross Link

		private void tbXLMeeting_Click(object sender, System.EventArgs e)
		{
			// The Tag holds the AppLink to launch; with any other Tag the click does nothing.
			if (this.tbXLMeeting.Tag is CtiClientCommon.AppLink)
			{
				m_client.LaunchLink(tbXLMeeting.Tag as CtiClientCommon.AppLink);
			}
		}

		private void tbDataConf_Click(object sender, System.EventArgs e)
		{
			m_client.ShowDataConference(String.Empty);
		}

		private void mnuDataConf_Click(object sender, System.EventArgs e)
		{
			this.tbDataConf_Click(sender, e);
		}

		private void tbMore_DropDownOpening(object sender, System.EventArgs e)
		{
			try
			{
				// show only enabled toolstrip buttons that are hidden
				foreach (ToolStripMenuItem menu in tbMore.DropDownItems)
				{
					// Each dropdown item's Tag is the ToolStripButton it stands for. The item
					// shows only when that button belongs to tbButtons, is enabled and is
					// currently hidden, so the dropdown offers what the toolbar cannot. A Tag that
					// is not a ToolStripButton throws, is logged, and leaves the remaining items
					// unchanged.
					menu.Visible = (tbButtons.Items.Contains((ToolStripButton)menu.Tag) &&
						((ToolStripButton)menu.Tag).Enabled && !((ToolStripButton)menu.Tag).Visible);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("tbMore_DropDownOpening: {0}", ex.Message);
			}
		}

		#endregion

		#region ACD Controls

		/// <summary>
		/// State of the system tray ACD button has include all available options.
		/// </summary>
		private void cmAcd_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
            AcdAgentStates vacd, rest;

            // With no ACD connection every action is disabled, but the Tags keep their earlier
            // values, so visibility below comes from the last connected state.
            if (m_acdConn == null)
            {
                cmWrap.Enabled = false;
                cmRest.Enabled = false;
                cmLogin.Enabled = false;
                cmLogout.Enabled = false;
                cmEmergency.Enabled = false;
            }
            else
            {
                // Enabled and Tag hold the same capability; Tag is then used to decide visibility
                // in the loop at the end.
                cmLogin.Enabled = m_acdConn.CanLogin;
                cmLogin.Tag = m_acdConn.CanLogin;

                cmLogout.Enabled = m_acdConn.CanLogout;
                cmLogout.Tag = m_acdConn.CanLogout;

                vacd = AcdAgentStates.WrapUp;
                rest = AcdAgentStates.OffDuty;
                // Rest and wrap-up exclude each other: Off Duty cannot be entered while in WrapUp,
                // and WrapUp cannot be entered while Off Duty, although both items still show when
                // the capability exists.
                cmRest.Enabled = m_acdConn.CanRest &&
                    !(m_acdConn.CurrentState == vacd);
                cmRest.Tag = m_acdConn.CanRest;

                cmWrap.Enabled = m_acdConn.CanWrap && 
                    !(m_acdConn.CurrentState == rest);
                cmWrap.Tag = m_acdConn.CanWrap;


                // The assignment sets Tag to the boxed CanEmergency value and that same value,
                // cast back to bool, becomes Enabled.
                cmEmergency.Enabled = (bool)(cmEmergency.Tag = m_acdConn.CanEmergency);

                // All checks are cleared first so that at most one of wrap, rest and emergency
                // ends up checked, matching CurrentState.
                cmWrap.Checked = false;
                cmRest.Checked = false;
                cmEmergency.Checked = false;


                // set the checked menu state to reflect the connection

                if (m_acdConn.CurrentState == vacd)
                {
                    cmWrap.Checked = true;
                }
                else
                {
                    if (m_acdConn.CurrentState == rest)
                    {
                        cmRest.Checked = true;
                    }
                    else if (m_acdConn.CurrentState == AcdAgentStates.Emergency)
                    {
                        cmEmergency.Checked = true;
                    }
                }
            }

            // show only enabled chunks of the menu

			foreach (ToolStripMenuItem menu in this.cmAcd.Items)
			{
				// Every item in cmAcd must be a ToolStripMenuItem whose Tag already holds a bool,
				// or this cast throws.
				menu.Visible = (bool)menu.Tag;
			}
		}

		private void mnuReady_Click(object sender, System.EventArgs e)
		{
			m_acdConn.SetReady();
		}

		private void mnuWrap_Click(object sender, System.EventArgs e)
		{
			// Checked means the agent is in WrapUp, as set by cmAcd_Opening, so clicking leaves
			// wrap-up for Ready; otherwise it enters wrap-up.
			if (cmWrap.Checked)
			{
				m_acdConn.SetReady();
			}
			else
			{
				m_acdConn.SetWrapUp();
			}
		}

		private void mnuRest_Click(object sender, System.EventArgs e)
		{
			// Same toggle as wrap-up: checked means Off Duty, so the click returns the agent to
			// Ready.
			if (cmRest.Checked)
			{
				m_acdConn.SetReady();
			}
			else
			{
				m_acdConn.SetOffDuty();
			}
		}

		private void mnuLogout_Click(object sender, System.EventArgs e)
		{
			m_acdConn.Logout();
		}

		private void mnuLogin_Click(object sender, System.EventArgs e)
		{
			m_acdConn.Login();
		}

		#endregion

		#region other context menu items

		private void tbCall0_Click(object sender, System.EventArgs e)
		{
			this.tbCalls_ButtonClick(sender, e);
		}

		private void mnuXLMeeting_Click(object sender, System.EventArgs e)
		{
			if (this.tbXLMeeting.Tag is CtiClientCommon.AppLink)
			{
				m_client.LaunchLink(this.tbXLMeeting.Tag as CtiClientCommon.AppLink);
			}
		}

		private void mnuAbandonedCalls_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_client.ShowAbandonedCallsList();
				m_client.AbandonedCallsForm.BringToFront();
			}
			catch (Exception ex)
			{
				LogUtil.Log("mnuAbandonedCalls_Click: {0}", ex.Message);
			}
		}

		#endregion

		private void mnuAgentMon_Click(object sender, System.EventArgs e)
		{
			// Without a live connection the item disables itself rather than opening the monitor;
			// it is not re-enabled here.
			if (m_acdConn != null && m_acdConn.IsConnected)
			{
				m_acdConn.ShowAgentMonitor();
			}
			else
			{
				mnuAgentMon.Enabled = false;
			}
		}

		private void mnuQueueMon_Click(object sender, System.EventArgs e)
		{
			if (m_acdConn != null && m_acdConn.IsConnected)
			{
				m_acdConn.ShowQueueMonitor();
			}
			else
			{
				mnuQueueMon.Enabled = false;
			}
		}

		private void mnuEmergency_Click(object sender, System.EventArgs e)
		{
			if (m_acdConn != null && m_acdConn.IsConnected)
			{
				// Emergency is only sent over a connected ACD link; otherwise the tray item is
				// disabled.
				m_acdConn.PushEmergency();
			}
			else
			{
				cmEmergency.Enabled = false;
			}
		}

		/// <summary>
		/// x and y are packed ARGB values. Each of R, G and B is averaged with integer division and
		/// alpha is dropped, so the result is opaque; red 255 and 0 give 127.
		/// </summary>
		private Color AverageColor(int x, int y)
		{
			Color rgb_send, rgb_recv;

			rgb_recv = Color.FromArgb(x);

			try
			{
				rgb_send = Color.FromArgb(y);
				int r, g, b;

				r = g = b = 0;
				r += rgb_recv.R;g += rgb_recv.G;b += rgb_recv.B;r += rgb_send.R;
				g += rgb_send.G; b += rgb_send.B; r = r / 2; g = g / 2; b = b / 2;
				rgb_recv = Color.FromArgb(r, g, b);
			}
			catch(Exception ex)
			{
				LogUtil.Log("AverageColor: {0}", ex.Message);
			}

			return rgb_recv;
		}

		#region Park Orbits

		/// <summary>
		/// Initialize monitored orbits and event handling.
		/// </summary>
		private void InitOrbits()
		{
			try
			{
				// Orbit monitoring is set up only for a non-TypeB client on a PBX that sorts
				// before Cisco in PbxType, with settings loaded, enhanced park on and no remote
				// call control. Otherwise monitoredOrbits stays null and no handler is attached,
				// which ParkOrbitChanged relies on.
				if (!m_client.IsTypeB &&
					m_client.CurrentPbx < PbxType.Cisco &&
					m_client.CurSettings != null && 
					m_client.EnhancedPark && !m_client.CygnusSettings.UseRemoteCallControl)
				{
					monitoredOrbits = new SortedList();
					m_client.OrbitChanged += new ParkStateEvent(ParkOrbitChanged);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.InitOrbits: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Respond to park orbit update events, modify call buttons accordingly.
		/// </summary>
		/// <param name="args">Park event arguments.</param>
		private void ParkOrbitChanged(ParkChangeArgs args)
		{
			try
			{
				// Park events can arrive off the UI thread; Invoke runs this same method again on
				// the form's thread and waits, since toolbar items may only be changed there.
				if (InvokeRequired)
				{
					Invoke(new ParkStateEvent(ParkOrbitChanged), new object[]{args});
					return;
				}
				else
				{
					OrbitData od = null;

					if (args.State == ParkOrbitState.Used)
					{
						// A parked orbit updates its existing entry. An orbit that is not
						// monitored gets a transient button only when this device parked the call;
						// parks by others on unmonitored orbits are ignored.
						if (monitoredOrbits.ContainsKey(args.Orbit))
						{
							od = (OrbitData)monitoredOrbits[args.Orbit];
						}
						else
						{
							// parked by this device but not monitored yet
							if (args.Parker.Equals(m_client.CurrentDevice.Number))
							{
								// must create it on the fly
								od = new OrbitData();
								od.TSButton = GetNewOrbitButton(args.Orbit);
								od.Transient = true;
								monitoredOrbits.Add(args.Orbit, od);
								tbCalls.Items.Add(od.TSButton);
							}
						}
					
						if (od != null)
						{
							// The ParkChangeArgs are kept in the button's Tag, and ImageIndex 3 is
							// the parked image, the same one GetNewOrbitButton starts with.
							od.TSButton.Tag = args;
							od.TSButton.ImageIndex = 3;
						}
					}
					else if (monitoredOrbits.ContainsKey(args.Orbit)) // unpark
					{
						od = (OrbitData)monitoredOrbits[args.Orbit];
						// Configured orbits keep their button and are only cleared to no image and
						// no Tag; transient ones are removed from both the list and the toolbar,
						// so the next park by this device creates them anew.
						if (!od.Transient)
						{
							od.TSButton.Tag = null;
							od.TSButton.ImageIndex = -1;
						}
						else
						{
							monitoredOrbits.Remove(args.Orbit);
							tbCalls.Items.Remove(od.TSButton);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmAssist.ParkOrbitChanged: " + ex.Message);
			}
		}

		/// <summary>
		/// Create new orbit button 
		/// </summary>
		/// <param name="orbit">Orbit number.</param>
		/// <returns>The new button.</returns>
		private ToolStripButton GetNewOrbitButton(int orbit)
		{
			ToolStripButton tsOrbit = null;

			try
			{
				// The button has no text yet; its click goes to the same handler as the other call
				// buttons, which can read the ParkChangeArgs later placed in Tag.
				tsOrbit = new ToolStripButton();
				tsOrbit.ImageIndex = 3;
				tsOrbit.Click += new EventHandler(tbCalls_ButtonClick);
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.GetNewOrbitButton: " + ex.Message);
			}

			return tsOrbit;
		}

		/// <summary>
		/// Make a nice tooltip for the orbit button.
		/// </summary>
		/// <param name="args">Orbit event arguments.</param>
		/// <returns>Human friendly string.</returns>
		/// <remarks>Elapsed caller waiting time is adjusted for server time.</remarks>
		private string GetOrbitTooltip(ParkChangeArgs args)
		{
			StringBuilder tip = new StringBuilder();

			try
			{
				// Output is tab-separated fields: parker with optional extension name, caller ID
				// and name joined by a slash, the formatted orbit, then wait time. Parker 201
				// named Front, caller 5551234 Smith, orbit 7 gives 201/Front, tab, 5551234/Smith,
				// tab, the Parked_At text for 7, tab, elapsed time.
				if (args.Parker != String.Empty)
				{
					tip.Append(args.Parker);

					ContactItem contact = this.m_client.FindContactByPhone(args.Parker);
					if (contact != null && contact.ExtensionName != String.Empty)
					{
						tip.Append("/" + contact.ExtensionName);
					}

					tip.Append("\t");
				}

				if (args.CallDetails.CallerID != String.Empty)
				{
					tip.Append(this.m_client.Device.getDisplayableNumber(args.CallDetails.CallerID));
				}
				if (args.CallDetails.CallerID != String.Empty &&
					args.CallDetails.CallerName != String.Empty)
				{
					tip.Append("/");
				}
				if (args.CallDetails.CallerName != String.Empty)
				{
					tip.Append(args.CallDetails.CallerName);
				}
				tip.Append("\t");
				tip.Append(global::Constants.Strings.Format(
					global::Constants.Strings.GetString("Parked_At"), args.Orbit));

				tip.Append("\t");
				// Elapsed seconds since the last state change are rounded by Convert.ToInt32 and
				// then reduced by ServerTimeOffset; 95 local seconds with an offset of 5 show as
				// 90.
				tip.Append(convertSecondsToString(
					Convert.ToInt32(DateTime.Now.Subtract(
						args.CallDetails.LastStateChangeTime).TotalSeconds) - ServerTimeOffset));
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.GetOrbitTooltip: {0}", ex.Message);
			}

			return tip.ToString();
		}

		#endregion

		#region Init VM Message Waiting Handler

		public void InitVmHandler()
		{
			try
			{
				if (m_client.VmHandler != null)
				{
					// The mailbox id is the device number unless BelnetiaVM is set, in which case the
					// BELNETIA id is used.
					string id = (!m_client.BelnetiaVM) ?
						m_client.CurrentDevice.Number :
						m_client.CurSettings.BelnetiaVmSettings.BelnetiaID;

					// set up our users and passwords
					m_client.VmHandler.Startup(id, m_client.CurSettings.EnhancedVMSettings.Password);

					m_client.VmHandler.VmMessageBegin += new VmStringEvent(VmHandler_VmMessageBegin);
					m_client.VmHandler.VmMessageEnd += new VmVoidEvent(VmHandler_VmMessageEnd);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.InitVmHandler: " + ex.Message);
			}
		}

		#endregion

		#region Dialpad

		private void mnuDialpad_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only one dialpad exists at a time; the reference is cleared when it closes, so
				// the next click builds a new one.
				if (Dialpad == null)
				{
					Dialpad = new frmDialpad();
					Dialpad.Client = this.m_client;
					// Below Cisco the dialpad is switched out of its 1100 mode and gets the
					// localized title; otherwise frmDialpad keeps its own defaults.
					if (m_client.CurrentPbx < PbxType.Cisco)
					{
						Dialpad.Is1100 = false;
						Dialpad.Text = Strings.GetString("Dialpad");
					}
					Dialpad.FormClosed += new FormClosedEventHandler(Dialpad_FormClosed);
					Dialpad.Show();
				}
				else
				{
					// bring window front
					Dialpad.TopMost = true;
					Dialpad.TopMost = false;
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.mnuDialpad_Click: {0}", ex.Message);
			}
		}

		private void Dialpad_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				Dialpad = null;
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.Dialpad_FormClosed: " + ex.Message);
			}
		}

		#endregion

		private enum ALERT_IMAGE
		{
			BLANK = 4, EXCLAMATION = 5
		}

		#region Alerts

		private void lblAlerts_Click(object sender, System.EventArgs e)
		{
			try
			{
				// opens the abandoned call list
				this.cmMain_Opening(cmMain, new System.ComponentModel.CancelEventArgs());
				if (mnuAbandonedCalls.Enabled)
				{
					this.mnuAbandonedCalls_Click(mnuAbandonedCalls, new EventArgs());
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("frmAssist.lblAlerts_Click: " + ex.Message);
			}
		}

		private void lblVM_Click(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region ShowIM

		#region quickmessage

		/// <summary>
		/// Signature for a received quick message from a given user.
		/// </summary>
		public delegate void RxMsgHandler(TorvoTix.QuickMessage.QMsgUser sender, TorvoTix.QuickMessage.QMsgMessage msg);

		/// <summary>
		/// Signature for a reply from a user, carrying the original message and the reply text.
		/// </summary>
		public delegate void RxReplyHandler(TorvoTix.QuickMessage.QMsgUser sender,
			TorvoTix.QuickMessage.QMsgMessage original, string reply);

		#endregion

		private void mnuIM_Click(object sender, System.EventArgs e)
		{
			m_client.ShowChatWindow();
		}

		private void tbIM_Click(object sender, System.EventArgs e)
		{
			m_client.ShowChatWindow();
		}

		#endregion

		private void mnuCheckForUpdates_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (_updater != null)
				{
					mnuCheckForUpdates.Tag = true;
					// The update check runs through Invoke on the form's thread and blocks until
					// _updater.Run returns; the Tag is set to true beforehand, where other code
					// can read it.
					this.Invoke(new UpdaterCommon.VoidDelegate(_updater.Run), null);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("frmAssist.mnuCheckForUpdates_Click: "+ex.Message);
			}
		}

		private void mnuMultiRing_Click(object sender, System.EventArgs e)
		{
			// Ring members are only refreshed when the client has multi-ring.
			if (m_client.HasMultiRing) m_client.UpdateRingMembers();
		}

		#region renderer

		/// <summary>
		/// Draws no toolstrip border and paints the overflow button with a scaled image instead of
		/// the system glyph.
		/// </summary>
		internal class MyToolStripRenderer : ToolStripSystemRenderer
		{
			private Bitmap bmpOverflow = null;

			protected override void	OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
			}

			protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
			{
				// The source bitmap is loaded once per renderer and cached with magenta treated as
				// transparent.
				if (bmpOverflow == null)
				{
					bmpOverflow = new Bitmap(CtiClientCommon.Properties.Resources.More16);
					bmpOverflow.MakeTransparent(Color.Magenta);
				}

				// The system background is drawn first so the image sits on top of the normal
				// hover and pressed look.
				base.OnRenderOverflowButtonBackground(e);

				Bitmap scaled = new Bitmap(bmpOverflow);
				scaled.MakeTransparent(Color.Magenta);
				// The image is stretched to the overflow item's size and drawn at 0,0, which here
				// is the item's own origin; the scaled copy is disposed after each paint.
				scaled = new Bitmap(scaled, e.Item.Size);
				e.Graphics.DrawImage(scaled, 0, 0);
				scaled.Dispose();
			}
		}

		#endregion
	}
}
