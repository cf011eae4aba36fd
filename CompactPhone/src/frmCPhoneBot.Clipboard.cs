/*
 * The form keeps the headset button in step with the client's headset flag, cycles the clipboard
 * viewer off and on from a timer, and forwards two toolbar clicks to the client object.
 */
#region Namespace 

using System;
using System.Windows;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TorvoTix;
using Constants;
using CtiClientCommon;

#endregion

namespace CompactPhone
{
    public partial class frmCPhoneBot : Form, CtiClientCommon.IVideoWindow
    {
        #region .   Display Properities   .

        /// <summary>
        /// Sets the text of the headset button
        /// </summary>
        private void SetHeadsetText()
        {
            // When UseHeadset is true the button shows the handset image, label and tooltip,
            // otherwise the headset ones, so it always names the device opposite to the current
            // flag.
            if (m_client.UseHeadset)
            {
                btnHead.Image = CtiClientCommon.Properties.Resources.Handset32;
                btnHead.Text = Strings.GetString("Handset");
                btnHead.ToolTipText = Strings.GetString("AutoHandset");
            }
            else
            {
                btnHead.Image = CtiClientCommon.Properties.Resources.Headset32;
                btnHead.Text = Strings.GetString("Headset");
                btnHead.ToolTipText = Strings.GetString("AutoHeadset");
            }
        }
        #endregion

        #region .   Events Handlers   .

        /// <summary>
        /// Every 20th tick re-enables the clipboard viewer, or stops the timer when there is none
        /// </summary>
        private void tmrClipboard_Tick(Object sender, EventArgs e)
        {
            // Ignores a tick raised while the timer is stopped.
            if (tmrClipboard.Enabled)
            {
                // The prescaler counts ticks and is reset to zero each time it reaches 20, so the
                // body runs on ticks 20, 40 and so on.
                if (++TmrClipboardPrescaler == 20)
                {
                    TmrClipboardPrescaler = 0;
                    if (m_cbViewer != null)
                    {
                        // Only an already enabled viewer is cycled off and on; a disabled viewer
                        // stays disabled.
                        if (m_cbViewer.Enabled)
                        {
                            m_cbViewer.Enabled = false;
                            m_cbViewer.Enabled = true;
                        }
                    }
                    else
                    {
                        // With no viewer there is nothing to cycle, so the timer stops ticking.
                        tmrClipboard.Stop();
                    }
                }
            }
        }
        #endregion

        #region .   Button Actions    .
        private void btnCustomWindow_Click(Object sender, EventArgs e)
        {
            m_client.ToggleCustomWindow();
        }

        private void btnXLMeeting_Click(System.Object sender, System.EventArgs e)
        {
            // A null Tag or one of another type fails this check, so the click does nothing.
            if (btnXLMeeting.Tag is AppLink)
            {
                m_client.LaunchLink(btnXLMeeting.Tag as AppLink);
            }
        }
        #endregion

    }
}
