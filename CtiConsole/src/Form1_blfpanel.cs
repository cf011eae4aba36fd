/*
 * Button click handlers for the console form's call and feature buttons. Most of them hand one
 * action to m_client, sometimes after checking a button's Enabled state, a panel Tag or a client
 * flag. Each wraps its work in a try/catch that logs the exception message with the form and
 * handler name, so no exception leaves a handler. btnSwitch_Click is the one with an order that
 * matters: it shuts down the voicemail handler, switches the login mode, lays the form out again
 * for the new mode, and then starts voicemail again.
 */
using System;
using System.Drawing;
using System.Drawing.Text;

using System.Windows.Forms;
using System.Speech;
using System.Speech.Recognition;
using System.Speech.Synthesis;


using TorvoTix.UdpEvent;
using TorvoTix.Controls;
using CtiClientCommon;
using TorvoTix.Constants;
using TorvoTix.Directory;
using VelraLin;
using PresenceClient;
using PresenceCommon;
using ElriNia;

namespace CtiConsole
{
    public partial class Form1 : System.Windows.Forms.Form, IConsoleForm
    {
        /// <summary>
        /// The button's Tag carries the AppLink to launch. If the Tag is null or holds any other
        /// type, the click does nothing.
        /// </summary>
        private void btnXLMeeting_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (btnXLMeeting.Tag is AppLink)
                {
                    m_client.LaunchLink((AppLink)(btnXLMeeting.Tag));
                }
                return;
            }
            catch (Exception er)
            {
                Log("Form1.btnXLMeeting_Click: " + er.Message);
            }
        }

        /// <summary>
        /// Voice over and voice announce take no target here; m_client works out what they act on.
        /// </summary>
        private void btnVoiceOver_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.HandleVoiceOver();
            }
            catch (Exception er)
            {
                Log("Form1.btnVoiceOver_Click: " + er.Message);
            }
        }

        private void btnVAnnounce_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.HandleVoiceAnnounce();
                return;
            }
            catch (Exception er)
            {
                Log("Form1.btnVAnnounce_Click: " + er.Message);
            }
        }
        /// <summary>
        /// Transfer, Unpark, Camp, Park, Conference and Page all follow this pattern: each passes
        /// its own DestinationStates value to EnableDestination, and the rest of the action happens
        /// in the client.
        /// </summary>
        private void btnTransfer_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.TRANSFER);
            }
            catch (Exception er)
            {
                Log("Form1.btnTransfer_Click: " + er.Message);
            }
        }
        private void btnNote_Click(System.Object sender, System.EventArgs e)
        {
            CallTableEntry hisPanel;
            try
            {
                // A note is edited only while the active call panel is visible and its Tag is a
                // call entry. A Tag of another type makes the cast throw, which is caught and
                // logged.
                if (cpActive.Visible)
                {

                    hisPanel = (CallTableEntry)cpActive.Tag;

                    if (hisPanel != null)
                    {
                        // Entries that are not calls are ignored, so only a call can carry a note
                        // from this button.
                        if (hisPanel.IsCall)
                        {
                            m_client.EditNote(hisPanel);
                        }
                    }
                }


            }
            catch (Exception er)
            {
                Log("Form1.btnNote_Click: " + er.Message);
            }
        }
        private void btnWhiteboard_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowSharingWindow(null, RtcSessionType.WHITEBOARD);
            }
            catch (Exception er)
            {
                Log("Form1.btnWhiteboard_Click: " + er.Message);
            }
        }

        private void btnShare_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowSharingWindow(null, RtcSessionType.SHARE);
            }
            catch (Exception er)
            {
                Log("Form1.btnShare_Click: " + er.Message);
            }
        }

        private void btnVideo_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowVideoWindow(null, true);
            }
            catch (Exception er)
            {
                Log("Form1.btnVideo_Click: " + er.Message);
            }
        }

        private void btnVoiceMail_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Testing Enabled here makes the button's enabled state the gate for the transfer,
                // even when this handler is invoked some other way than a user click.
                if (btnVoiceMail.Enabled)
                {
                    m_client.TransferVoiceMail();
                }
            }
            catch (Exception er)
            {
                Log("Form1.btnVoiceMail_Click: " + er.Message);
            }
        }

        private void btnUnpark_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.UNPARK);
            }
            catch (Exception er)
            {
                Log("Form1.btnUnpark_Click: " + er.Message);
            }
        }

        private void btnValet_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // This tests the Park button's Enabled state, not this button's own, and passes an
                // empty string to ProcessPark.
                if (btnPark.Enabled)
                {
                    m_client.ProcessPark(String.Empty);
                }
                return;
            }
            catch (Exception er)
            {
                Log("Form1.btnValet_Click: " + er.Message);
            }
        }

        private void btnRecord_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Recording is toggled with false as the argument.
                m_client.ToggleRecording(false);
            }
            catch (Exception er)
            {
                Log("Form1.btnRecord_Click: " + er.Message);
            }
        }


        private void btnSwitch_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing happens unless the client reports that a login switch is possible.
                if (m_client.CanSwitchLogin)
                {
                    // The wait cursor is set and the form is refreshed, and DoEvents pumps pending
                    // messages, so the cursor actually repaints before the switch blocks the UI
                    // thread.
                    Cursor = Cursors.WaitCursor;
                    Refresh();
                    Application.DoEvents();
                    // The voicemail form is closed and the handler shut down before the mode
                    // changes, because it is started again below under the device that is current
                    // after the switch.
                    if (m_client.VmHandler != null)
                    {
                        m_client.VmHandler.CloseForm();
                        Log("Form1.btnSwitch_Click: VmHandler.CloseForm()");
                        m_client.VmHandler.Shutdown();
                    }
                    
                    // The form is relaid out only when SwitchLoginMode returns true. A failed
                    // switch leaves the layout and status bar as they were.
                    if (m_client.SwitchLoginMode())
                    {
                        if (m_client.CurrentDevice != null)
                        {
                            sbpUser.Text = m_client.CurrentDevice.Number;
                        }
                        // BLFs and buttons are laid out for the new mode before EnableButtons
                        // applies the client's current feature mask to them.
                        LayoutBlfs();
                        LayoutButtons();
                        if (m_client.CtiMode)
                        {
                            btnSwitch.Image = bmpCti;
                        }
                        else
                        {
                            btnSwitch.Image = bmpSoft;
                        }
                        // The phone menu shows only outside CTI mode and only when CurrentPbx,
                        // taken as an int, is below 6.
                        mnuPhone.Visible = ((m_client.CtiMode == false) && ((int)m_client.CurrentPbx < 6));
                        EnableButtons(m_client.CurrentMask);
                        if (!(m_client == null))
                        {
                            // A presence client is created again after a successful switch
                            // whenever presence is allowed.
                            if (m_client.PresenceAllowed)
                            {
                                m_client.CreatePresenceClient();
                            }
                        }
                    }
                    
                    // This restart runs whether or not the switch succeeded, so a failed switch
                    // still restarts voicemail. Without BelnetiaVM and without a current device,
                    // voicemail stays shut down.
                    if (m_client.VmHandler != null)
                    {
                        // BELNETIA voicemail logs in with the configured BELNETIA ID. Other voicemail logs
                        // in with the current device number. Both use the enhanced voicemail
                        // password.
                        if (m_client.BelnetiaVM == true)
                        {
                            m_client.VmHandler.Startup(m_client.CurSettings.BelnetiaVmSettings.BelnetiaID, m_client.CurSettings.EnhancedVMSettings.Password);
                        }
                        else if (m_client.CurrentDevice != null)
                        {
                            m_client.VmHandler.Startup(m_client.CurrentDevice.Number, m_client.CurSettings.EnhancedVMSettings.Password);
                        }
                    }

                    Cursor = Cursors.Default;
                    Refresh();
                }
            }
            catch (Exception er)
            {
                Log("Form1.btnSwitch_Click: " + er.Message);
            }
        }

        private void btnRedial_Click(object sender, System.EventArgs e)
        {

            // A null or empty last number means there is nothing to redial, and the click is
            // ignored.
            string strDial = m_client.LastDialedNumber;


            try
            {

                if (!(string.IsNullOrEmpty(strDial)))
                {

                    m_client.InitiateDial(strDial);
                }
            }
            catch (Exception er)
            {
                Log("Form1.btnRedial_Click: " + er.Message);
            }
        }

        private void CallPanelDoubleClick(object sender, System.EventArgs e)
        {
            CallPanel cpPanel;
            CallTableEntry hisPanel;

            try
            {
                // While tmrDelay is enabled, further double-clicks are dropped. The handler turns
                // the timer on before it processes the click, so a burst of double-clicks results
                // in a single ProcessEntryClick.
                if (tmrDelay.Enabled) return;
                tmrDelay.Enabled = true;

                cpPanel = (CallPanel)(sender);
                // An empty call panel has a null Tag, so the null check below skips it.
                hisPanel = (CallTableEntry)(cpPanel.Tag);

                if (hisPanel != null)
                {
                    m_client.ProcessEntryClick(hisPanel);
                }

            }
            catch (Exception er)
            {
                Log("Form1.CallPanelDoubleClick: " + er.Message);
            }
        }

        private void btnPhoneImage_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // This forwards to the phone menu handler with mnuPhone as the sender, so the
                // image button and the menu item behave the same.
                mnuPhone_Click(mnuPhone, e);
            }
            catch (Exception er)
            {
                Log("Form1.btnPhoneImage_Click: " + er.Message);
            }
        }

        private void btnPhoneMsg_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // An empty number is passed here. The right-click menu's phone message handler
                // passes the selected device's number instead.
                m_client.SendPhoneMessage(String.Empty);
            }
            catch (Exception er)
            {
                Log("Form1.btnPhoneMsg_Click: " + er.Message);
            }
        }

        private void btnDial_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (Exception er)
            {
                Log("Form1.btnDial_Click: " + er.Message);
            }
        }

        private void btnDrop_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (Exception er)
            {
                Log("Form1.btnDrop_Click: " + er.Message);
            }
        }

        private void btnCamp_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.CAMP);
            }
            catch (Exception er)
            {
                Log("Form1.btnCamp_Click: " + er.Message);
            }
        }

        private void btnPark_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.PARK);
            }
            catch (Exception er)
            {
                Log("Form1.btnPark_Click: " + er.Message);
            }
        }

        private void btnMakeRem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
            }
            catch (Exception er)
            {
                Log("Form1.btnMakeRem_Click: " + er.Message);
            }
        }

        private void btnOtherGrp_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (btnOtherGrp.Enabled)
                {
                    // Group pickup is called with true and only while this button is enabled.
                    m_client.GroupPickup(true);
                }
                return;
            }
            catch (Exception er)
            {
                Log("Form1.btnOtherGrp_Click: " + er.Message);
            }
        }

        private void btnConference_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.CONFERENCE);
            }
            catch (Exception er)
            {
                Log("Form1.btnConference_Click: " + er.Message);
            }
        }

        private void btnPage_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.PAGE);
            }
            catch (Exception er)
            {
                Log("Form1.btnPage_Click: " + er.Message);
            }
        }

        private void btnRedirect_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // HandleRedirect gets null, leaving the choice of target to the client.
                m_client.HandleRedirect(null);
            }
            catch (Exception er)
            {
                Log("Form1.btnRedirect_Click: " + er.Message);
            }
        }
    }
}
