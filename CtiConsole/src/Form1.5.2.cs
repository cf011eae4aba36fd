/*
 * Event handlers for one part of the console's main window: the voicemail action menu and
 * status-bar panels, the periodic timers, and toolbar hover colouring. The call timer keeps call
 * panels, command buttons and the connection icon in step with m_client. It caches the last seen
 * values in fields such as m_lastMask, m_recording and m_destActive, so buttons are only
 * re-enabled when something changed. The status-bar timer rewrites the date, forwarding,
 * night-mode, voicemail and alert panels, then shares the strip width among them from left to
 * right. Most handlers wrap their body in try/catch and log the message rather than let the
 * exception leave the handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using CtiCampaign;

using CtiClientCommon;
using CtiClientCommon.Campaign;
using CtiClientCommon.Contacts;
using Microsoft.Win32;


using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using ElriNia;


using PdaConsoleSupport;

using Diagnostics = System.Diagnostics;
using Threading = System.Threading;


namespace CtiConsole
{
    public partial class Form1 : Form, IConsoleForm
    {
        /// <summary>
        /// Does nothing, so the voicemail action menu opens with whatever text and state its items
        /// already have.
        /// </summary>
        private void cmVmActions_Opening(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// Toggles monitoring of the voicemail box. The menu item's Tag is the on/off flag and its
        /// Text is the visible label.
        /// </summary>
        private void mnuVmMonitor_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Tag must already hold a bool; a null or other Tag makes the cast throw, and the
                // click only produces a log entry. False means monitoring is not running yet.
                if (!((bool)mnuVmMonitor.Tag))
                {
                    // The label and flag switch to the monitoring state only when DoMonitor
                    // reports success; on false the item stays at "Monitor" so the user can try
                    // again.
                    if (m_client.VmHandler.DoMonitor())
                    {
                        mnuVmMonitor.Text = "End Monitor";
                        mnuVmMonitor.Tag = true;
                    }
                }
                else
                {
                    // The result of ending is not checked; the item goes back to "Monitor" in
                    // every case that does not throw.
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
        /// This handler and the next three pass the click straight to the matching VmHandler call;
        /// any exception from it is only logged.
        /// </summary>
        private void mnuVmHold_Click(System.Object sender, System.EventArgs e)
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
        private void mnuVmSayWho_Click(System.Object sender, System.EventArgs e)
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
        private void mnuVmTakeCall_Click(System.Object sender, System.EventArgs e)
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
        private void mnuVmTakeMessage_Click(System.Object sender, System.EventArgs e)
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
        private void mnuVmTransfer_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Only raises vmTransferPending; no transfer request is sent from this handler.
                vmTransferPending = true;
            }
            catch (Exception ex)
            {
                Log("Form1.mnuVmTransfer_Click: " + ex.Message);
            }
        }
        /// <summary>
        /// Brings up the abandoned-calls view when the alerts panel is clicked.
        /// </summary>
        private void sbpAlerts_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Runs the Window menu's opening handler first, so mnuAbandonedCalls.Enabled is
                // read after that handler has had its chance to update it, even though the menu
                // itself was never opened.
                mnuWindow_DropDownOpening(mnuWindow, new EventArgs());
                // When the menu item is enabled, the click behaves like choosing it. Otherwise the
                // view is looked for among the docked panels and its tab is selected.
                if (mnuAbandonedCalls.Enabled)
                {
                    mnuAbandonedCalls_Click(mnuAbandonedCalls, new EventArgs());
                }
                else
                {
                    int i;
                    // The index into m_blfPanels is used directly as the tab index, so the list
                    // must be in the same order as the pages of tabBlfs. The loop does not stop at
                    // the first hit; if two panels carry the tag, the last one ends up selected.
                    for (i = 0; i <= (int)(m_blfPanels.Count - 1); i++)
                    {
                        if (m_blfPanels[i] is GenericPanel)
                        {
                            // Tag is cast to string. A Tag of another type makes the cast throw
                            // and the click is only logged, while a null Tag simply does not
                            // match.
                            if ((string)((Control)m_blfPanels[i]).Tag == ("ABANDONED_CALLS"))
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
        /// On a right-button press, m_rtcActive records whether sharing is active at that moment.
        /// sbpUser_MouseUp clears it when any button is released, so the flag is only true between
        /// press and release.
        /// </summary>
        private void sbpUser_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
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
        private void sbpUser_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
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
        /// Works the same way as sbpAlerts_Click, but for voicemail: it prefers the menu item, or
        /// else selects the tab whose GenericPanel is tagged "VOICE_MAIL".
        /// </summary>
        private void sbpVoicemail_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                mnuWindow_DropDownOpening(mnuWindow, new EventArgs());
                if (mnuVoicemailMessages.Enabled)
                {
                    mnuVoicemailMessages_Click(mnuVoicemailMessages, new EventArgs());
                }
                else
                {
                    int i;
                    for (i = 0; i <= (int)(m_blfPanels.Count - 1); i++)
                    {
                        if (m_blfPanels[i] is GenericPanel)
                        {
                            if ((string)((Control)m_blfPanels[i]).Tag == ("VOICE_MAIL"))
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
        private void sbpVoicemail_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // The action menu appears only while the panel's back colour equals
                    // ActiveVmColor; every other right-click is ignored.
                    if (sbpVoicemail.BackColor == ActiveVmColor)
                    {
                        // e.Location is relative to the panel. Offsetting it by the panel's
                        // Bounds.Location gives a point in sbStatus coordinates, which
                        // PointToScreen turns into the screen point where the menu opens. Example:
                        // a click at (5,3) on a panel at (400,2) becomes (405,5) in sbStatus.
                        Point loc = e.Location;
                        loc.Offset(sbpVoicemail.Bounds.Location);
                        cmVmActions.Show(this.sbStatus.PointToScreen(loc));
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.sbpVoicemail_MouseUp: " + ex.Message);
            }
        }
        /// <summary>
        /// Writes a timestamped entry to the client log when the Windows session is locked or
        /// unlocked; other session-switch reasons are ignored.
        /// </summary>
        private void SystemEvents_SessionSwitch(System.Object sender, SessionSwitchEventArgs e)
        {
            try
            {
                if (e.Reason == SessionSwitchReason.SessionLock)
                {
                    ((ITelephonyApplication)m_client).Log("Workstation locked at: " + DateTime.Now);
                }
                else if (e.Reason == SessionSwitchReason.SessionUnlock)
                {
                    ((ITelephonyApplication)m_client).Log("Workstation unlocked at: " + DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                ((ITelephonyApplication)m_client).Log("SystemEvents_SessionSwitch: " + ex.Message);
            }
        }
        private void tmrCalls_Tick(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Nothing runs until m_client exists, so ticks that arrive before the client is
                // created do no work.
                if (m_client is object)
                {
                    //  Update the call panels
                    if (((ITelephonyApplication)m_client).CallEntries.Count > 0)
                    {
                        // Refreshes every call row, from index 0 to the last entry. Quick-message
                        // timeouts and the encryption icon are only checked while there is at
                        // least one call.
                        UpdateCallTable(0, ((ITelephonyApplication)m_client).CallEntries.Count - 1);

                        CheckQMsgTimeouts();

                        if (m_client.RtpEncrypted)
                        {
                            // The active panel shows the encryption image while the client reports
                            // RTP encryption, and no image otherwise.
                            cpActive.TimeImage = imgEncrypt;
                        }
                        else
                        {
                            cpActive.TimeImage = null;
                        }
                    }
                    else if (cpActive.Visible)
                    {
                        // With no calls, the first tick only hides cpActive. The other panels are
                        // hidden on the next tick by the branch below, so clearing takes two
                        // ticks.
                        cpActive.Visible = false;
                    }
                    else
                    {
                        int i;
                        CallPanel cp;

                        // CallEntries.Count is 0 in this branch, so the loop walks every panel in
                        // m_callPanels, clearing its Tag and hiding it if shown.
                        for (i = ((ITelephonyApplication)m_client).CallEntries.Count; i <= (int)(m_callPanels.Count - 1); i++)
                        {
                            cp = (CallPanel)m_callPanels[i];

                            cp.Tag = null;
                            if (cp.Visible)
                            {
                                cp.Visible = false;
                            }
                        }
                    }

                    // EnableButtons runs only when a cached value differs from the client. These
                    // are the command mask, recording, destination, whether the drop button
                    // matches the active panel, data-conference or video availability, and a
                    // pending size change. The cached fields are updated first, so the next tick
                    // compares against the new values.
                    if (m_lastMask != m_client.CommandMask || m_client.IsRecording != m_recording
                        || m_destActive != ((ITelephonyApplication)m_client).DestinationActive
                        || cpActive.Visible != btnDrop.Enabled || this.btnDataConf.Enabled != m_client.CanDataConference
                        || btnVideo.Enabled != m_client.HasVideo || m_sizeChanged)
                    {
                        m_sizeChanged = false;
                        m_lastMask = m_client.CommandMask;
                        m_destActive = ((ITelephonyApplication)m_client).DestinationActive;
                        m_recording = m_client.IsRecording;
                        EnableButtons(m_lastMask);
                    }
                    else if (m_acdConn is object && m_acdState != m_acdConn.CurrentState)
                    {
                        // Reached only when none of the values above changed. A differing ACD
                        // state alone reruns EnableButtons with the unchanged mask.
                        EnableButtons(m_lastMask);
                    }

                    // The user panel icon has three states in priority order: sharing, lost
                    // connection, then none. The current Image is checked before assigning, so
                    // each transition's side effects run once rather than on every tick.
                    if (m_client.SharingActive)
                    {
                        if (sbpUser.Image != bmpRtcA)
                        {
                            sbpUser.Image = bmpRtcA;
                            sbpUser.Invalidate();
                        }
                    }
                    else if (m_client.ConnectionLost)
                    {
                        if (sbpUser.Image != bmpWarning)
                        {
                            sbpUser.Image = bmpWarning;
                            sbpUser.Invalidate();
                            sbpUser.ToolTipText = Constants.Strings.GetString("CtiClient_MsgBox23");
                            Log("Form1:  Disable all IM indications with lost connection");
                            ElriNia.DeviceDescriptorList lst;
                            TorvoTix.QuickMessage.QMsgUser qmu;
                            // On the first tick that sees the lost connection, every USER-type
                            // device from GetDevices goes to m_client_IMUserLoggedOut, so every
                            // user's IM presence shows as logged out. One QMsgUser instance is
                            // reused, with only Name changed for each device.
                            lst = m_client.GetDevices();
                            qmu = new TorvoTix.QuickMessage.QMsgUser();
                            foreach (ElriNia.DeviceDescriptor tmpDevice in lst)
                            {
                                if (tmpDevice.DeviceType == ElriNia.DeviceTypes.USER)
                                {
                                    qmu.Name = tmpDevice.Number;
                                    m_client_IMUserLoggedOut(qmu);
                                }
                            }
                        }
                    }
                    else if (sbpUser.Image is object)
                    {
                        // A leftover image, either warning or sharing, means the previous state
                        // has ended. The image is cleared, and if chat is available the IM status
                        // is fetched again, replacing the logged-out marks set during the loss.
                        sbpUser.Image = null;
                        sbpUser.Invalidate();
                        if (m_client.CanChat)
                        {
                            Log("Form1:  Reinitialize IM status with restored connection");
                            GetInitialIMStatus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Both the message and the stack trace are logged, since this handler runs on
                // every tick and a single message would not show where it failed.
                Log("Form1.tmrCalls_Tick: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        // Introduced 3/4/2011 to give the impression that the image is refreshing.
        // The clipboard viewer doesn't appear to be happy unless it has something to display
        private void tmrClipboard_Tick(System.Object sender, System.EventArgs e)
        {
            try
            {
                // TmrClipboardPrescaler counts ticks, and the handler acts only on every 20th. The
                // counter is reset on reaching 20, so the action repeats at a steady one-in-twenty
                // rate.
                if (tmrClipboard.Enabled)
                {
                    // Refresh prescaler is 1 second (ideally)
                    if ((TmrClipboardPrescaler += 1) == 20)
                    {
                        TmrClipboardPrescaler = 0;

                        if (m_cbViewer is object)
                        {
                            if (m_cbViewer.Enabled)
                            {
                                // Turning the viewer off and back on is how the refresh is forced.
                                // A viewer that is currently disabled is left alone.
                                m_cbViewer.Enabled = false;
                                m_cbViewer.Enabled = true;
                            }
                        }
                        else
                        {
                            // With no viewer, the timer stops itself, so nothing further happens
                            // until it is started again.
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

        // Introduced 3/3/2011 to give a bit of a delay between higher priority tasks
        private void tmrDelay_Tick(System.Object sender, System.EventArgs e)
        {
            try
            {
                // One-shot: the first tick disables the timer, so tmrDelay.Enabled stays true only
                // until then.
                tmrDelay.Enabled = false;
            }
            catch (Exception ex)
            {
                Log("Form1.tmrDelay_Tick: " + ex.Message);
            }
        }
        private void tmrImStatus_Tick(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The timer is stopped first so it cannot fire again while presence is checked. It
                // is restarted only when presence is not ready, which makes this a retry loop that
                // ends once GetInitialIMStatus has been called. If an exception is thrown, the
                // timer stays stopped.
                tmrImStatus.Stop();
                if (m_client.PresenceReady)
                {
                    GetInitialIMStatus();
                }
                else
                {
                    tmrImStatus.Start();
                }
            }
            catch (Exception ex)
            {
                Log("Form1.tmrImStatus_Tick: " + ex.Message);
            }
        }
        private void tmrStatusBar_Tick(System.Object sender, System.EventArgs e)
        {
            DeviceDescriptor device;
            NightServiceModes mode;

            try
            {
                // 4/2/09 moved the date fieldto be more with the date
                sbpDate.Text = DateTime.Now.ToString();

                // Updates the status-bar texts on each tick and, while the window is not
                // minimized, lays out the panel widths.
                if (m_client is object)
                {
                    device = m_client.CurrentDevice;
                    if (device is object)
                    {
                        // DND and Forward states get their labels and any other state clears the
                        // panel. A null device leaves the previous text.
                        if (device.CurrentState == DeviceStates.DND)
                        {
                            sbpForward.Text = Constants.Strings.GetString("DoNotDisturb");
                        }
                        else if (device.CurrentState == DeviceStates.Forward)
                        {
                            sbpForward.Text = Constants.Strings.GetString("Forward");
                        }
                        else
                        {
                            sbpForward.Text = String.Empty;
                        }
                    }

                    // checkNight throttles the night-mode lookup. After a reset to 4 it counts 3,
                    // 2, 1, 0, -1, so CurrentNightMode is read on every fifth tick. A mode not
                    // matched below keeps the previous text, and Unknown clears it.
                    checkNight -= 1;
                    if (checkNight < 0)
                    {
                        mode = m_client.CurrentNightMode;
                        if (mode == NightServiceModes.Day)
                        {
                            sbpMode.Text = Constants.Strings.GetString("DayMode");
                        }
                        else if (mode == NightServiceModes.Day2)
                        {
                            sbpMode.Text = Constants.Strings.GetString("Day2Mode");
                        }
                        else if (mode == NightServiceModes.Midnight2)
                        {
                            sbpMode.Text = Constants.Strings.GetString("Midnight2Mode");
                        }
                        else if (mode == NightServiceModes.Midnight)
                        {
                            sbpMode.Text = Constants.Strings.GetString("MidnightMode");
                        }
                        else if (mode == NightServiceModes.Night)
                        {
                            sbpMode.Text = Constants.Strings.GetString("NightMode");
                        }
                        else if (mode == NightServiceModes.Night2)
                        {
                            sbpMode.Text = Constants.Strings.GetString("Night2Mode");
                        }
                        else if (mode == NightServiceModes.Rest)
                        {
                            sbpMode.Text = Constants.Strings.GetString("RestMode");
                        }
                        else if (mode == NightServiceModes.Rest2)
                        {
                            sbpMode.Text = Constants.Strings.GetString("Rest2Mode");
                        }
                        else if (mode == NightServiceModes.Unknown)
                        {
                            sbpMode.Text = "";
                        }
                        checkNight = 4;
                    }
                }

                int x;
                int colCount;

                if (_WindowState != FormWindowState.Minimized && cursorPos == 0)
                {
                    // colCount is how many panels still share the free width, and a non-empty user
                    // text adds one column. Each step divides the remaining width by colCount and
                    // then decrements it. Example: a strip 800 wide and 20 high with a 100-wide
                    // logo and user text set gives x = 680 / 6 = 113, and colCount becomes 5.
                    if (sbpUser.Text == string.Empty)
                    { colCount = 5; }
                    else
                    { colCount = 6; }

                    x = pnlStatusStrip.Width - (sbpLogo.Width + pnlStatusStrip.Height);
                    x = (int)(x / colCount--);

                    if (sbpDate.Text == string.Empty)
                    {
                        sbpDate.Width = x;
                    }
                    else
                    {
                        // sbpDate.Text was set just above from DateTime.Now, so this measured
                        // branch is the one taken: the text width plus 10 pixels of padding.
                        sbpDate.Width = Convert.ToInt32(sbGraphics.MeasureString(sbpDate.Text, sbpDate.Font).Width) + 10;
                    }

                    // Continuing the example with a 130-pixel date: x = (680 - 130) / 5 = 110, and
                    // colCount becomes 4.
                    x = pnlStatusStrip.Width - (sbpLogo.Width + pnlStatusStrip.Height + sbpDate.Width);
                    x = (int)(x / colCount--);

                    if (sbpUser.Text == string.Empty)
                    {
                        sbpUser.Width = x;
                    }
                    else
                    {
                        sbpUser.Width = Convert.ToInt32(sbGraphics.MeasureString(sbpUser.Text, sbpUser.Font).Width) + 10;
                    }
                    // The icon's width is added on top of the measured text so that both fit in
                    // the panel.
                    if ((sbpUser.Image is object))
                    {
                        sbpUser.Width += sbpUser.Image.Width;
                    }

                    x = pnlStatusStrip.Width - (sbpLogo.Width + pnlStatusStrip.Height + sbpDate.Width + sbpUser.Width);
                    x = (int)(x / colCount--);

                    // The voicemail panel shows something only with EnhancedVM or BelnetiaVM,
                    // access enabled and a handler present. A credential error takes priority and
                    // is shown in red with a tooltip. Otherwise a new-message count above zero is
                    // shown, and every other case clears the text.
                    if (m_client.EnhancedVM || m_client.BelnetiaVM)
                    {
                        if (m_client.CurSettings.EnhancedVMSettings.EnableAccess)
                        {
                            if (m_client.VmHandler is object)
                            {
                                if (m_client.VmHandler.InvalidBoxID || m_client.VmHandler.InvalidPassword)
                                {
                                    sbpVoicemail.ForeColor = Color.Red;
                                    sbpVoicemail.Text = Constants.Strings.GetString("VM_CREDS_ERROR");
                                    sbpVoicemail.ToolTipText = Constants.Strings.GetString("VM_CHECK_CREDS");
                                }
                                else if (m_client.VmHandler.NewMessagesCount > 0)
                                {
                                    sbpVoicemail.ForeColor = SystemColors.ActiveCaption;
                                    sbpVoicemail.Text = m_client.VmHandler.NewMessagesCount.ToString();
                                }
                                else
                                {
                                    sbpVoicemail.Text = string.Empty;
                                }
                            }
                            else
                            {
                                sbpVoicemail.Text = string.Empty;
                            }
                        }
                        else
                        {
                            sbpVoicemail.Text = string.Empty;
                        }
                    }
                    else
                    {
                        sbpVoicemail.Text = string.Empty;
                    }

                    // The panel is hidden with zero width only when its text is empty and its back
                    // colour is Transparent, so a coloured panel stays visible even without text.
                    // x and colCount are recomputed only when the panel is shown; a hidden panel
                    // leaves the width from the previous step.
                    if (sbpVoicemail.Text == string.Empty && sbpVoicemail.BackColor == Color.Transparent)
                    {
                        sbpVoicemail.Width = 0;
                        sbpVoicemail.Visible = false;
                        sbpVoicemail.ToolTipText = String.Empty;
                    }
                    else
                    {
                        sbpVoicemail.Visible = true;
                        sbpVoicemail.Width = Convert.ToInt32(sbGraphics.MeasureString(sbpVoicemail.Text, sbpVoicemail.Font).Width) + 10;
                        if ((sbpVoicemail.Image is object))
                        {
                            sbpVoicemail.Width += sbpVoicemail.Image.Width;
                        }

                        x = pnlStatusStrip.Width - (sbpLogo.Width + pnlStatusStrip.Height + sbpDate.Width + sbpUser.Width + sbpVoicemail.Width);
                        x = (int)(x / colCount--);
                    }

                    if (m_client.AllowAbandonedCallAlerts && m_client.CurSettings.AlertSettings.EnableAlerts)
                    {
                        if (m_client.AbandonedCallsCount > 0)
                        {
                            sbpAlerts.Text = m_client.AbandonedCallsCount.ToString();
                            // The alert icon blinks. Tag holds a bool that flips on each tick,
                            // alternating between images 1 and 0 of ilAlerts, so Tag must hold a
                            // bool before the first tick with abandoned calls.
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

                    if (sbpAlerts.Text == string.Empty)
                    {
                        sbpAlerts.Width = 0;
                        sbpAlerts.Visible = false;
                    }
                    else
                    {
                        sbpAlerts.Visible = true;
                        sbpAlerts.Width = Convert.ToInt32(sbGraphics.MeasureString(sbpAlerts.Text, sbpAlerts.Font).Width) + 10;
                        if ((sbpAlerts.Image is object))
                        {
                            sbpAlerts.Width += sbpAlerts.Image.Width;
                        }
                        x = pnlStatusStrip.Width - (sbpLogo.Width + pnlStatusStrip.Height + sbpDate.Width + sbpUser.Width + sbpVoicemail.Width + sbpAlerts.Width);
                        // colCount is not decremented here because this is the last division; in
                        // the example the counts used are 6, 5, 4, 3 and then 2 for sbpForward and
                        // sbpMode.
                        x = (int)(x / colCount);
                    }


                    // sbpForward takes the shared width when empty and its measured width when
                    // labelled.
                    if (sbpForward.Text == string.Empty)
                    {
                        sbpForward.Width = x;
                    }
                    else
                    {
                        sbpForward.Width = Convert.ToInt32(sbGraphics.MeasureString(sbpForward.Text, sbpForward.Font).Width) + 10;
                    }

                    // sbpMode gets all the width that is left, so it absorbs the rounding from the
                    // integer divisions.
                    x = pnlStatusStrip.Width - (sbpLogo.Width + pnlStatusStrip.Height + sbpDate.Width + sbpUser.Width + sbpVoicemail.Width + sbpAlerts.Width + sbpForward.Width);
                    sbpMode.Width = x;
                }
            }
            catch (Exception ex)
            {
                // Logs through LogUtil.Log directly rather than the form's Log method.
                LogUtil.Log("Form1.tmrStatusBar_Tick: " + ex.Message);
            }
        }
        private void tmrTrialPeriod_Tick(System.Object sender, System.EventArgs e)
        {
            DialogResult result;

            // The timer is disabled while the check runs, so further ticks cannot open a second
            // modal license dialog. It is re-enabled at the end, including after a logged
            // exception.
            tmrTrialPeriod.Enabled = false;
            try
            {
                // Action is needed only when the trial has expired and modGlobals.upgraded is
                // false.
                if (m_client.TrialPeriod.TrialPeriodExpired && !modGlobals.upgraded)
                {
                    CtiClientCommon.frmLicense f = new frmLicense();

                    result = f.ShowDialog(this);
                    // Any result other than OK ends the program: after the notice, ConfirmExit is
                    // set to false and the form closes. The early return skips re-enabling the
                    // timer, so the check does not run again during shutdown.
                    if (result != DialogResult.OK)
                    {
                        MessageBox.Show(this, Constants.Strings.GetString("Assist_MsgBox4"), Constants.Strings.GetString("TrialExpired"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ((ITelephonyApplication)m_client).ConfirmExit = false;
                        Close();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.tmrTrialPeriod_Tick: " + ex.Message);
            }

            tmrTrialPeriod.Enabled = true;
        }
        /// <summary>
        /// When a toolbar item becomes disabled, its background goes back to WhiteSmoke so an
        /// Orange hover highlight does not stay on it. Enabling an item leaves the colour as it is.
        /// A sender that is not a ToolStripItem is only logged.
        /// </summary>
        private void ToolStripButton_EnabledChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (sender is object)
                {
                    if (sender is ToolStripItem)
                    {
                        if (!((ToolStripItem)sender).Enabled)
                            ((ToolStripItem)sender).BackColor = Color.WhiteSmoke;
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
        /// Hover highlight: entering turns the button Orange, and leaving or releasing the mouse
        /// restores WhiteSmoke. The direct cast means these three handlers work only for
        /// ToolStripButton senders; any other sender throws and the event is only logged.
        /// </summary>
        private void ToolStripButton_MouseEnter(System.Object sender, System.EventArgs e)
        {
            try
            {
                ((ToolStripButton)sender).BackColor = Color.Orange;
            }
            catch (Exception ex)
            {
                Log("Form1.ToolStripButton_MouseEnter: " + ex.Message);
            }
        }
        private void ToolStripButton_MouseLeave(System.Object sender, System.EventArgs e)
        {
            try
            {
                ((ToolStripButton)sender).BackColor = Color.WhiteSmoke;
            }
            catch (Exception ex)
            {
                Log("Form1.ToolStripButton_MouseLeave: " + ex.Message);
            }
        }
        private void ToolStripButton_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                ((ToolStripButton)sender).BackColor = Color.WhiteSmoke;
            }
            catch (Exception ex)
            {
                Log("Form1.ToolStripButton_MouseUp: " + ex.Message);
            }
        }
        /// <summary>
        /// Same highlighting for drop-down buttons, cast to ToolStripDropDownButton.
        /// </summary>
        private void ToolStripDropDownButton_MouseEnter(System.Object sender, System.EventArgs e)
        {
            try
            {
                ((ToolStripDropDownButton)sender).BackColor = Color.Orange;
            }
            catch (Exception ex)
            {
                Log("Form1.ToolStripDropDownButton_MouseEnter: " + ex.Message);
            }
        }
        private void ToolStripDropDownButton_MouseLeave(System.Object sender, System.EventArgs e)
        {
            try
            {
                ((ToolStripDropDownButton)sender).BackColor = Color.WhiteSmoke;
            }
            catch (Exception ex)
            {
                Log("Form1.ToolStripDropDownButton_MouseLeave: " + ex.Message);
            }
        }
        private void ToolStripDropDownButton_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                ((ToolStripDropDownButton)sender).BackColor = Color.WhiteSmoke;
            }
            catch (Exception ex)
            {
                Log("Form1.ToolStripDropDownButton_MouseUp: " + ex.Message);
            }
        }
    }
}
