/*
 * Implements the console's main-window event handlers: context-menu actions on the selected
 * device, window loading and resizing, presence, instant-message and voicemail notifications, and
 * menu choices for busy-lamp (BLF) display and call handling. Device actions read CurrentDevice
 * and call into m_client. Call-menu actions read the CallTableEntry stored in m_curPanel.Tag.
 * Form1_Load runs first. It wires client and listener events, takes QMsg from the client, loads
 * images and sets m_loaded, which PresenceReadyEvent checks before it forces a refresh. Voicemail
 * set-up can be deferred through VmInitPending until presence reports ready. Notifications that
 * may come from other threads are marshalled to the UI thread first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CtiClientCommon;
using CtiClientCommon.Properties;
using Constants;
using Draterio.Windows.Forms.Common;
using Draterio.Windows.Forms.EntryLib;
using Microsoft.Win32;
using PresenceClient;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using ElriNia;
using WFLayout;


namespace CtiConsole
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form , CtiClientCommon.IConsoleForm
    {
        /// <summary>
        /// Starts a pickup for the selected device through the client, passing whether its device
        /// type is DEVTYPE_AEGIS. Nothing happens when no device is selected or its number is null
        /// or empty. Exceptions are logged with message and stack trace and are not rethrown, as in
        /// the other device menu handlers.
        /// </summary>
        private void cmPickup_Click(object sender, System.EventArgs e)
        {
            try
            {
                // CurrentDevice is read once into a local, so the null check and the later uses
                // all see the same descriptor.
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number))
                    {
                        // The boolean argument is computed at click time from the descriptor, not
                        // cached.
                        m_client.InitiatePickup(number, devDesc.DeviceType == DeviceTypes.DEVTYPE_AEGIS);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmPickup_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the presence editor for the contact whose phone number matches the selected
        /// device. It stops silently at each missing piece: no device, no matching contact, or no
        /// presence client. The voicemail handle it passes may be null; that case is only logged.
        /// </summary>
        private void cmPresence_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CurrentDevice != null)
                {
                    // The device number is the lookup key, so a device with no directory entry
                    // produces no editor.
                    ContactItem contact = m_client.FindContactByPhone(CurrentDevice.Number);
                    if (contact != null)
                    {
                        if (m_client.PresenceClient != null)
                        {
                            IVoiceMail ivm = null;
                            // With BELNETIA voicemail, a voicemail handle is only asked for while the
                            // voicemail device is signed in; if not, null is passed on.
                            if (m_client.BelnetiaVM)
                            {
                                // This branch dereferences VmHandler.VMDevice directly; if either
                                // is null the exception lands in the catch below and the editor is
                                // not opened.
                                if (m_client.VmHandler.VMDevice.VmIsSignedIn)
                                    ivm = m_client.CTIManager.GetIVM(CurrentDevice.Number);
                            }
                            else
                                ivm = m_client.CTIManager.GetIVM(CurrentDevice.Number);
                            // Both outcomes are logged with the device number, and EditUI is
                            // called either way, with or without a handle.
                            if (ivm == null)
                                Log(string.Format("Form1.cmPresence_Click() ivm {0} = null",
                                    CurrentDevice.Number));
                            else
                                Log(string.Format("Form1.cmPresence_Click() got ivm {0}",
                                    CurrentDevice.Number));

                            m_client.PresenceClient.EditUI(contact.UniqueID, ivm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmPresence_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Begins a quick message to the selected device's number through QMsg, which Form1_Load
        /// takes from the client. If QMsg was null at load, this call throws and the exception is
        /// only logged.
        /// </summary>
        private void cmQuick_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CurrentDevice != null)
                {
                    QMsg.BeginMessage (CurrentDevice.Number);
                }
            }
            catch (Exception ex)
            {
                Log ("Form1.cmQuick_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Redirect counterpart of cmPickup_Click, with the same guards on device and number; only
        /// the number is passed on.
        /// </summary>
        private void cmRedirect_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number))
                    {
                        // Whatever the client does with the number happens inside this try, so its
                        // failures are logged here as well.
                        m_client.InitiateRedirect(number);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmRedirect_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }
        private void cmRetrieveParkedCall_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Cancels the context menu before it appears whenever m_rtcActive is false, so its items
        /// can only be picked while that flag is set.
        /// </summary>
        private void cmRtc_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!m_rtcActive)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmRtc_Opening: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the sharing window for the selected number with the application-share session
        /// type. cmWhiteboard_Click makes the same call with the whiteboard type.
        /// </summary>
        private void cmShare_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number))
                    {
                        m_client.ShowSharingWindow(number, ElriNia.RtcSessionType.RTC_SESSION_TYPE_APPSHARE);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmShare_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void cmStationPark_Click(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Opens the video window only when the number is non-empty and the client reports
        /// HasVideo; otherwise the click does nothing.
        /// </summary>
        private void cmVideo_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number) && m_client.HasVideo)
                    {
                        m_client.ShowVideoWindow(number, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmVideo_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Uses the same contact lookup and voicemail-handle rule as cmPresence_Click, but lists
        /// the contact's future events instead of opening the editor. A change to the handle rule
        /// has to be made in both handlers.
        /// </summary>
        private void cmViewPresence_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (CurrentDevice != null)
                {
                    ContactItem contact = m_client.FindContactByPhone(CurrentDevice.Number);
                    if (contact != null)
                    {
                        if (m_client.PresenceClient != null)
                        {
                            IVoiceMail ivm = null;
                            if (m_client.BelnetiaVM)
                            {
                                if (m_client.VmHandler.VMDevice.VmIsSignedIn)
                                    ivm = m_client.CTIManager.GetIVM(CurrentDevice.Number);
                            }
                            else
                                ivm = m_client.CTIManager.GetIVM(CurrentDevice.Number);
                            if (ivm == null)
                                Log(string.Format("Form1.cmViewPresence_Click() ivm {0} = null",
                                    CurrentDevice.Number));
                            else
                                Log(string.Format("Form1.cmViewPresence_Click() got ivm {0}",
                                    CurrentDevice.Number));
                            m_client.PresenceClient.ListFutureEvents(contact.UniqueID, ivm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmViewPresence_Click: " + ex.Message);
            }

        }
        /// <summary>
        /// Chooses between dialling and transferring based on whether the client has an active
        /// call, so the same menu item acts on a call already in progress.
        /// </summary>
        private void cmVoiceMail_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number))
                    {
                        if (m_client.ActiveCall == null)
                        {
                            // With ActiveCall null there is nothing to transfer, so voicemail for
                            // the number is dialled instead.
                            m_client.VoiceMailDial(number);
                        }
                        else
                        {
                            m_client.VoiceMailTransfer(number);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmVoiceMail_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts a voice-over to the selected number, with the same device and number guards as
        /// the other device actions.
        /// </summary>
        private void cmVoiceOver_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number))
                    {
                        m_client.InitiateVoiceOver(number);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmVoiceOver_Click: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Same flow as cmShare_Click, using the whiteboard session type.
        /// </summary>
        private void cmWhiteboard_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor devDesc = CurrentDevice;
                if (devDesc != null)
                {
                    string number = devDesc.Number;
                    if (!string.IsNullOrEmpty(number))
                    {
                        m_client.ShowSharingWindow(number, ElriNia.RtcSessionType.RTC_SESSION_TYPE_WHITEBOARD);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.cmWhiteboard_Click: " + ex.Message);
                Log(ex.StackTrace);
            }

        }

        /// <summary>
        /// Passes true to StartTransfer; cmXfrSup_Click passes false for the other transfer mode.
        /// Only the exception message is logged.
        /// </summary>
        private void cmXfrBlind_Click(object sender, System.EventArgs e)
        {
            try
            {
                StartTransfer(true);
            }
            catch (Exception ex)
            {
                Log("Form1.cmXfrBlind_Click: " + ex.Message);
            }
        }

        private void cmXfrSup_Click(object sender, System.EventArgs e)
        {
            try
            {
                StartTransfer(false);
            }
            catch (Exception ex)
            {
                Log("Form1.cmXfrSup_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Repaints the orbit flow panel after each scroll step so its contents are redrawn at the
        /// new offset.
        /// </summary>
        private void flpOrbits_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            try
            {
                flpOrbits.Refresh();
            }
            catch (Exception ex)
            {
                LogUtil.Log("flpOrbits_Scroll: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Keeps the orbit strip one row high: 25 pixels, plus the system horizontal-scrollbar
        /// height when flpOrbits shows one (for example 25 + 17 = 42 with a 17-pixel bar). Nothing
        /// changes while pnlOrbits has zero width or height.
        /// </summary>
        private void flpOrbits_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (pnlOrbits.Height > 0 && pnlOrbits.Width > 0)
                {
                    if (flpOrbits.HorizontalScroll.Visible)
                    {
                        // hide/show scrollbars as needed 
                        pnlOrbits.Height = 25 + SystemInformation.HorizontalScrollBarHeight;
                        // The flow panel is matched to the outer panel's new height so the
                        // scrollbar falls inside the visible area.
                        flpOrbits.Height = pnlOrbits.Height;
                        if (flpOrbits.VerticalScroll.Visible)
                        {
                            // Hiding and re-showing makes the panel lay itself out again at the
                            // new height, so it recalculates whether the vertical scrollbar is
                            // still needed.
                            flpOrbits.Hide();
                            flpOrbits.Show();
                        }
                    }
                    else
                        pnlOrbits.Height = 25;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("flpOrbits_SizeChanged: {0}", ex.Message);
            }
        }
        /// <summary>
        /// One-time set-up when the form loads: menus follow the client's capabilities, client and
        /// listener events are subscribed, images are loaded, timers are started and m_loaded is
        /// set. The whole body is one try, so an exception at any step skips every later step and
        /// is only logged.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            try
            {
                // from OptionsForm can change Pbx in the middle of a session
                InitForm();
                exitDo = false;
                cpActive.ContextMenuStrip = cmCalls;
                // Records the active-call panel's designer height before the panel is hidden
                // further down.
                minActHeight = cpActive.Height;

                if (m_client != null)
                {
                    // must check Mask since these menu items were inherited from TAPIConsole
                    mnuMessage.Enabled = m_client.IsAttendant && (m_client.QuickMessageServer != null);
                    mnuPhoneMsg.Enabled = m_client.IsAttendant && (m_client.CTIManager != null);
                    if (m_client.CTIManager != null)
                    {
                        // ServerTimeOffset is local time minus server time in whole seconds. For
                        // example, local 10:00:05 against server 10:00:00 gives 5, and a server
                        // that runs ahead gives a negative value. Convert.ToInt32 rounds
                        // fractional seconds to the nearest integer.
                        ServerTimeOffset = Convert.ToInt32(System.DateTime.Now.Subtract(m_client.CTIManager.ServerTime).TotalSeconds);
                    }
                    // The items are shown only when enabled, so a non-attendant or a missing
                    // server hides them rather than greying them out.
                    mnuMessage.Visible = mnuMessage.Enabled;
                    mnuPhoneMsg.Visible = mnuPhoneMsg.Enabled;

                    // Relies on PbxType ordering: only values below KEYSYSTEM get the links menu.
                    // Links are not populated when IsJapan is set, and the item is disabled
                    // whenever it ends up with no entries.
                    if (m_client.CurrentPbx < PbxType.KEYSYSTEM)
                    {
                        if (!m_client.IsJapan)
                        {
                            m_client.PopulateLinks(mnuLinks, this.Text);
                        }
                        mnuLinks.Enabled = (mnuLinks.DropDownItems.Count > 0);
                    }

                    // The phone menu appears only outside CTI mode and only for PBX types below
                    // KEYSYSTEM.
                    mnuPhone.Visible = !m_client.CtiMode && m_client.CurrentPbx < PbxType.KEYSYSTEM;
                    SetHeadsetText();
                    // Evaluates as !EnableSvc || (PresenceClient != null && Ready). The voicemail
                    // handler starts now if the service is off or presence is already ready;
                    // otherwise VmInitPending leaves the start to PresenceReadyEvent.
                    if (!m_client.CygnusSettings.EnableSvc || m_client.PresenceClient != null && m_client.PresenceClient.Ready)
                        InitVmHandler();
                    else
                        VmInitPending = true;

                    mnuColorSelection.Visible = m_client.AllowCustomColors;
                }

                cpActive.Visible = false;

                // All call buttons start disabled; the client's real command mask is applied later
                // in this method, once its events are wired.
                EnableButtons(TelephonyFeatures.MASK_NONE);

                // At the usual 96 dpi nothing changes. Above 100 (for example 120), dpiGt100 is
                // set and btnValet takes the height of a newly created default Button.
                float dpiX = CreateGraphics().DpiX;
                if (dpiX > 100)
                {
                    dpiGt100 = true;
                    Button temp = new Button();
                    btnValet.Height = temp.Height;
                }
                // In this branch the assignment is always false, so the links menu is hidden.
                // ApplyButtons runs only for type B or for PBX types at or above KEYSYSTEM, and
                // never when IsJapan is set.
                if (m_client.IsJapan)
                {
                    mnuLinks.Visible = !m_client.IsJapan;

                }
                else if (m_client.IsTypeB || m_client.CurrentPbx >= TorvoTix.Directory.PbxType.KEYSYSTEM)
                {
                    ApplyButtons();
                }

                QMsg = m_client.QuickMessageProcessing;
                if (QMsg == null)
                {
                    m_client.Log("QuickMessage Client not active!");
                }
                else
                {
                    // stash QMClient handlers for removal
                    MsgReceiveHandler = new MessageReceivedEvent(m_QMsgClient_MsgReceived);
                    MsgReplyHandler = new MessageReplyEvent(m_QMsgClient_ReplyReceived);
                    QMsg.MessageListener.MsgReceived += MsgReceiveHandler;
                    QMsg.MessageListener.ReplyReceived += MsgReplyHandler;
                }
                if (m_client.CompanyListener != null)
                {
                    // One ContactChanged handler serves up to three directory listeners; any
                    // listener that is null is skipped.
                    m_client.CompanyListener.EntryChanged += new EntryChangedEvent(ContactChanged);
                }
                if (m_client.ContactsListener != null)
                {
                    m_client.ContactsListener.EntryChanged += new EntryChangedEvent(ContactChanged);
                }
                if (m_client.PrivateListener != null)
                {
                    m_client.PrivateListener.EntryChanged += new EntryChangedEvent(ContactChanged);
                }
                if (m_client.CurrentDevice != null)
                {
                    sbpUser.Text = m_client.CurrentDevice.Number;
                }

                // From here on, the client can call RemoveCallEntry and EnableButtons on this
                // form.
                m_client.RemoveCallEntry += new RemoveCallEntryEvent(RemoveCallEntry) ;
                m_client.EnableButtons += new EnableCommandsEvent(EnableButtons);

                // The alert panel is flagged in its Tag and the status-bar and call timers start.
                // tmrCalls gets its 500 ms interval only after the later subscriptions.
                sbpAlerts.Tag = true;
                tmrStatusBar.Enabled = true;
                tmrCalls.Enabled = true;

                // load the image button images (CTI-2606/CTI-1130)
                try
                {
                    // The inner try means a missing or bad image resource is logged and the rest
                    // of Load still runs.
                    Bitmap tempBmp;
                    imgRecord = new Bitmap(CtiClientCommon.Properties.Resources.record);
                    // The resource is rescaled to 32x32 only when its width differs; the top-left
                    // pixel of the scaled copy is then used as the transparent colour.
                    if (imgRecord.Width != 32)
                    {
                        tempBmp = new Bitmap(imgRecord, new Size(32, 32));
                        tempBmp.MakeTransparent(tempBmp.GetPixel(0, 0));
                        imgRecord = tempBmp;
                    }
                    imgRecStop = new Bitmap(CtiClientCommon.Properties.Resources.Stop_Record_32);
                    if (imgRecStop.Width != 32)
                    {
                        imgRecStop = new Bitmap(imgRecStop, new Size(32, 32));
                    }

                    // An image already set on btnRecord takes precedence over the loaded resource.
                    if (btnRecord.Image != null)
                    {
                        imgRecord = btnRecord.Image;
                    }

                    // The icon is made transparent from its top-left pixel before being scaled to
                    // 24x24, so the key colour comes from unscaled pixels. The warning icon below
                    // follows the same order at 16x16.
                    tempBmp = new Bitmap(CtiClientCommon.Properties.Resources.Encrypt);
                    tempBmp.MakeTransparent(tempBmp.GetPixel(0, 0));
                    tempBmp = new Bitmap(tempBmp, new Size(24, 24));
                    imgEncrypt = tempBmp;

                    bmpCti = new Bitmap(CtiClientCommon.Properties.Resources.Cti_Soft);
                    bmpSoft = new Bitmap(CtiClientCommon.Properties.Resources.Soft_Cti);

                    bmpWarning = new Bitmap(CtiClientCommon.Properties.Resources.warning);
                    bmpWarning.MakeTransparent(bmpWarning.GetPixel(0, 0));
                    // SR-18325: stretching on warning image
                    bmpWarning = new Bitmap(bmpWarning, new Size(16, 16));

                    // BEGIN CTI 2825 LEGACY_UBSD_LOOK
                    if (m_client.IsTypeB)
                    {
                        // Both styles use the same B_Rtc image. Type B uses the 24-pixel RTC image
                        // as it is, while the other style scales the 32-pixel one to 24x24; the
                        // two button images also differ.
                        bmpRtc = new Bitmap(CtiClientCommon.Properties.Resources.B_Rtc);
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_24);
                        btnPhoneImage.Image = CtiClientCommon.Properties.Resources.PhoneImageUBSD;
                        btnCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowUBSD;
                    }
                    else
                    {
                        bmpRtc = new Bitmap(CtiClientCommon.Properties.Resources.B_Rtc);
                        bmpRtcA = new Bitmap(CtiClientCommon.Properties.Resources.RTC_Session_321, new Size(24, 24));
                        btnPhoneImage.Image = CtiClientCommon.Properties.Resources._32px;
                        btnCustomWindow.Image = CtiClientCommon.Properties.Resources.CustomWindowBSSD;
                    }

                }
                catch (Exception ex)
                {
                    LogUtil.Log("Record Image Load Error: " + ex.Message);
                }

                // m_loaded is set before the BLFs are laid out and before PresenceReadyEvent is
                // subscribed; that handler forces a refresh only once this flag is true.
                m_loaded = true;
                LayoutBlfs(); 
                tmrImStatus.Start();

                m_client.BlfChange += new DeviceChangeEvent(BlfChange);
                m_client.IMUserLoggedIn += new QMUserLoggedInEvent(m_client_IMUserLoggedIn);
                m_client.IMUserLoggedOut += new QMUserLoggedOutEvent(m_client_IMUserLoggedOut);
                m_client.PresenceReadyEvent += new VoidEventHandler(PresenceReadyEvent);

                tmrCalls.Interval = 500;
                // Replaces the earlier MASK_NONE with the client's current command mask now that
                // the handlers are in place.
                EnableButtons(m_client.CommandMask);
                LayoutButtons();
                cmViewPresence.Text = Strings.GetString("PresenceViewEvents");
                if (m_client != null && m_client.PresenceAllowed)
                {
                    // The presence client is created only when presence is allowed, and the
                    // presence menu items are shown with it.
                    m_client.CreatePresenceClient();
                    cmPresence.Visible = true;
                    cmViewPresence.Visible = true;
                    m_acdConn = m_client.AcdConnection;
                    // The ACD button image is sized to match the presence button image, or 24x24
                    // if that button has none. The first image in ilAcd is used with the
                    // logged-out tooltip, and the same text is copied to the agent label.
                    if (btnPresence.Image != null)
                    {
                        m_acdSize = btnPresence.Image.Size;
                    }
                    else
                    {
                        m_acdSize = new Size(24, 24);
                    }
                    btnAcd.Image = new Bitmap(ilAcd.Images[0], m_acdSize);
                    btnAcd.ToolTipText = Constants.Strings.GetString("AcdLoggedOut");
                    lblAgent.Text = btnAcd.ToolTipText;
                    lblAgent.Visible = true;
                }
                else
                {
                    // Without presence, every agent and ACD element and both monitor menus are
                    // hidden.
                    cmPresence.Visible = false;
                    cmViewPresence.Visible = false;
                    tsAgent.Visible = false;
                    btnAcd.Visible = false;
                    pnlAgentButton.Visible = false;
                    lblAgent.Visible = false;
                    mnuAgentMon.Visible = false;
                    mnuQueueMon.Visible = false;
                }

                // Switching TopMost on and then off raises the window above the others once
                // without leaving it pinned on top.
                TopMost = true;
                Log("Form1.Load TopMost = true");
                TopMost = false;
                Log("Form1.Load TopMost = false");

                // The test skips only versions with major 5 or lower and minor 0, such as 5.0 or
                // 4.0; 5.1 and 6.0 subscribe. A failure to subscribe is swallowed.
                if (Environment.OSVersion.Version.Major > 5 ||
                    Environment.OSVersion.Version.Minor > 0)
                {
                    try
                    {
                        SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
                    }
                    catch
                    {
                        // Vista issue
                    }
                }

                // set appropriate blf display styles
                switch (m_client.BlfView)
                {
                    // Any BlfView other than Profile or Small checks the classic item.
                    case ElLabelEx.DisplayFormats.Profile:
                        mnuBlfProfile.Checked = true;
                        break;
                    case ElLabelEx.DisplayFormats.Small:
                        mnuBlfSmall.Checked = true;
                        break;
                    default:
                        mnuBlfClassic.Checked = true;
                        break;
                }
                switch (m_client.PresenceAnimationStyle)
                {
                    // Only Burst and Wipe set check marks; any other style leaves both items as
                    // they were.
                    case PresenceCommon.PresenceAnimationStyles.Burst:
                        mnuWipe.Checked = false;
                        mnuBurst.Checked = true;
                        break;
                    case PresenceCommon.PresenceAnimationStyles.Wipe:
                        mnuWipe.Checked = true;
                        mnuBurst.Checked = false;
                        break;
                }
                // Saves the form's bounds as they stand at the end of loading.
                frmRectangle = this.Bounds;

            }
            catch (Exception er)
            {
                Log("Form1_Load: " + er.Message);
            }
        }

        /// <summary>
        /// Raised when presence becomes ready, possibly on another thread; Invoke re-enters on the
        /// UI thread and blocks the caller until it finishes. It completes any deferred voicemail
        /// set-up, then, if the form is visible and loaded, schedules a forced presence refresh
        /// five seconds later.
        /// </summary>
        private void PresenceReadyEvent()
        {
            if (this.InvokeRequired)
            {
                Invoke(new VoidEventHandler(PresenceReadyEvent));
                return;
            }
            Log("Form1.PresenceReadyEvent");
            if (VmInitPending)
            {
                InitVmHandler();
                // The flag is cleared after set-up so a later ready event does not start the
                // handler again.
                VmInitPending = false;
            }
            if (Visible && m_loaded)
            {
                Log("PresenceReadyEvent: Force Presence update");
                try
                {
                    // prevent race condition when form was invisible
                    if (tmrPresence == null)
                    {
                        // The timer is created once, added to the form's components container and
                        // reused by later ready events.
                        tmrPresence = new System.Windows.Forms.Timer(this.components);
                        tmrPresence.Interval = 5000;
                        tmrPresence.Tick += new System.EventHandler(tmrPresence_Tick);
                    }
                    tmrPresence.Start();
                }
                catch (Exception ex)
                {
                    Log("Form1.PresenceReady Error: " + ex.Message);
                    // If the timer cannot be set up, the refresh runs at once instead of after the
                    // delay.
                    tmrPresence_Tick(tmrPresence, EventArgs.Empty);
                }
            }

        }

        /// <summary>
        /// Acts as a one-shot timer. It stops the timer first, inside its own try so a failure
        /// there cannot block the update, then passes every presence contact item to UpdatePresence
        /// with true.
        /// </summary>
        private void tmrPresence_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (tmrPresence != null)
                    tmrPresence.Stop();
            }
            catch
            {
            }
            Log("tmrPresence_Tick: Force new BLF's via LayoutBlfs");
            // Reads the item list straight from m_client.PresenceClient at the moment the tick
            // fires.
            UpdatePresence(m_client.PresenceClient.PresenceContactItems, true);
        }

        /// <summary>
        /// Handles the end of a voicemail message: clears vmTransferPending and removes the panel
        /// highlight and tooltip. BeginInvoke queues the work without blocking the raising thread,
        /// whereas the IM handlers below wait through Invoke.
        /// </summary>
        private void VmHandler_VmMessageEnd()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new VoidEventHandler(VmHandler_VmMessageEnd));
                    return;
                }

                vmTransferPending = false;
                sbpVoicemail.BackColor = Color.Transparent;
                sbpVoicemail.ToolTipText = string.Empty;
            }
            catch (Exception ex)
            {
                Log("Form1.VmHandler_VmMessageEnd: " + ex.Message);
            }
        }

        /// <summary>
        /// Highlights the voicemail panel in ActiveVmColor and shows callerInfo as its tooltip
        /// until VmHandler_VmMessageEnd clears both.
        /// </summary>
        private void VmHandler_VmMessageBegin(string callerInfo)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    BeginInvoke(new VmStringEvent(VmHandler_VmMessageBegin), callerInfo);
                    return;
                }
                sbpVoicemail.BackColor = ActiveVmColor;
                sbpVoicemail.ToolTipText = callerInfo;
            }
            catch (Exception ex)
            {
                Log("Form1.VmHandler_VmMessageBegin: " + ex.Message);
            }
        }

        /// <summary>
        /// Matches user.Name as a phone number against the contacts and tells each BLFPanel in
        /// m_blfPanels that this contact is offline for IM. Other entries in the list are skipped,
        /// and nothing happens if no contact matches.
        /// </summary>
        private void m_client_IMUserLoggedOut(TorvoTix.QuickMessage.QMsgUser user)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new QMUserLoggedOutEvent(m_client_IMUserLoggedOut), new object[] { user });
                return;
            }
            try
            {
                // locate contact
                ContactItem contact = this.m_client.FindContactByPhone(user.Name);
                // Without a matching contact no panel can show this user, so the loop is skipped.
                if (contact != null)
                {
                    // notify BLF's
                    for (int i = 0; i < m_blfPanels.Count; i++)
                    {
                        if (m_blfPanels[i] is BLFPanel)
                        {
                            ((BLFPanel)this.m_blfPanels[i]).UpdateIMStatus(contact, false);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.m_client_IMUserLoggedOut: " + er.Message);
            }
        }

        /// <summary>
        /// Login counterpart of the handler above, with the same contact lookup and panel loop.
        /// </summary>
        private void m_client_IMUserLoggedIn(TorvoTix.QuickMessage.QMsgUser user)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new QMUserLoggedInEvent(m_client_IMUserLoggedIn), new object[] { user });
                return;
            }
            try
            {
                // The console's own device is ignored; the comparison is ordinal and
                // case-sensitive between the device number and user.Name.
                if (m_client.CurrentDevice.Number.Equals(user.Name) == false)
                {
                    // locate contact
                    ContactItem contact = this.m_client.FindContactByPhone(user.Name);
                    if (contact != null)
                    {
                        // notify BLF's
                        for (int i = 0; i < m_blfPanels.Count; i++)
                        {
                            // The status passed is true only when EnhancedChat is on and the
                            // client can send a chat invite to the contact's number; otherwise
                            // false is passed, as for a logged-out user.
                            if (m_blfPanels[i] is BLFPanel)
                            {
                                ((BLFPanel)this.m_blfPanels[i]).UpdateIMStatus(contact, (m_client.EnhancedChat && m_client.CanChatInvite(contact.Number)));
                            }
                        }
                    }
                }
            }
            catch (Exception er)
            {
                Log("Form1.m_client_IMUserLoggedIn: " + er.Message);
            }
        }

        /// <summary>
        /// On each resize that leaves the form not minimized, it first restores saved placement if
        /// the form was last minimized. It then re-anchors the header panels to the right edge and
        /// decides which toolbar buttons fit and whether btnMore is needed. Finally it sets
        /// m_sizeChanged.
        /// </summary>
        private void Form1_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.WindowState != FormWindowState.Minimized)
                {
                    // _WindowState holds the last recorded state, so restoration happens only on
                    // the first resize after a minimize.
                    if (_WindowState == FormWindowState.Minimized)
                    {
                        //Restore pre window state and position
                        _WindowState = _PreviousWindowState;
                        if (_WindowState == FormWindowState.Normal)
                        {
                            this.Location = _Location;
                            this.Size = _Size;
                        }
                        else
                        {
                            // adjust to the current screen, starting on the main screen instead of the last (possibly lost) position
                            this.Location = Screen.FromControl(this).Bounds.Location;
                            // For a non-normal previous state the form moves to the origin of the
                            // screen it is on and fills the working area less 2 pixels in height;
                            // for example, a 1920x1040 working area gives 1920x1038.
                            this.Size = new Size(Screen.GetWorkingArea(this).Size.Width, Screen.GetWorkingArea(this).Height - 2);
                        }
                    }

                    // Layout is suspended while panels and buttons move, then resumed before the
                    // repaint.
                    SuspendLayout();
                    pnlHeaderButtons.Top = gripSize;
                    // Header buttons sit gripSize from the top and right edges; the agent panel
                    // sits 3 pixels to their left.
                    pnlHeaderButtons.Left = this.Width - (pnlHeaderButtons.Width + gripSize);
                    pnlAgent.Left = pnlHeaderButtons.Left - (pnlAgent.Width + 3);
					if (pnlAgent.Visible)
					{
						pnlAgent.Top = 0;
										Log($"Form1_SizeChanged:  Agent panel visible at {pnlAgent.Location.ToString()} with size {pnlAgent.Size.ToString()} and parent client size {pnlAgent.Parent.ClientSize.ToString()}");
					}
					else
					{
						Log($"Form1_SizeChanged:  Agent panel is not visible");
                    }
                    int i;
                    int total = 0;
                    int width = this.tsButtons.Width;
                    int extra;
                    // extra is the toolbar width minus one and a half btnMore widths; for example,
                    // a 400-pixel toolbar with a 40-pixel btnMore gives 340.
                    extra = (int)((width - (btnMore.Width * 1.5)));
                    btnMore.Visible = false;
                    
                    // The running total includes each item's width, btnMore's included. With
                    // widths 100, 120 and 130 and extra 340, the totals are 100, 220 and 350: the
                    // first two items show and the third hides. Because the total only grows,
                    // every item after the first hidden one is also hidden. btnMore appears if any
                    // hidden item is enabled.
                    for (i = 0; i < this.tsButtons.Items.Count; i++)
                    {
                        total += tsButtons.Items[i].Width;
                        
                        if (tsButtons.Items[i] != this.btnMore)
                        {
                            if (total < extra)
                            {
                                tsButtons.Items[i].Visible = true;
                                // btnHead's Tag records whether it fit: true when shown on the
                                // toolbar, null when hidden.
                                if(tsButtons.Items[i] == this.btnHead)
                                {
                                    tsButtons.Items[i].Tag = true;
                                }
                            }
                            else
                            {
                                tsButtons.Items[i].Visible = false;

                                if (tsButtons.Items[i] == this.btnHead)
                                {
                                    tsButtons.Items[i].Tag = null;
                                }
                                if (tsButtons.Items[i].Enabled)
                                {
                                    btnMore.Visible = true;
                                }

                            }
                        }
                    }
                    tsButtons.Refresh();
                    ResumeLayout();
                    Refresh();
                    m_sizeChanged = true;
                }
            }
            catch (Exception er)
            {
                Log("Form1_SizeChanged: " + er.Message);
            }
        }

        /// <summary>
        /// Shows the abandoned-calls list, brings it to the front and clears the abandoned-call
        /// alert.
        /// </summary>
        private void mnuAbandonedCalls_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowAbandonedCallsList();
                m_client.AbandonedCallsForm.BringToFront();
                m_client.RemoveAlert(Constants.NotifyType.NOTIFY_TYPE_ABANDONEDCALL);
            }
            catch (Exception ex)
            {
                Log("Form1.mnuAbandonedCalls_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the agent monitor only over a connected ACD connection; otherwise it disables the
        /// menu item, and nothing in this handler re-enables it.
        /// </summary>
        private void mnuAgentMon_Click(object sender, EventArgs e)
        {
            if (m_acdConn != null && m_acdConn.IsConnected)
            {
                m_acdConn.ShowAgentMonitor();
            }
            else
            {
                mnuAgentMon.Enabled = false;
            }
        }

        /// <summary>
        /// One of three mutually exclusive BLF format items. It acts only when the clicked item
        /// ends up checked, and then unchecks the other two. With a presence client it stores the
        /// format in BlfView, rebuilds the BLF layout and resends the current presence items;
        /// without one, only the check marks change.
        /// </summary>
        private void mnuBlfSmall_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (((ToolStripMenuItem)sender).Checked)
                {

                    mnuBlfClassic.Checked = false;
                    mnuBlfProfile.Checked = false;
                    if (m_client.PresenceClient != null)
                    {
                        m_client.BlfView = ElLabelEx.DisplayFormats.Small;
                        LayoutBlfs();
                        UpdatePresence(m_client.PresenceClient.PresenceContactItems);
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
            try
            {
                if (((ToolStripMenuItem)sender).Checked)
                {
                    mnuBlfSmall.Checked = false;
                    mnuBlfProfile.Checked = false;
                    if (m_client.PresenceClient != null)
                    {
                        // The classic menu item maps to the TwoLine display format.
                        m_client.BlfView = ElLabelEx.DisplayFormats.TwoLine;
                        LayoutBlfs();
                        UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuBlfClassic_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Profile variant of the same pattern, with the same unchecking and refresh steps.
        /// </summary>
        private void mnuBlfProfile_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (((ToolStripMenuItem)sender).Checked)
                {
                    mnuBlfClassic.Checked = false;
                    mnuBlfSmall.Checked = false;
                    if (m_client.PresenceClient != null)
                    {
                        m_client.BlfView = ElLabelEx.DisplayFormats.Profile;
                        LayoutBlfs();
                        UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuBlfRight_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Selects the burst animation. It unchecks Wipe, stores the style, rebuilds the BLFs and
        /// resends the presence items, but only when a presence client exists.
        /// </summary>
        private void mnuBurst_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (((ToolStripMenuItem)sender).Checked)
                {
                    mnuWipe.Checked = false;
                    if (m_client.PresenceClient != null)
                    {
                        m_client.PresenceAnimationStyle = PresenceCommon.PresenceAnimationStyles.Burst;
                        LayoutBlfs();
                        UpdatePresence(m_client.PresenceClient.PresenceContactItems);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuBurst_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// After the call log is shown, the buttons are invalidated so they repaint.
        /// </summary>
        private void mnuCallLog_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowCallLog();
                InvalidateButtons();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallLog_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Expects m_curPanel.Tag to hold a CallTableEntry; a Tag of another type throws
        /// InvalidCastException, which is logged. The note editor opens only for entries where
        /// IsCall is true.
        /// </summary>
        private void mnuCallNote_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry entry = (CallTableEntry)m_curPanel.Tag;
                    if (entry != null)
                    {
                        if (entry.IsCall)
                        {
                            m_client.EditNote(entry);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallNote_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Redirect is offered only while the entry's first call is RINGING; in any other state, or
        /// with no first call, the click does nothing.
        /// </summary>
        private void mnuCallRedir_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry entry = (CallTableEntry)m_curPanel.Tag;
                    if (entry != null && entry.FirstCall != null)
                    {
                        if (entry.FirstCall.State == CallStates.RINGING)
                        {
                            m_client.HandleRedirect(entry);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuCallRedir_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Same guards as mnuCallRedir_Click, but passes true as the second argument to
        /// HandleRedirect.
        /// </summary>
        private void mnuRedirectVM_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_curPanel != null)
                {
                    CallTableEntry entry = (CallTableEntry)m_curPanel.Tag;
                    if (entry != null && entry.FirstCall != null)
                    {
                        if (entry.FirstCall.State == CallStates.RINGING)
                        {
                            m_client.HandleRedirect(entry, true);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.mnuRedirectVM_Click: " + ex.Message);
            }
        }


    }
}
