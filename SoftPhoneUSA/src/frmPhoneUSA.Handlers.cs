/*
 * Turns phone-form input into key presses on the client and renders client display and lamp state
 * as label text and button images. Every click handler ends in PressKey, which shows a wait cursor
 * until tmrKeyPress ticks once. Load sizes the form to its background image, subscribes to client
 * display and lamp events, replays stored lamps into m_CurLamps with labels and tooltips for BLF
 * keys, then shrinks the display font to fit. tmrDemo_Tick drains display text and lamp events
 * queued under m_evtLock and advances an eight-step slice counter that IsLampOn uses to blink
 * lamps by changing image indexes. The mouse handlers change only the low bit of a button's
 * ImageIndex, so hover and lamp colour can both show.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using ElriNia;
using CtiClientCommon;
using Constants;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;

namespace SoftPhoneUSA
{
    public partial class frmPhoneUSA : Form, IPhoneForm
    {
        /// <summary>
        /// leave is 0 and hover equals down (1), so the mouse handlers only toggle the low bit of
        /// ImageIndex; the higher bits carry lamp colour, e.g. red at index 4 becomes 5 on hover or
        /// press.
        /// </summary>
        private enum Behavior : int { leave, down, hover = down };

        private void btnCursor_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Cursor Click Behavior {0}", btnCursor.CurrentCursor);
            int key = 0;
            // The jog key's direction value starts at 1, and the button ids are taken to run in
            // the same order from Enter (the centre). So a value of 1 sends Enter and 2 sends the next
            // id.
            key = (int) btnCursor.CurrentCursor - 1;
            // For example, a CurrentCursor of 3 gives key 2 and sends the id two places after
            // Enter.
            ButtonIds id = (ButtonIds)(key + (int)ButtonIds.Enter);
            LogUtil.Log("frmPhoneUSA KeyPress {0} via Jog Key (Cursor)", id);
            PressKey(id);
        }

        private void dialpad_Click(object sender, EventArgs e)
        {
            // Stays -1 only for tags that are neither string nor int, so those controls send
            // nothing; Int32.TryParse writes 0 when parsing fails, so a non-numeric string tag
            // yields key 0 and is sent.
            int key = -1;
            Control c = (Control)sender;
            if (c.Tag is string)
            {
                string sKey = (string) c.Tag;
                Int32.TryParse(sKey,out key);
            }
            else if (c.Tag is int)
            {
                key = (int)c.Tag;
            }
            if (key >= 0)
            {
                ButtonIds id = (ButtonIds)key;
                Console.WriteLine("Dial {0}", id);

                // Unlike the other handlers, the dialpad checks for a client before calling
                // PressKey.
                if (m_client != null)
                {
					PressKey(id);
                }
            }
        }
		private void btnExit_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.Exit);
		}
		private void btnSoftKey1_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.SoftKey1);
		}
		private void btnSoftKey2_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.SoftKey2);
		}
		private void btnSoftKey3_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.SoftKey3);
		}
		private void btnSoftKey4_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.SoftKey4);
		}
		private void btnHelp_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.Help);
		}
		private void btnHook_Click(object sender, EventArgs e)
		{
			// Image indexes come in pairs: 0-1 show on-hook and 2-3 off-hook, with the low bit
			// kept so hover stays shown, e.g. index 1 going off-hook becomes 3. IsOffhook is read
			// right after the key press.
			if (m_client.CanControlHook)
			{
				PressKey(ButtonIds.HookSwitch);

				// Toggle the icon's active vs inactive state
				if (m_client.IsOffhook)
				{
					// off to on
					btnHook.ImageIndex = 2 + ( btnHook.ImageIndex % 2 );
				}
				else
				{
					// on to off
					btnHook.ImageIndex = (btnHook.ImageIndex % 2);
				}
			}
			else
			{
                // When the client cannot control the hook, the hook button acts as the speaker
                // key.
                PressKey(ButtonIds.Speaker);
			}
		}
		private void btnRecall_Click(object sender, EventArgs e)
		{
            PressKey(ButtonIds.HookFlash);
		}
		private void btnFeature_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.Feature);
        }
        private void btnTransfer_Click(object sender, EventArgs e)
        {
            PressKey(ButtonIds.Transfer);
        }
        private void btnMic_Click(object sender, EventArgs e)
        {
            PressKey(ButtonIds.Mic);
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            PressKey(ButtonIds.Menu);
        }

		private void btnHold_Click(object sender, EventArgs e)
		{
            PressKey(ButtonIds.Hold);
		}
		private void btnAnswer_Click(object sender, EventArgs e)
		{
            PressKey(ButtonIds.Answer);
		}
		private void btnSpeaker_Click(object sender, EventArgs e)
		{
			PressKey(ButtonIds.Speaker);
		}

		/// <summary>
		/// Every button path ends here and needs m_client set; the wait cursor lasts until
		/// tmrKeyPress next ticks, and a new press restarts that timer.
		/// </summary>
		private void PressKey(ButtonIds key)
		{
            this.Cursor = Cursors.WaitCursor;
			m_client.KeyPress(key);
            tmrKeyPress.Start();
		}
		
		private void frmPhoneUSA_Load( object sender, EventArgs e )
		{
			MouseDown += new MouseEventHandler(frmPhone_MouseDown);
			MouseMove += new MouseEventHandler(frmPhone_MouseMove);
			MouseUp += new MouseEventHandler(frmPhone_MouseUp);

			// Each width scales the client width by that image's width relative to imgLarge, e.g.
			// client width 400 with imgLarge 400 and imgSmall 300 wide gives widthSmall 300.
			widthLarge = this.ClientSize.Width;
			widthSmall = (widthLarge * imgSmall.Width) / imgLarge.Width;
			widthMedium = (widthLarge * imgMedium.Width) / imgLarge.Width;
			widthSmall = (widthLarge * imgSmall.Width) / imgLarge.Width;
			widthMedLarge = (widthLarge * imgMedLarge.Width) / imgLarge.Width;
			optLeft = opt1.Left;
            dssLeft = dss1.Left;

            // Stays empty when there is no client, so the window gets a blank caption.
            string title = String.Empty;
			if ( m_client != null )
            {
                if (m_client.IsJapan)
                    title = Strings.GetString("PhoneTitle_JP");
                else if (m_client.IsTypeB)
                    title = Strings.GetString("PhoneTitle_B");
                else
                    title = Strings.GetString("PhoneTitle_US");
            }
            this.Text = title;

            int yOffsetBLFlabel = 9; // down from regular key's top	
			// Labels sit 12 pixels above their key only when the client area is more than 40
			// pixels wider than imgLarge.
			if ( (widthLarge - imgLarge.Width) > 40 )
				yOffsetBLFlabel = 12; // for normal display

			// The width is chosen to match whatever background the form already has; any image
			// other than the first three falls through to imgSmall, which is then set as the
			// background.
			if ( this.BackgroundImage == imgLarge )
			{
				this.Width = widthLarge;
				this.BackgroundImage = imgLarge;
			}
			else if ( this.BackgroundImage == imgMedLarge )
			{
				this.Width = widthMedLarge;
				this.BackgroundImage = imgMedLarge;
			}
			else if ( this.BackgroundImage == imgMedium )
			{
				this.Width = widthMedium;
				this.BackgroundImage = imgMedium;
			}
			else 
			{
				this.Width = widthSmall;
				this.BackgroundImage = imgSmall;
			}

            // These two handlers are removed again in FormClosing once stopping is set.
            if (m_client != null)
            {
				// async event to monitor changes due to feature keys, button_push to monitor sensor/led/display
				m_client.OnDisplayChange += new DisplayChangeEvent(OnDisplayChange);
                m_client.OnLampChange += new LampChangeEvent(OnLampChange);

                // disable hook key if hook swich controlled by CM, typically a headset device
                btnHook.Enabled = m_client.CanControlHook;
                // A disabled hook key shows image 1 of ilHook.
                if ( !btnHook.Enabled )
                    btnHook.BackgroundImage = ilHook.Images[1];


				// recover stored lamp status

                List<KeyLamp> lamps = m_client.Device.LocalLamps;
                // Other keys are added to m_CurLamps once per KeyNumber, first entry winning, and
                // keys whose Code is "00" (case-insensitive) are never tracked.
                bool bShowLabel = false;
                foreach (KeyLamp k in lamps)
                {
                    if (k.KeyType == DeviceTypes.LocalKey)
                    {
						// Local key lamps are replayed through the normal handler; unlit ones need
						// nothing.
						if ( k.Pattern != ElriNia.LampPattern.Off )
							OnLampChange(new LampChangeArgs(ElriNia.DeviceTypes.LocalKey, k.KeyNumber, k.Pattern, k.Color));
						continue;
                    }

                    if (!m_CurLamps.ContainsKey(k.KeyNumber) &&
                        String.Compare(k.Code, "00", true) != 0)
                    {
                        m_CurLamps.Add(k.KeyNumber, k);

						string desc, tip;
						if ( String.IsNullOrEmpty(k.Code) )
						{
							desc = String.Empty;
							tip = String.Empty;
						}
						else
						{
							// try to get a key speciic description/tooltip for this key
							string keyDesc, keyTip;
							// The resource keys swap '*' for '_' and '#' for '1', so a code of
							// "*5#" looks up "FeatureDesc_51" and "FeatureCaption_51".
							keyDesc = "FeatureDesc" + k.Code;
							keyDesc = keyDesc.Replace('*', '_');
							keyDesc = keyDesc.Replace('#', '1');

							keyTip = "FeatureCaption" + k.Code;
							keyTip = keyTip.Replace('*', '_');
							keyTip = keyTip.Replace('#', '1');

							tip = Strings.GetString(keyDesc);
							desc = Strings.GetString(keyTip);

							// A result still starting with "Feature" counts as no text found: the
							// label text is cleared, and the tooltip too if it also starts that
							// way.
							if ( desc.StartsWith("Feature") )
							{
								if ( tip.StartsWith("Feature") )
									tip = String.Empty;	// catch for invalid strings
								desc = String.Empty;
							}
						}
                        // By default a label is shown only when there is text; trunk and extension
                        // keys below force it on.
                        bShowLabel = !String.IsNullOrEmpty(desc);
						PicListButton blfButton = null;
						// Lamps without a BLF button are still kept in m_CurLamps but get no label
						// or tooltip, and the tick skips them.
						if( m_BlfKeys.ContainsKey(k.KeyNumber) )
						{
                            blfButton = m_BlfKeys[k.KeyNumber];
                            if (!String.IsNullOrEmpty(k.Description))
                            {
                                string tag = k.Description;
                                blfButton = m_BlfKeys[k.KeyNumber];
                                // Trunk tags drop a leading "CO", and a Description shorter than
                                // two characters is padded with a zero, e.g. "CO5" gives tag "5"
                                // and "7" gives "07".
                                if (k.KeyType == DeviceTypes.Trunk)
                                {
                                    bShowLabel = true;
                                    tag = k.Description;
                                    if (tag.StartsWith("CO"))
                                        tag = tag.Substring(2);
                                    if (k.Description.Length < 2)
                                        tag = "0" + tag;
                                    desc = Strings.Format(Strings.GetString("KeyLabelFormat"), desc, k.Description);
                                    tip = Strings.Format(Strings.GetString("KeyTipFormat"), tip, tag);
                                }
                                else if ((k.KeyType == DeviceTypes.Extension) || (k.KeyType == DeviceTypes.VirtualExtension))
                                {
                                    bShowLabel = true;
                                    tip = String.Empty;
                                    tag = k.Description;
                                    if (tag.StartsWith("EXT"))
                                        tag = tag.Substring(3);
                                    else if (tag.StartsWith("VE"))
                                        tag = tag.Substring(2);

                                    ContactItem ci = m_client.FindContactByPhone(tag);
                                    if (ci != null)
                                        tip = ci.Name.ToString();
                                    // With no contact name, the tooltip falls back to the tip
                                    // format with an empty description and the number.
                                    if (String.IsNullOrEmpty(tip))
                                        tip = Strings.Format(Strings.GetString("KeyTipFormat"), tip, tag);
                                    desc = tag;
                                }
                                else
                                {
                                    desc = Strings.Format(Strings.GetString("KeyLabelFormat"),
                                        desc, k.Description);
                                    tip = Strings.Format(Strings.GetString("KeyTipFormat"), tip, tag);
                                }
                            }
							// Labels use a 6-point font, hold at most the first six characters,
							// sit at the button's left edge and yOffsetBLFlabel pixels above it,
							// and are named after the button plus "label".
							if( bShowLabel )
							{
								Label lab = new Label();
								lab.AutoSize = true;
								lab.Font = new Font(lab.Font.FontFamily, 6);
                                if (desc.Length > 6)
                                    lab.Text = desc.Substring(0,6);
                                else
								    lab.Text = desc;
								lab.BackColor = Color.Transparent;
								lab.Left = blfButton.Left;
								lab.Top = blfButton.Top - yOffsetBLFlabel;
								lab.Name = blfButton.Name + "label";
								Controls.Add(lab);
								lab.BringToFront();
								if( String.IsNullOrEmpty(tip) == false )
									tipPhone.SetToolTip(blfButton, tip);
							}
						}
                    }
                }

                // Shows the client's current display once, since later text arrives only through
                // events.
                this.OnDisplayChange( this.m_client.Display );
            }

            // The widest expected row is 28 wide characters; it is measured to size the display
            // font.
            string test_text = "MMMMMMMMMMMMMMMMMMMMMMMMMMMM";
            using (Graphics graph = lblRow1.CreateGraphics())
            {
                FontFamily ff = null; 
                string familyName = String.Empty;
                FontFamily[] fonts = FontFamily.GetFamilies(graph);
                // MS Gothic ends the search at once; Courier New is only a fallback, and a later
                // match can replace an earlier one.
                for (int k = 0; k < fonts.Length; k++)
                {
                    familyName = fonts[k].GetName(0);
                    if (String.Compare(familyName, "MS Gothic", true) == 0)
                    {
                        ff = fonts[k];
                        break;
                    }
                    else if (String.Compare(familyName, "Courier New", true) == 0)
                    {
                        ff = fonts[k];
                    }
                }

                // With neither font found, lblRow1 keeps its existing font.
                if (ff == null)
                {
                    LogUtil.Log("frmPhone: Unable to locate usable Font setting MS Gothic and letting Windows map it.");
                }
                else
                {
                    LogUtil.Log("frmPhone using font {0}", ff.Name);
                    lblRow1.Font = new System.Drawing.Font(ff, 10.0F,
                        System.Drawing.FontStyle.Regular);
                }

                SizeF size = graph.MeasureString(test_text, lblRow1.Font);
                float width = size.Width;
                float fontSize;

                fontSize = lblRow1.Font.Size; 
                // Shrinks in half-point steps until the test text fits within the label width less
                // 15 pixels, e.g. a 10-point font too wide is retried at 9.5, then 9.
                while (width > (lblRow1.Width - 15))
                {
                    fontSize -= 0.5F;
                    lblRow1.Font = new Font(lblRow1.Font.FontFamily, fontSize, lblRow1.Font.Style);
                    size = graph.MeasureString(test_text, lblRow1.Font);
                    width = size.Width;
                }

                LogUtil.Log("frmPhone Display text width {0} for font {1} with control width {2}",
                    width, lblRow1.Font, lblRow1.Width);
                // The other rows copy row 1's font only when its size changed, so all four rows
                // share one size.
                if (lblRow1.Font.Size != lblRow2.Font.Size)
                {
                    LogUtil.Log("frmPhone reduce Display font from {0} to {1}",
                        lblRow2.Font.Size, lblRow1.Font.Size);
                    lblRow2.Font = lblRow1.Font;
                    lblRow3.Font = lblRow1.Font;
                    lblRow4.Font = lblRow1.Font;
                }
                lblRow4.Height = lblRow4.Font.Height + 2;
                this.AdjustButtons();
                this.FormClosing += new FormClosingEventHandler(frmPhoneUSA_FormClosing);
            }
        }
        /// <summary>
        /// Runs in two passes. Without stopping, the top-level main form may ask for confirmation
        /// and then shuts the client down, while other visible forms hide and cancel the close so
        /// they can be shown again. With stopping set, it only removes the event handlers. Errors
        /// are logged and the close goes ahead unless Cancel was already set.
        /// </summary>
        private void frmPhoneUSA_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (stopping)
                {
                    // second time through after events are in place
                    if (m_client != null)
                    {
                        // Removing a new delegate instance works because delegates match by target
                        // and method.
                        m_client.OnLampChange -= new LampChangeEvent(OnLampChange);
                        m_client.OnDisplayChange -= new DisplayChangeEvent(OnDisplayChange);
                    }
                }
                else
                {
                    // first time through to ask confirmation or hide
                    if (this.ParentForm == null && m_client.MainForm == this)
                    {
                        if (m_client != null)
                        {
                            if (m_client.ConfirmExit)
                            {
                                string title = Strings.Format(Strings.GetString("App_Exit"), this.Text);

                                DialogResult result = MessageBox.Show(this,
                                    Strings.Format(Strings.GetString("App_Exit_Prompt"), this.Text), title,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                // Any answer but Yes cancels the close and leaves the client
                                // running.
                                if (result != DialogResult.Yes)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            m_client.Shutdown();
                            m_client = null;
                        }
                    }
                    else if (this.Visible)
                    {
                        this.Hide();
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exc)
            {
                LogUtil.Log("frmPhone.Closing Error: {0}", exc.Message);
            }
        }
        private void picClose_Click( object sender, EventArgs e )
		{
			this.Close();
		}
        /// <summary>
        /// Other code fills m_display and m_lampEvents under the same lock; only the latest pending
        /// display text is shown, and all queued lamp events are applied in arrival order.
        /// </summary>
        private void tmrDemo_Tick(object sender, EventArgs e)
        {
            // dequeue any pending events from (possibly external) threads
            lock (m_evtLock)
            {
                try
                {
                    if (String.IsNullOrEmpty(m_display) == false)
                    {
                        this.OnDisplayChange(m_display);
                        m_display = String.Empty;
                    }
                    while (m_lampEvents.Count > 0)
                    {
                        LampChangeArgs nextEvent = m_lampEvents.Dequeue();
                        OnLampChange(nextEvent);
                    }
                }
                catch (Exception exc)
                {
                    LogUtil.Log("tmrDemo_Tick Error: {0}", exc.Message);
                    LogUtil.Log(exc.StackTrace);
                }
            }

            // lampSlice runs 0 to 7, one step per tick, so one full blink cycle takes eight ticks.
            lampSlice++;
            if (lampSlice > 7)
                lampSlice = 0;

            // btnMW's Tag holds its last lamp event: image 0 is unlit, 1 red, 2 green and 4 amber.
            // A lit colour outside these clears the Tag and leaves the image at 0, and a colour of
            // None resets the button and clears the Tag.
            if ( btnMW.Tag != null )
			{
				LampChangeArgs l = (LampChangeArgs)btnMW.Tag;
				if ( l.Color != ElriNia.LampColor.None )
				{
					int i = 0;
					if (IsLampOn(l.State,lampSlice))
					{
						switch (l.Color)
						{
                            case ElriNia.LampColor.Red: i = 1; break;
                            case ElriNia.LampColor.Green: i = 2; break;
                            case ElriNia.LampColor.Amber: i = 4; break;
                            default:
                                btnMW.Tag = null;
                                break;
						}
					}
					if ( i != btnMW.ImageIndex )
					{
						btnMW.ImageIndex = i;
						btnMW.Refresh();
					}
				}
				else
				{
					btnMW.ImageIndex = 0;
					btnMW.Tag = null;
					btnMW.Refresh();
				}
			}
			
			// Only blinking patterns are redrawn here; Off and Steady lamps keep whatever image
			// they have. The low bit keeps hover state and the colour adds 2 green, 4 red or 6
			// amber, e.g. a hovered unlit key at 1 lit red becomes 5.
			foreach ( PicListButton btn in m_FixedLamps.Keys )
			{
				LampChangeArgs l = m_FixedLamps[btn];

				if ( (l.State != ElriNia.LampPattern.Off) && 
					(l.State != ElriNia.LampPattern.Steady ) )
				{
					int i;
					i = btn.ImageIndex % 2;		// clear any "active" (1 for top row key lamp) approximation
					if (IsLampOn(l.State,lampSlice))
					{
						switch (l.Color)
						{
                            case ElriNia.LampColor.Red: i += 4; break;
                            case ElriNia.LampColor.Green: i += 2; break;
                            case ElriNia.LampColor.Amber: i += 6; break;
                            default: break;
						}
					}
					// An index past the end of the button's image list is skipped, so the button
					// keeps its current image.
					if ( (i != btn.ImageIndex) && (i < btn.ImageList.Images.Count) )
					{
						btn.ImageIndex = i;
						btn.Refresh();
					}
				}
			}

			foreach ( KeyLamp k in m_CurLamps.Values )
			{
				if ( m_BlfKeys.ContainsKey(k.KeyNumber) )
				{
					int i;
					PicListButton btn = m_BlfKeys[k.KeyNumber];
					i = btn.ImageIndex % 2;		// clear any "active" (1 for top row key lamp) approximation
					if (IsLampOn(k.Pattern,lampSlice))
					{
                        // Keys above 40 blink red from Pattern and green from GreenPattern
                        // independently; when both are lit the total is 6, the same image as
                        // amber.
                        if (k.KeyNumber > 40)
                        {
                            i += 4; // BLF key LED always red, no color channels
                        }
                        else
                        {
						    switch ( k.Color )
						    {
							    case ElriNia.LampColor.Red: i += 4; break;
							    case ElriNia.LampColor.Green: i += 2; break;
							    case ElriNia.LampColor.Amber: i += 6; break;
							    default: break;
						    }
                        }
					}
                    if ((k.KeyNumber > 40) &&
                        IsLampOn(k.GreenPattern, lampSlice))
                    {
                        i += 2;
                    }

					if ( (i != btn.ImageIndex) && (i < btn.ImageList.Images.Count) )
					{
						btn.ImageIndex = i;
						btn.Refresh();
					}
				}
			}
        }
		/// <summary>
		/// Maps a pattern and a slice (0 to 7) to lit or unlit. Flash is lit in 0-3, BrokenFlutter in
		/// 0,1,4,5, Flutter in odd slices and DblFlutter in 0 and 2. Wink is unlit only in 7 and
		/// InterruptedWink only in 5 and 7. On and any unlisted pattern are always lit.
		/// </summary>
		private bool IsLampOn(ElriNia.LampPattern pattern, int slice  )
		{
			bool ret = true;
			switch ( pattern )
			{
				case ElriNia.LampPattern.Off: ret = false; break;
				case ElriNia.LampPattern.Flash:  // half of total pattern time
					if ( slice >= 4 ) ret = false; break;
				case ElriNia.LampPattern.BrokenFlutter: 
					switch ( slice )
					{
						// two blinks per pattern cycle
						case 0:
						case 1:
						case 4:
						case 5: ret = true; break;
						case 2:
						case 3:
						default: ret = false; break;
					}
					break;
				case ElriNia.LampPattern.Flutter:
                    ret = ((slice % 2) != 0);
                    break;
				case ElriNia.LampPattern.DblFlutter:
					switch ( slice )
					{
						case 0:
						case 2: ret = true; break;
						default: ret = false; break;
					}
					break;
				case ElriNia.LampPattern.Wink:  // on at 7/8th time
					if ( slice == 7 ) ret = false; break;
				case ElriNia.LampPattern.InterruptedWink:  // off at 6/8th and 8/8th time
					switch ( slice )
					{
						case 5: 
						case 7: ret = false; break;
						default: ret = true; break;
					}
					break;
				case ElriNia.LampPattern.Steady:  // always on
					default: ret = true; break;
			}
			return ret;
		}

		/// <summary>
		/// Release sets the odd (hover) image, since the pointer is still over the button; the
		/// press image is the same because down equals hover.
		/// </summary>
		private void button_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if ( e.Button != MouseButtons.Left)
					return;
				PicListButton cb = (PicListButton)sender;

				// Clears the low bit and adds the behaviour, e.g. index 4 becomes 5, keeping the
				// lamp colour bits.
				int i = cb.ImageIndex % 2;
				i = cb.ImageIndex - i;
				i += (int)Behavior.hover;
				cb.ImageIndex = i;
			}
			catch (Exception exc)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", exc.Message);
			}
		}
		private void button_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				if ( e.Button != MouseButtons.Left )
					return;
				PicListButton cb = (PicListButton)sender;

				int i = cb.ImageIndex % 2;
				i = cb.ImageIndex - i;
				i += (int)Behavior.down;
				cb.ImageIndex = i;
			}
			catch (Exception exc)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", exc.Message);
			}
		}
		/// <summary>
		/// Clears the low bit only when set, so a lit lamp image such as 5 returns to 4.
		/// </summary>
		private void button_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				PicListButton cb = (PicListButton)sender;
				int i = cb.ImageIndex % 2;
				if (i != (int)Behavior.leave)
				{
					i = cb.ImageIndex - i + (int)Behavior.leave;
					cb.ImageIndex = i;
				}
			}
			catch (Exception exc)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", exc.Message);
			}
		}
		/// <summary>
		/// Sets the low bit only when clear, keeping the lamp colour in the higher bits.
		/// </summary>
		private void button_MouseHover(object sender, EventArgs e)
		{
			try
			{
				PicListButton cb = (PicListButton)sender;
				int i = cb.ImageIndex % 2;
				if (i != (int)Behavior.hover)
				{
					i = cb.ImageIndex - i + (int)Behavior.hover;
					cb.ImageIndex = i;
				}
			}
			catch (Exception exc)
			{
				LogUtil.Log("frmPhoneUsa Mouse Error: {0}", exc.Message);
			}
		}

        /// <summary>
        /// Stops itself on the first tick, so the cursor resets once per key press.
        /// </summary>
        private void tmrKeyPress_Tick(object sender, EventArgs e)
        {
            tmrKeyPress.Stop();
            this.Cursor = Cursors.Default;
        }
    }
}
