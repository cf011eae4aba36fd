/*
 * Handles events for the phone form. Load scales the form to one of four background images and
 * subscribes to the client's display and lamp events. It also labels and tooltips the BLF keys
 * from the client's lamps and shrinks the LCD font until a full row fits. Key buttons go through
 * PressKey, which sends a key id to the client and shows a wait cursor until tmrKeyPress ticks.
 * tmrDemo_Tick drains display and lamp events queued under m_evtLock, advances lampSlice through 0
 * to 7, and redraws the message-waiting, fixed and BLF lamps using IsLampOn. FormClosing either
 * unsubscribes while stopping, hides a secondary form, or confirms exit and shuts the client down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;
using Constants;
using RP = ElriNia;
using LogUtil = TorvoTix.UdpEvent.LogUtil;
using TorvoTix.Controls;

namespace SoftPhone
{
    public partial class frmPhone : System.Windows.Forms.Form, CtiClientCommon.IPhoneForm
    {
        private enum Behavior { leave, down, hover = 1 };

        private void frmPhone_Load(object sender, EventArgs e)
        {
            Console.WriteLine("frmPhone Size: {0}", this.ClientSize);
            Console.WriteLine("Image Size: {0}", this.BackgroundImage.Size);

            widthLarge = this.ClientSize.Width;
            // The other widths scale from the current client width by each image's width ratio.
            // For example, a client width of 400, a large image of 200 and a medium image of 150
            // give widthMedium 300.
            widthMedium = widthLarge * imgMedium.Width / imgLarge.Width;
            widthSmall = widthLarge * imgSmall.Width / imgLarge.Width;
            widthMedLarge = widthLarge * imgMedLarge.Width / imgLarge.Width;

            // Save location of right hand keys after sizing form
            optLeft = this.opt1.Left;
            dssLeft = this.dss1.Left;

            // The title stays empty when there is no client.
            string title = string.Empty;
            if (m_client != null)
            {
                if (m_client.IsJapan)
                {
                    title = Strings.GetString("PhoneTitle_JP");
                }
                else if (m_client.IsTypeB)
                {
                    title = Strings.GetString("PhoneTitle_B");
                }
                else
                {
                    title = Strings.GetString("PhoneTitle_US");
                }
            }
            this.Text = title;

            // dk is how far each key label sits above its button: 9 pixels, or 12 when the client
            // width exceeds the large image's width by more than 40.
            int dk = 9;
            if (widthLarge - imgLarge.Width > 40)
                dk = 12;

            // The width follows whichever of the three images is current. Any other background
            // image falls through to the small width and image.
            if (this.BackgroundImage == imgLarge)
            {
                this.Width = widthLarge;
                this.BackgroundImage = imgLarge;
            }
            else if (this.BackgroundImage == imgMedLarge)
            {
                this.Width = widthMedLarge;
                this.BackgroundImage = imgMedLarge;
            }
            else if (this.BackgroundImage == imgMedium)
            {
                this.Width = widthMedium;
                this.BackgroundImage = imgMedium;
            }
            else
            {
                this.Width = widthSmall;
                this.BackgroundImage = imgSmall;
            }

            if (m_client != null)
            {
                m_client.OnDisplayChange += OnDisplayChange;
                m_client.OnLampChange += OnLampChange;
                btnHook.Enabled = m_client.CanControlHook;
                if (!btnHook.Enabled)
                    btnHook.BackgroundImage = ilHook.Images[1];

                // Message-waiting lamps that are not Off are replayed through OnLampChange. Every
                // other lamp is stored once per KeyNumber, and code "00" (compared
                // case-insensitively) is skipped.
                List<RP.KeyLamp> lamps = m_client.Device.LocalLamps;
                bool hasFeat = false; ;
                foreach (RP.KeyLamp lamp in lamps)
                {
                    if (lamp.KeyType == RP.DeviceTypes.MessageWaiting)
                    {
                        if (lamp.Pattern != RP.LampPattern.Off)
                            OnLampChange(new RP.LampChangeArgs(RP.DeviceTypes.MessageWaiting, lamp.KeyNumber, lamp.Pattern, lamp.Color));
                    }
                    else if (!m_CurLamps.ContainsKey(lamp.KeyNumber) && string.Compare(lamp.Code, "00", true) != 0)
                    {
                        m_CurLamps.Add(lamp.KeyNumber, lamp);

                        // Resource keys are built from the lamp code with '*' turned into '_' and
                        // '#' into '1'. Code "*5", for example, becomes "FeatureDesc_5" and
                        // "FeatureCaption_5".
                        string featDesc = "FeatureDesc" + lamp.Code;
                        featDesc = featDesc.Replace('*', '_');
                        featDesc = featDesc.Replace('#', '1');
                        string featCaption = "FeatureCaption" + lamp.Code;
                        featCaption = featCaption.Replace('*', '_');
                        featCaption = featCaption.Replace('#', '1');

                        string tip = Strings.GetString(featDesc);
                        string text = Strings.GetString(featCaption);
                        // hasFeat starts each lamp as whether a caption was found. The typed
                        // branches below can force it true.
                        hasFeat = !string.IsNullOrEmpty(text);

                        PicListButton btn = null;
                        LogUtil.Log("frmPhone.Load Lamp {0} Code={1}, {2}={3}, {4}={5}", lamp.KeyNumber, lamp.Code,
                            featDesc, tip, featCaption, text);

                        // Only lamps whose KeyNumber has a button in m_BlfKeys get a label or
                        // tooltip.
                        if (m_BlfKeys.ContainsKey(lamp.KeyNumber))
                        {
                            btn = m_BlfKeys[lamp.KeyNumber];

                            if (!string.IsNullOrEmpty(lamp.Description))
                            {
                                string number = lamp.Description;
                                btn = m_BlfKeys[lamp.KeyNumber];
                                if (lamp.KeyType == RP.DeviceTypes.Feature)
                                {
                                    // Feature
                                    hasFeat = true;
                                    number = lamp.Description;
                                    // A "CO" prefix is stripped for the tooltip number. The
                                    // padding checks Description's length, so "7" becomes "07"
                                    // while "CO5" becomes "5".
                                    if (number.StartsWith("CO"))
                                        number = number.Substring(2);
                                    if (lamp.Description.Length < 2)
                                        number = "0" + number;
                                    text = Strings.Format(Strings.GetString("KeyLabelFormat"), text, lamp.Description);
                                    tip = Strings.Format(Strings.GetString("KeyTipFormat"), tip, number);
                                }
                                else if (lamp.KeyType == RP.DeviceTypes.Extension || lamp.KeyType == RP.DeviceTypes.VirtualExtension)
                                {
                                    hasFeat = true;
                                    tip = string.Empty;
                                    number = lamp.Description;
                                    // For extensions, an "EXT" or "VE" prefix is stripped. The
                                    // tooltip becomes the matching contact's name, and the label
                                    // becomes the bare number.
                                    if (number.StartsWith("EXT"))
                                        number = number.Substring(3);
                                    else if (number.StartsWith("VE"))
                                        number = number.Substring(2);

                                    // find user name
                                    CtiClientCommon.ITelephonyApplication app =
                                        m_client;
                                    TorvoTix.Directory.ContactItem ctx = app.FindContactByPhone(number);
                                    if (ctx != null)
                                        tip = ctx.Name.ToString();
                                    // When no contact name was found, the tooltip falls back to
                                    // the tip format with an empty tip and the number.
                                    if (string.IsNullOrEmpty(tip))
                                        tip = Strings.Format(Strings.GetString("KeyTipFormat"), tip, number);
                                    text = number;
                                }
                                else
                                {
                                    text = Strings.Format(Strings.GetString("KeyLabelFormat"), text, lamp.Description);
                                    tip = Strings.Format(Strings.GetString("KeyTipFormat"), tip, number);
                                }
                            }

                            if (hasFeat)
                            {
                                Label lbl = new Label();
                                lbl.AutoSize = true;
                                lbl.Font = new Font(lbl.Font.FontFamily, 6f);
                                // Labels use a 6-point font, show at most six characters and are
                                // named after their button. They are placed dk pixels above the
                                // button and brought in front of it.
                                if (text.Length > 6)
                                    lbl.Text = text.Substring(0, 6);
                                else
                                    lbl.Text = text;
                                lbl.BackColor = Color.Transparent;
                                lbl.Left = btn.Left;
                                lbl.Top = btn.Top - dk;
                                lbl.Name = btn.Name + "label";
                                this.Controls.Add(lbl);
                                lbl.BringToFront();

                                // An empty tooltip text leaves the button without a tooltip.
                                if (!string.IsNullOrEmpty(tip))
                                    tipPhone.SetToolTip(btn, tip);
                            }
                        }
                    }
                }

                // May have missed event before we subscribed
                OnDisplayChange(m_client.Display);
            }

            // Find a good font for the LCD display
            string str = "MMMMMMMMMMMMMMMMMMMMMMMMMMMM";
            // The font shrinks in 0.5-point steps until 28 'M' characters fit in row 1's width
            // minus 15 pixels. Rows 2 to 4 take row 1's font only when the size changed.
            using (Graphics g = this.lblRow1.CreateGraphics())
            {
                SizeF sz = g.MeasureString(str, this.lblRow1.Font);
                float w = sz.Width;
                float size = this.lblRow1.Font.Size;
                // Assume Rows 2, 3, and 4 are same height
                while (w > this.lblRow1.Width - 15)
                {
                    size -= 0.5f;
                    this.lblRow1.Font = new Font(this.lblRow1.Font.FontFamily, size, this.lblRow1.Font.Style);
                    w = g.MeasureString(str, this.lblRow1.Font).Width;
                }
                if (this.lblRow1.Font.Size != this.lblRow2.Font.Size)
                {
                    LogUtil.Log("frmPhone Adjust Display font from {0} to {1}", this.lblRow2.Font.Size,
                        this.lblRow1.Font.Size);
                    this.lblRow2.Font = this.lblRow1.Font;
                    this.lblRow3.Font = this.lblRow1.Font;
                    this.lblRow4.Font = this.lblRow1.Font;
                }
                // Row 4's height is reset to fit the possibly smaller font plus two pixels.
                this.lblRow4.Height = this.lblRow4.Font.Height + 2;

                // The closing handler is attached here in Load rather than earlier.
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPhone_FormClosing);

                // Re-define button locations
                AdjustButtons();
            }
        }

        private void frmPhone_FormClosing(Object sender, FormClosingEventArgs e)
        {
            try
            {
                // While stopping, the lamp and display handlers are detached and the close goes
                // ahead.
                if (stopping)
                {
                    if (m_client != null)
                    {
                        m_client.OnLampChange -= OnLampChange;
                        m_client.OnDisplayChange -= OnDisplayChange;
                    }
                    return;
                }
                // A form that has a parent or is not the client's main form is hidden instead of
                // closed while visible. Once hidden, a later close is not cancelled here.
                if ((this.ParentForm != null) || (this != m_client.MainForm))
                {
                    if (this.Visible)
                    {
                        this.Hide();
                        e.Cancel = true;
                    }
                }
                else if (m_client != null)
                {
                    // When ConfirmExit is set, any answer other than Yes cancels the close and
                    // leaves the client running.
                    if (m_client.ConfirmExit)
                    {
                        string title = Strings.Format(Strings.GetString("App_Exit"), this.Text);
                        DialogResult r = MessageBox.Show(this,
                            Strings.Format(Strings.GetString("App_Exit_Prompt"), this.Text),
                            title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (r != DialogResult.Yes)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }

                    // m_client is cleared after Shutdown, so later handlers on this form see no
                    // client. Any exception in this handler is only logged, and the close proceeds
                    // unless Cancel was already set.
                    m_client.Shutdown();
                    m_client = null;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmPhone.Closing Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Writes each direct child control's name, location, size and type to the console.
        /// </summary>
        private void DumpControls()
        {
            foreach (Control c in this.Controls)
            {
                Console.WriteLine("Control {0} Location {1} Size {2} Type {3}", c.Name, c.Location,
                    c.Size, c.GetType().ToString());
            }
        }

        private void btnHook_Click(object sender, EventArgs e)
        {
            // After the hook key is sent, off-hook moves the image to 2 or 3 and on-hook to 0 or
            // 1, keeping the low bit. For example, index 1 going off-hook becomes 3. A client that
            // cannot control the hook gets Speaker instead.
            if (m_client.CanControlHook)
            {
                PressKey(RP.ButtonIds.HookSwitch);
                if (m_client.IsOffhook)
                {
                    btnHook.ImageIndex = 2 + (btnHook.ImageIndex % 2);
                }
                else
                {
                    btnHook.ImageIndex = btnHook.ImageIndex % 2;
                }
            }
            else
            {
                PressKey(RP.ButtonIds.Speaker);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Exit);
        }

        /// <summary>
        /// Each of these click handlers forwards one key id through PressKey.
        /// </summary>
        private void btnSoftKey1_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.SoftKey1);
        }

        private void btnSoftKey2_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.SoftKey2);
        }

        private void btnSoftKey3_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.SoftKey3);
        }

        private void btnSoftKey4_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.SoftKey4);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Help);
        }

        private void btnHook2_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.HF1);
        }

        private void btnTenso_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Transfer);
        }

        private void btnTokusyu_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Feature);
        }

        private void btnSpeaker_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Speaker);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Clear);
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Menu);
        }

        private void btnHold_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Hold);
        }

        private void btnAnswer_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Answer);
        }

        private void btnHassin_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Call2);
        }

        /// <summary>
        /// Closing here runs through frmPhone_FormClosing like any other close.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void tmrDemo_Tick(object sender, EventArgs e)
        {
            RP.LampChangeArgs evt;
            // A pending display string is delivered once and then cleared, and queued lamp events
            // are applied in arrival order. If one throws, the rest stay queued for the next tick.
            lock (m_evtLock)
            {
                try
                {
                    if (!string.IsNullOrEmpty(m_display))
                    {
                        OnDisplayChange(m_display);
                        m_display = string.Empty;
                    }
                    while (m_lampEvents.Count > 0)
                    {
                        evt = m_lampEvents.Dequeue();
                        OnLampChange(evt);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("tmrDemo_Tick Error: {0}", ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }

            // Each tick advances the 8-slice lamp cycle that IsLampOn reads.
            lampSlice++;
            if (lampSlice > 7)
                lampSlice = 0;

            // Message Waiting
            if (btnMW.Tag != null)
            {
                evt = (RP.LampChangeArgs)btnMW.Tag;

                if (evt.Color != RP.LampColor.None)
                {
                    int k = 0;
                    if (IsLampOn(evt.State, lampSlice))
                    {
                        k = 0;
                    }
                    else
                    {
                        switch (evt.Color)
                        {
                            case RP.LampColor.Green:
                                k = 2;
                                break;
                            case RP.LampColor.Red:
                                k = 1;
                                break;
                            case RP.LampColor.Amber:
                                k = 4;
                                break;
                            default:
                                // Any other colour in an unlit slice clears the Tag, and image 0
                                // is kept.
                                btnMW.Tag = null;
                                break;
                        }
                    }
                    if (k != btnMW.ImageIndex)
                    {
                        btnMW.ImageIndex = k;
                        btnMW.Refresh();
                    }
                }
                else
                {
                    // A None colour resets the button to image 0 and stops further updates until a
                    // new event sets the Tag.
                    btnMW.ImageIndex = 0;
                    btnMW.Tag = null;
                    btnMW.Refresh();
                }
            }

            foreach (PicListButton btn in m_FixedLamps.Keys)
            {
                evt = m_FixedLamps[btn];

                // Off and Disabled fixed lamps keep whatever image they already have.
                if (evt.State == RP.LampPattern.Off || evt.State == RP.LampPattern.Disabled)
                    continue;

                // Image index is the pair bit plus a color offset: green adds 2, red 4 and amber
                // 6. In the off phase only the pair bit remains, so index 5 with red on stays 5
                // and drops to 1 when off.
                int j = btn.ImageIndex % 2;
                if (IsLampOn(evt.State, lampSlice))
                {
                    switch (evt.Color)
                    {
                        case RP.LampColor.Green:
                            j += 2;
                            break;
                        case RP.LampColor.Red:
                            j += 4;
                            break;
                        case RP.LampColor.Amber:
                            j += 6;
                            break;
                    }
                }
                // Indexes past the end of the button's image list are ignored, so the button keeps
                // its current image.
                if (j != btn.ImageIndex && j < btn.ImageList.Images.Count)
                {
                    btn.ImageIndex = j;
                    btn.Refresh();
                }
            }

            // Only stored lamps that have a BLF button are animated. Their own Pattern, and for
            // keys above 40 also GreenPattern, decides the image.
            foreach (RP.KeyLamp lamp in m_CurLamps.Values)
            {
                if (m_BlfKeys.ContainsKey(lamp.KeyNumber))
                {
                    PicListButton btn = m_BlfKeys[lamp.KeyNumber];
                    int j = btn.ImageIndex % 2;

                    if (IsLampOn(lamp.Pattern, lampSlice))
                    {
                        // Keys 1 to 40 use the lamp's color. Keys above 40 use Pattern for red
                        // (+4) and GreenPattern for green (+2), so both lit gives 6, the same
                        // image as amber.
                        if (lamp.KeyNumber <= 40)
                        {
                            switch (lamp.Color)
                            {
                                case RP.LampColor.Green:
                                    j += 2;
                                    break;
                                case RP.LampColor.Red:
                                    j += 4;
                                    break;
                                case RP.LampColor.Amber:
                                    j += 6;
                                    break;
                            }
                        }
                        else
                            j += 4;
                    }
                    // This runs even when Pattern is unlit. Key 41 with Pattern off and
                    // GreenPattern lit gives the pair bit plus 2, the green image.
                    if (lamp.KeyNumber > 40 && IsLampOn(lamp.GreenPattern, lampSlice))
                        j += 2; // Green lamp on BLA
                    // Same bound as for fixed lamps, so missing colour images leave the button
                    // unchanged.
                    if (j != btn.ImageIndex && j < btn.ImageList.Images.Count)
                    {
                        btn.ImageIndex = j;
                        btn.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Whether a pattern is lit in a slice of the 8-slice cycle. Flash is on in 0 to
        /// 3, BrokenFlutter in 0, 1, 4 and 5, Flutter in odd slices, and DblFlutter in 0 and 2. Wink is
        /// off only in 7 and InterruptedWink is off in 5 and 7. Disabled and unknown patterns count as
        /// on.
        /// </summary>
        private bool IsLampOn(RP.LampPattern pattern, int slice)
        {
            // slice is expected in 0 to 7 as produced by tmrDemo_Tick. Off is the only pattern
            // unlit in every slice.
            bool state = true;
            switch (pattern)
            {
                case RP.LampPattern.Off:
                    state = false;
                    break;
                case RP.LampPattern.Disabled:
                    break;
                case RP.LampPattern.Flash:
                    // Flash off for 4 slices of 8, otherwise on
                    if (slice >= 4)
                        state = false;
                    break;
                case RP.LampPattern.BrokenFlutter:
                    switch (slice)
                    {
                        case 0:
                        case 1:
                        case 4:
                        case 5:
                            state = true;
                            break;
                        default:
                            state = false;
                            break;
                    }
                    break;
                case RP.LampPattern.Flutter:
                    if (slice % 2 == 0)
                        state = false;
                    else
                        state = true;
                    break;
                case RP.LampPattern.DblFlutter:
                    if (slice == 0 || slice == 2)
                        state = true;
                    else
                        state = false;
                    break;
                case RP.LampPattern.Wink:
                    if (slice == 7)
                        state = false;
                    else
                        state = true;
                    break;
                case RP.LampPattern.InterruptedWink:
                    if (slice == 5 || slice == 7)
                        state = false;
                    else
                        state = true;
                    break;
                default:
                    state = true;
                    break;
            }
            return state;
        }

        private void btnMic_Click(object sender, EventArgs e)
        {
            PressKey(RP.ButtonIds.Mic);
        }

        private void tmrKeyPress_Tick(object sender, EventArgs e)
        {
            // The first tick after a key press restores the default cursor and stops the timer, so
            // the wait cursor lasts about one timer interval.
            tmrKeyPress.Stop();
            this.Cursor = Cursors.Default;
        }

        private void PressKey(RP.ButtonIds key)
        {
            // m_client must be set here, because the key is sent without a null check.
            this.Cursor = Cursors.WaitCursor;
            m_client.KeyPress(key);
            tmrKeyPress.Start();
        }

        private void btnSecurity2_Click(object sender, EventArgs e)
        {

        }
        private void btnSecurity_Click(object sender, EventArgs e)
        {

        }

        private void showBorderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Unchecking makes the form borderless and uses transColor as both back colour and
                // TransparencyKey, so pixels of that colour show through. Checking restores a
                // tool-window border on black and moves the key off black.
                if (showBorderToolStripMenuItem.Checked)
                {
                    showBorderToolStripMenuItem.Checked = false;
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                    this.BackColor = this.transColor;
                    this.TransparencyKey = this.transColor;
                }
                else
                {
                    showBorderToolStripMenuItem.Checked = true;
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                    this.BackColor = System.Drawing.Color.Black;
                    this.TransparencyKey = System.Drawing.Color.FromArgb(0, 1, 1, 1);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("frmPhone.ShowBorder Error: {0}", ex.Message);
            }
            // The refresh runs even when the toggle threw and was logged.
            this.Refresh();
        }
    }
}
