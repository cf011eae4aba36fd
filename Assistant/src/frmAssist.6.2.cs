/*
 * Drives the call toolbar and status area of the docked assistant window, and forwards menu and
 * button actions to m_client. A periodic refresh tick polls the client and syncs the call buttons,
 * the encryption, voicemail, alert and sharing indicators, and the enabled commands. Hovering over
 * or clicking a call button opens a balloon tip built from the button's tab-separated tooltip
 * text. Flags shared across handlers gate the order of events: busyBalloon blocks new balloons
 * until tmrBusyBalloon clears it, tmrDelay spaces out call-button clicks, and bStarting, set by a
 * two-phase tmrStart, blocks hiding during startup. Further handlers keep the dial-number MRU
 * list, show incoming quick messages and check the trial period on a timer.
 */
namespace Assistant
{
  using System;
  using System.Diagnostics;
  using System.Threading;
  using System.ComponentModel;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Data;
  using System.Windows.Forms;
  using System.Security.Principal;
  using System.IO;
  using System.Text;

  using Microsoft.Win32;

  using ShellLib;
  using UtilityLibrary.Combos;
  using TorvoTix.Controls;
  using ElriNia;
  using TorvoTix.ACDCommon;
  using TorvoTix.ACDConnection;
  using SoundUtilities;
  using AssistVM;

  using CtiClientCommon;
  using TorvoTix.UdpEvent;
  using Constants;
  using Directory = TorvoTix.Directory;
  using Timer = System.Windows.Forms.Timer;


  public partial class frmAssist : Form
  {
    #region CALL TOOLSTRIP MOUSEHOVER
    /// <summary>
    /// active2 is set for the length of the handler, so a hover event that arrives while a balloon
    /// is being shown from an earlier one does nothing.
    /// </summary>
    private void CallButtons_MouseHover(object sender, EventArgs e)
    {
      if (!active2)
      {
        active2 = true;

        if (sender is ToolStrip)
        {
          // Pointer position in tbCalls client coordinates, compared below against each item's
          // Bounds.
          Point pointer = tbCalls.PointToClient(Control.MousePosition);
          Rectangle itembounds;

          ToolStripButton tbb = null;

          // The loop stops at the first item whose horizontal span contains the pointer's X. Which
          // item is then chosen depends on the docking edge and the pointer's Y.
          for (int i = 0; i < tbCalls.Items.Count; i++)
          {
            itembounds = tbCalls.Items[i].Bounds;

            if ((pointer.X >= itembounds.Left) && (pointer.X <= itembounds.Right))
            {
              // On a left or right edge with more than six items, the Y test is against half an
              // item's height, not the item's top. With a height of 32, Y = 10 picks item i and Y
              // = 20 picks item i + 6, the one six positions later that shares i's horizontal
              // span.
              if ((m_edge == AppBarEdges.Left) || (m_edge == AppBarEdges.Right))
              {
                if (tbCalls.Items.Count > 6)
                {
                  if (pointer.Y > (itembounds.Height / 2))
                  {
                    // If item i + 6 does not exist or is not a ToolStripButton, the exception is
                    // swallowed and tbb stays null, so no balloon is shown.
                    try
                    {
                      tbb = (ToolStripButton)tbCalls.Items[i + 6];
                    }
                    catch
                    {
                    }
                  }
                  else
                  {
                    tbb = (ToolStripButton)tbCalls.Items[i];
                  }
                  break;
                }
                else
                {
                  // With six or fewer items, only a pointer above half the height plus 10 selects
                  // a button. With a height of 32, that means Y < 26.
                  if (pointer.Y < ((itembounds.Height / 2) + 10))
                  {
                    tbb = (ToolStripButton)tbCalls.Items[i];
                  }
                  break;
                }
              }
              else
              {
                tbb = (ToolStripButton)tbCalls.Items[i];
                break;
              }
            }
          }

          // busyBalloon stays set until tmrBusyBalloon ticks, so hovering repeatedly shows at most
          // one balloon per timer interval.
          if ((tbb != null) && !busyBalloon)
          {
            busyBalloon = true;
            tmrBusyBalloon.Enabled = true;

            ShowBalloon(tbb);
          }
        }
        active2 = false;
      }
    }

    /// <summary>
    /// While docked to an edge, the form is forced topmost and brought forward the first time it
    /// moves without being topmost. Each move also calls EnableCommands on the client.
    /// </summary>
    private void frmAssist_LocationChanged(object sender, EventArgs e)
    {
      if ((toolbar.Edge != AppBarEdges.Floating) && (!TopMost))
      {
        TopMost = true;

        // Move toolbar to the foreground.
        BringToFront();
        Refresh();
      }

      if (m_client != null)
        m_client.EnableCommands();
    }

    #endregion


    #region CALL BUTTON CLICKED
    /// <summary>
    /// Click debounce: the first click arms tmrDelay, and later clicks are logged and dropped until
    /// tmrDelay_Tick disarms it.
    /// </summary>
    private void tbCalls_ButtonClick(object sender, EventArgs e)
    {
      try
      {
        if (tmrDelay.Enabled)
        {
          LogUtil.Log("Ignore Call Button Click with tmrDelay Enabled");
          return;
        }

        tmrDelay.Enabled = true;

        ToolStripButton tbb = (ToolStripButton)sender;

        // A button's Tag holds either a ParkChangeArgs, for a parking-orbit button, or a
        // CallTableEntry, for a call button.
        if (tbb.Tag is ParkChangeArgs)
        {
          if (tbUnpark.Enabled)
          {
            string dn = string.Empty;
            ParkChangeArgs pca = (ParkChangeArgs)tbb.Tag;

            // An orbit number of zero or less is passed as an empty string. ProcessUnpark is
            // called only when the orbit is Parked and tbUnpark is enabled.
            if (pca.Orbit > 0)
            {
              dn = pca.Orbit.ToString();
            }

            if (pca.State == ParkOrbitState.Parked)
              m_client.ProcessUnpark(dn);
          }
        }
        else
        {
          // A Tag of any other type makes this cast throw, and the outer catch logs the error. A
          // cleared Tag of null takes the "No call" branch.
          CallTableEntry cte = (CallTableEntry)tbb.Tag;

          if (cte != null)
          {
            LogUtil.Log("Call Button Click for {0}", cte);

            if (cte.IsCall)
            {
              m_client.ProcessEntryClick(cte);
            }
          }
          else
          {
            LogUtil.Log("No call for button {0}", tbb.Name);
          }
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("tbCalls_ButtonClick Error: {0}", ex.Message);
      }
    }

    #endregion


    #region CALL BALLOON TIP
    private void CallTip_Closed(object sender, EventArgs e)
    {
      RecreateBalloon();
    }

    /// <summary>
    /// Replaces the balloon with a new BalloonHelp. The old one is dropped from the owned forms,
    /// and m_balloonEntry is cleared. Because the Closed handler calls this method again, every
    /// close of the tip, including the 5-second timeout, leaves a fresh hidden instance ready for
    /// the next ShowBalloon.
    /// </summary>
    private void RecreateBalloon()
    {
      if (m_callTip != null)
      {
        RemoveOwnedForm(m_callTip);
        m_callTip = null;
      }

      m_balloonEntry = null;

      m_callTip = new BalloonHelp();

      // Calculate the anchor position
      if ((m_edge == AppBarEdges.Left) || (m_edge == AppBarEdges.Right))
      {
        // The initial anchor is near the bottom-right corner of the first call button for a
        // vertical bar, or 12,12 into the toolbar otherwise. ShowBalloon recomputes it before each
        // display.
        m_callTip.AnchorPoint = tbCalls.PointToScreen(new Point(tbCall0.Width - 4, tbCall0.Height - 4));
      }
      else
      {
        m_callTip.AnchorPoint = tbCalls.PointToScreen(new Point(12, 12));
      }

      LogUtil.Log("RecreateBalloon AnchorPoint = " + m_callTip.AnchorPoint.ToString());

      m_callTip.Closed += new EventHandler(CallTip_Closed);

      // Set the timeout to 5 seconds.
      m_callTip.Timeout = 5000;
      m_callTip.EnableTimeout = true;

      AddOwnedForm(m_callTip);
    }

    public void ShowAbandonedCallsList()
    {
      try
      {
        m_client.ShowAbandonedCallsList();
      }
      catch (Exception ex)
      {
        LogUtil.Log("frmAssist.ShowAbandonedCallsList: " + ex.Message);
      }
    }

    /// <summary>
    /// Hides any visible tip and fills it from the button's tab-separated ToolTipText. It then
    /// picks an icon from the button's image and anchors the tip over that button before showing
    /// it.
    /// </summary>
    internal void ShowBalloon(ToolStripButton tbb)
    {
      try
      {
        if (m_callTip.Visible)
          m_callTip.Visible = false;

        CallImages dialPhoto = CallImages.CallDt;
        CallImages onPhoto = CallImages.Call;
        CallImages heldPhoto = CallImages.CallHold;

        string[] tokens = tbb.ToolTipText.Split('\t');

        UpdateBalloon(tokens);

        // cx starts at the centre of the first button plus 12 and advances one tbCall0 width per
        // button before tbb, assuming equal widths. With a width of 40, button 0 gives 32, button
        // 1 gives 72 and button 2 gives 112.
        int cx = (tbCall0.Width / 2) + 12;
        int buttonIndex;

        // The icon follows the button image: a green handset for the dialing image, yellow for a
        // connected or held call, and the plain handset for anything else. Icon load failures are
        // ignored.
        for (buttonIndex = 0; buttonIndex < tbCalls.Items.Count; buttonIndex++)
        {
          if (tbb.Equals(tbCalls.Items[buttonIndex]))
          {
            if (tbb.ImageIndex == (int)dialPhoto)
            {
              try
              {
                m_callTip.Icon = CtiClientCommon.Properties.Resources.phone_unhook_green;
              }
              catch
              {
              }
            }
            else if ((tbb.ImageIndex == (int)onPhoto) || (tbb.ImageIndex == (int)heldPhoto))
            {
              try
              {
                m_callTip.Icon = CtiClientCommon.Properties.Resources.phone_unhook_yellow;
              }
              catch
              {
              }
            }
            else
            {
              try
              {
                m_callTip.Icon = CtiClientCommon.Properties.Resources.phone_unhook;
              }
              catch
              {
              }
            }

            break;
          }

          cx += tbCall0.Width;
        }

        // A negative y anchors the tip slightly above the toolbar's top edge.
        int cy = -6; //the height of balloon window and line
        Point p = new Point(cx, cy);

        if ((m_edge == AppBarEdges.Left) || (m_edge == AppBarEdges.Right))
        {
          if (toolbar.AutoHide)
          {
            cy = 2;
          }

          // On the left edge with the bar pinned, cx is pulled back by the toolbar width less 10.
          // On the right edge both coordinates move 10 pixels inward.
          if (m_edge == AppBarEdges.Left)
          {
            if (!toolbar.AutoHide)
            {
              cx -= tbCalls.Width - 10;
            }
          }
          else
          {
            cx += 10;
            cy += 10;
          }

          // Buttons past index 5 sit in the second row of a vertical bar, as in the hover handler.
          // For them x is shifted back by the toolbar width and y is fixed at 20.
          if (buttonIndex > 5)
          {
            p = new Point(cx - tbCalls.Width, 20);
          }
          else
          {
            p = new Point(cx, cy);
          }
        }
        else
        {
          // On a top or bottom bar the tip anchors halfway down the toolbar, except on the bottom
          // edge, where both branches use y = 4.
          cy = tbCalls.Height / 2;

          if (m_edge == AppBarEdges.Bottom)
          {
            if ((!toolbar.AutoHide) || (toolbar.IsActive))
            {
              cy = 4;
            }
            else
            {
              cy = 4;
            }
          }

          p = new Point(cx, cy);
        }

        m_callTip.AnchorPoint = tbCalls.PointToScreen(p);

        m_callTip.Refresh();

        LogUtil.Log("ShowBalloon AnchorPoint = {0} from client point {1}", m_callTip.AnchorPoint, p);

        m_callTip.Show();

        // m_balloonEntry records which call the visible tip describes. It is reached only if no
        // exception occurred above.
        m_balloonEntry = (CallTableEntry)tbb.Tag;
      }
      catch (Exception ex)
      {
        m_client.Log("Exception showing balloon: " + ex.Message);
      }
    }

    /// <summary>
    /// Token 0 becomes the caption. Tokens 1 to 3 become content lines, 2 through the StatusFmt
    /// resource and 3 through DurationFmt, and later tokens are ignored. For example,
    /// "Sales\t1001\tHeld\t0:42" gives the caption "Sales" and the content "1001", the formatted
    /// status and the formatted duration, separated by newlines. Null tokens leave the content
    /// empty.
    /// </summary>
    internal void UpdateBalloon(string[] tokens)
    {
      StringBuilder sb = new StringBuilder(256);

      if (tokens != null)
      {
        for (int i = 0; i < tokens.Length; i++)
        {
          switch (i)
          {
            case 0:
              m_callTip.Caption = tokens[i];
              break;

            case 1:
              sb.Append(tokens[i]);
              sb.Append("\n");
              break;

            case 2:
              sb.Append(Strings.Format(Strings.GetString("StatusFmt"), tokens[i]));
              sb.Append("\n");
              break;

            case 3:
              sb.Append(Strings.Format(Strings.GetString("DurationFmt"), tokens[i]));
              break;
          }
        }
      }

      m_callTip.Content = sb.ToString();

      // A visible tip is only repainted with the new text. A hidden one is shown.
      if (m_callTip.Visible)
      {
        m_callTip.Invalidate();
      }
      else
      {
        m_callTip.Show();
      }
    }

    #endregion


    #region REFRESH TIMER
    /// <summary>
    /// Polls the client on every tick and brings the toolbar in line with its state. Exceptions are
    /// logged with their stack trace, and the next tick tries again.
    /// </summary>
    private void tmrRefresh_Tick(object sender, EventArgs e)
    {
      try
      {
        // m_unlocked is cleared on every tick, so cbNumber_KeyDown ignores an Enter only if it
        // comes before the next tick.
        m_unlocked = false;

        if (m_client != null)
        {
          // UpdateActiveTable is given the full index range of CallEntries. The encryption icon is
          // shown only while calls exist and the RTP stream is encrypted.
          if (m_client.CallEntries.Count > 0)
          {
            UpdateActiveTable(0, m_client.CallEntries.Count - 1);

            bool bEncrypt = m_client.RtpEncrypted;

            if (bEncrypt != picEncrypt.Visible)
            {
              picEncrypt.Visible = bEncrypt;
            }
          }
          else
          {
            // With no call entries, every visible non-park button is hidden and its Tag cleared,
            // so a stale click logs "No call" instead of acting on an old entry.
            btnCM.Visible = false;
            for (int i = 0; i < tbCalls.Items.Count; i++)
            {
              if (!(tbCalls.Items[i].Tag is ParkChangeArgs) && tbCalls.Items[i].Visible)
              {
                LogUtil.Log("frmAssist.tmrRefresh_Tick:  Hide call button at {0}", i);
                tbCalls.Items[i].Tag = null;
                tbCalls.Items[i].Visible = false;
              }
            }
          }

          UpdateParkingLot();

          if (m_client.EnhancedVM || m_client.BelnetiaVM)
          {
            // The voicemail label shows red error text when the box ID or password is flagged
            // invalid, or the new-message count. Otherwise it is empty. Its width is the measured
            // text width plus 5 plus the icon width.
            if ((m_client.CurSettings.EnhancedVMSettings.EnableAccess) &&
                (m_client.VmHandler != null))
            {
              if ((m_client.VmHandler.InvalidBoxID) || (m_client.VmHandler.InvalidPassword))
              {
                lblVM.ForeColor = Color.Red;
                lblVM.Text = Strings.GetString("VM_CREDS_ERROR");

                lblVM.Width = Convert.ToInt32(lblGraphics.MeasureString(lblVM.Text, lblVM.Font).Width) + 5 + lblVM.Image.Width;

                // The help tooltip is set only when none exists, so it is not reassigned on every
                // tick.
                if (string.IsNullOrEmpty(toolTip1.GetToolTip(lblVM)))
                {
                  toolTip1.SetToolTip(lblVM, Strings.GetString("VM_CHECK_CREDS"));
                }
              }
              else if (m_client.VmHandler.NewMessagesCount > 0)
              {
                lblVM.ForeColor = Color.Black;
                lblVM.Text = m_client.VmHandler.NewMessagesCount.ToString();

                lblVM.Width = Convert.ToInt32(lblGraphics.MeasureString(lblVM.Text, lblVM.Font).Width) + 5 + lblVM.Image.Width;
              }
              else
              {
                lblVM.Text = string.Empty;
              }
            }
            else
            {
              lblVM.Text = string.Empty;
            }
          }
          else
          {
            lblVM.Text = string.Empty;
          }

          // The label is hidden only when it is empty and its background is WhiteSmoke. When
          // shown, it sits beside the encryption icon, or in its place if that icon is hidden.
          if ((lblVM.Text == string.Empty) && (lblVM.BackColor == Color.WhiteSmoke))
          {
            lblVM.Visible = false;
            toolTip1.SetToolTip(lblVM, string.Empty);
          }
          else
          {
            lblVM.Visible = true;
            lblVM.Top = picEncrypt.Top;

            if (picEncrypt.Visible)
            {
              lblVM.Left = picEncrypt.Right + 5;
            }
            else
            {
              lblVM.Left = picEncrypt.Left;
            }
          }

          if ((m_client.AllowAbandonedCallAlerts) &&
              (m_client.CurSettings.AlertSettings.EnableAlerts))
          {
            if (m_client.AbandonedCallsCount > 0)
            {
              lblAlerts.ForeColor = Color.Black;
              lblAlerts.Text = m_client.AbandonedCallsCount.ToString();

              // The Tag counter cycles 0 to 3 through "& 3". Ticks 0 and 1 use image 5 and ticks 2
              // and 3 use image 4, so the alert icon alternates every two ticks. The Tag must
              // already hold a boxed int, or the cast throws into the catch.
              switch ((int)lblAlerts.Tag)
              {
                case 0:
                case 1:
                  lblAlerts.ImageIndex = 5;
                  break;

                case 2:
                case 3:
                  lblAlerts.ImageIndex = 4;
                  break;
              }

              lblAlerts.Tag = ((int)lblAlerts.Tag + 1) & 3;

              lblAlerts.Width = Convert.ToInt32(lblGraphics.MeasureString(lblAlerts.Text, lblAlerts.Font).Width) + 5 + lblAlerts.Image.Width;
            }
            else
            {
              lblAlerts.Text = string.Empty;
            }
          }
          else
          {
            lblAlerts.Text = string.Empty;
          }

          // The alerts label goes to the right of the voicemail label, or else of the encryption
          // icon, or else in the icon's place.
          if (lblAlerts.Text == string.Empty)
          {
            lblAlerts.Visible = false;
          }
          else
          {
            lblAlerts.Visible = true;
            lblAlerts.Top = lblVM.Top;

            if (lblVM.Visible)
            {
              lblAlerts.Left = lblVM.Right + 5;
            }
            else if (picEncrypt.Visible)
            {
              lblAlerts.Left = picEncrypt.Right + 5;
            }
            else
            {
              lblAlerts.Left = picEncrypt.Left;
            }
          }

          TelephonyFeatures newMask = m_client.CommandMask;

          // EnableButtons runs only when the command mask, recording state, data-conference or
          // video availability, or layout size has changed. It also runs when Answer is enabled
          // but no longer in the mask. Otherwise the buttons are left as they are.
          if ((m_lastMask != newMask) ||
              (m_recording != m_client.IsRecording) ||
              (tbDataConf.Enabled != m_client.CanDataConference) ||
              ((tbAnswer.Enabled) && ((newMask & TelephonyFeatures.Answer) == 0)) ||
              ((tbVideo.Enabled != m_client.HasVideo) || m_sizeChanged))
          {
            if ((m_client.Calls.Count == 0) && tbAnswer.Enabled)
            {
              LogUtil.Log("frmAssist.tmrRefresh:  [1] Mismatch Raise Enable Buttons {0} instead of {1}", newMask, m_lastMask);
            }

            m_sizeChanged = false;
            m_lastMask = newMask;
            m_recording = m_client.IsRecording;

            EnableButtons(m_lastMask);
          }
          else if ((m_client.FindOfferingCall() != null) &&
                   ((m_lastMask & TelephonyFeatures.Answer) == 0) &&
                   (m_client.Calls.Count == 1))
          {
            LogUtil.Log("frmAssist.tmrRefresh:  [2] No Answer with offering call Raise Enable Buttons {0}", newMask);

            m_lastMask = m_client.CurrentMask;
            m_recording = m_client.IsRecording;
            EnableButtons(m_lastMask);
          }
          else if (m_acdConn != null)
          {
            // A change in the ACD connection state re-applies the same mask, so ACD-dependent
            // buttons are refreshed.
            if (m_acdState != m_acdConn.CurrentState)
            {
              EnableButtons(m_lastMask);
            }
          }

          // picRtc has three states: the sharing bitmap, a warning background with an error
          // tooltip when the connection is lost, or hidden. The null checks swap images only once
          // per change of state.
          if (m_client.SharingActive)
          {
            if (picRtc.Visible == false)
            {
              picRtc.Visible = true;
            }

            if (picRtc.Image == null)
            {
              picRtc.BackgroundImage = null;
              picRtc.Image = bmpRtcA;

              toolTip1.SetToolTip(picRtc, string.Empty);
            }

            // While sharing, the sharing image is repainted on every tick.
            picRtc.Invalidate();
          }
          else if (m_client.ConnectionLost)
          {
            if (picRtc.Visible == false)
            {
              // Show the control to display the error message.
              picRtc.Visible = true;
            }

            if (picRtc.BackgroundImage == null)
            {
              picRtc.Image = null;
              picRtc.BackgroundImage = bmpWarning;

              toolTip1.SetToolTip(picRtc, Strings.GetString("CtiClient_MsgBox23"));
            }
          }
          else if (picRtc.Visible)
          {
            picRtc.Visible = false;
            picRtc.BackgroundImage = null;
            toolTip1.SetToolTip(picRtc, string.Empty);
          }
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("tmrRefresh_Tick error: " + ex.Message);
        LogUtil.Log(ex.StackTrace);
      }
    }
    #endregion


    #region Context Menu Options
    private void mnuDialRules_Click(object sender, EventArgs e)
    {
    }

    private void mnuSpeedDial_Click(object sender, EventArgs e)
    {
    }

    private void mnuLocSet_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The menu handlers below forward to m_client. Actions that need a target number pass their
    /// DestinationStates value to EnableDestination, and the others call a direct handler.
    /// </summary>
    private void mnuAnswer_Click(object sender, EventArgs e)
    {
      m_client.HandleAnswer();
    }

    private void mnuHold_Click(object sender, EventArgs e)
    {
      m_client.HandleHold();
    }

    private void mnuTransfer_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Transfer);
    }

    private void mnuDrop_Click(object sender, EventArgs e)
    {
      m_client.HandleDrop();
    }

    private void mnuConference_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Conference);
    }

    private void mnuPage_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Page);
    }

    private void mnuPark_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Park);
    }

    private void mnuUnpark_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Unpark);
    }

    private void mnuCustomWindow_Click(object sender, EventArgs e)
    {
      m_client.ToggleCustomWindow();
    }

    private void mnuPhoneImage_Click(object sender, EventArgs e)
    {
      // Reuses the phone button's click handler, passing cmPhone as the sender.
      cmPhone_Click(cmPhone, e);
    }

    private void mnuRecord_Click(object sender, EventArgs e)
    {
      m_client.ToggleRecording(false);
    }

    private void mnuForward_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.QuickForward);
    }

    private void mnuDND_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.DoNotDisturb);
    }

    private void mnuPickup_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Pickup);
    }

    private void mnuBarge_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.Bargein);
    }

    private void mnuMusic_Click(object sender, EventArgs e)
    {
      m_client.HandleBackgroundMusic();
    }

    private void mnuCustMsg_Click(object sender, EventArgs e)
    {
      m_client.EnableDestination(DestinationStates.CustMsg);
    }

    private void mnuAutoCB_Click(object sender, EventArgs e)
    {
      m_client.HandleAutoCallback();
    }

    private void mnuAutoRedial_Click(object sender, EventArgs e)
    {
      m_client.HandleAutoRedial();
    }

    private void mnuCBReq_Click(object sender, EventArgs e)
    {
      m_client.HandleCallbackRequest();
    }

    private void mnuVOSplit_Click(object sender, EventArgs e)
    {
      m_client.HandleVoiceOver();
    }

    #endregion 
    
    
    #region Assistant Dialog Open and Close 
    /// <summary>
    /// Hiding is cancelled while a call is offering and pop-up-on-call is set, while either
    /// drop-down list is open, or while bStarting is set during the startup window.
    /// </summary>
    private void frmAssist_BeforeHide(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (m_client.PopupOnCall && (m_client.FindOfferingCall() != null))
      {
        e.Cancel = true;
      }

      if (cbtDir.DroppedDown)
      {
        e.Cancel = true;
      }
      else if (cbNumber.DroppedDown)
      {
        e.Cancel = true;
      }

      if (bStarting)
        e.Cancel = true;

      LogUtil.Log("frmAssist.BeforeHide: Starting = {0}", bStarting);
    }

    /// <summary>
    /// Shows a deferred balloon for balloonButton once the toolbar is visible and no balloon is
    /// busy. Until then the timer stays enabled and retries on each tick.
    /// </summary>
    private void tmrBalloon_Tick(object sender, EventArgs e)
    {
      if (balloonButton != null)
      {
        if ((!toolbar.IsHidden) && (!busyBalloon))
        {
          busyBalloon = true;
          tmrBalloon.Enabled = false;

          ShowBalloon(balloonButton);

          balloonButton = null;

          tmrBusyBalloon.Enabled = true;
        }
      }
      else
      {
        Console.WriteLine("Ignore balloon tick because no button");
      }
    }

    private void btnFile_Click(object sender, EventArgs e)
    {
      LogUtil.Log("btnMainHold.Location = {0} & Visible = {1}", btnMainHold.Location, btnMainHold.Visible);
      LogUtil.Log("btnFile.Location = {0}", btnFile.Location);

      // Opens the main menu just below btnFile.
      cmMain.Show(btnFile, new Point(0, btnFile.Height));
    }

    /// <summary>
    /// Copies the chosen MRU entry into the edit text so it can be dialed.
    /// </summary>
    private void cbNumber_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cbNumber.SelectedIndex >= 0)
      {
        cbNumber.Text = cbNumber.SelectedItem.ToString();
      }
    }

    /// <summary>
    /// Two-phase startup. On the first tick bStarting is set, the docked size and auto-hide are
    /// applied, the layout and balloon are rebuilt, and the timer is re-armed for 5000 ms. The
    /// second tick clears bStarting and stops the timer with its interval back at 50. bInitial
    /// flips on every tick.
    /// </summary>
    private void tmrStart_Tick(object sender, EventArgs e)
    {
      if (bInitial)
      {
        bStarting = true;

        tmrStart.Enabled = false;

        m_client.Log("Changing Assistant Layout");

        //not floating, set height and hide state
        if (m_edge != AppBarEdges.Floating)
        {
          // A top or bottom bar spans the primary monitor's width at the toolbar's preferred
          // height. A left or right bar spans its height at the preferred width.
          if (m_edge == AppBarEdges.Top || m_edge == AppBarEdges.Bottom)
          {
            this.Width = SystemInformation.PrimaryMonitorSize.Width;
            this.Height = toolbar.PreferredHeight;
          }
          else
          {
            this.Height = SystemInformation.PrimaryMonitorSize.Height;

            this.Width = toolbar.PreferredWidth;
          }
        }

        toolbar.AutoHide = m_client.AutoHide;
        toolbar.Edge = m_edge;

        ChangeLayout();

        m_client.Log("Recreating call tip balloon");
        RecreateBalloon();

        // Need to show it so lblVM is valid to set the message.
        if (toolbar.AutoHide)
        {
          toolbar.ShowAutoHideAppBar(true);
          Activate();
        }

        tmrStart.Interval = 5000;
        tmrStart.Enabled = true;
      }
      else
      {
        bStarting = false;

        tmrStart.Interval = 50;
        tmrStart.Enabled = false;

        LogUtil.Log("frmAssist Reset starting flag");
      }

      bInitial = !bInitial;
    }
    #endregion

    #region MENU HANDLERS
    private void btnExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Preferences are opened from tmrPrefPop_Tick instead of directly inside the menu click.
    /// </summary>
    private void menuItem3_Click(object sender, EventArgs e)
    {
      // Show the options form.
      tmrPrefPop.Enabled = true;
    }

    private void menuItem4_Click(object sender, EventArgs e)
    {
      btnExit_Click(sender, e);
    }

    private void niTaskTray_MouseDown(object sender, MouseEventArgs e)
    {
      if (!ShowInTaskbar)
      {
        Activate();
      }
      else
      {
        Activate();
      }
    }

    private void btnMainHold_Click(object sender, System.EventArgs e)
    {
      m_client.HandleHold();
    }

    /// <summary>
    /// Ends the busy window begun when a balloon was shown, allowing the next hover or deferred
    /// balloon.
    /// </summary>
    private void tmrBusyBalloon_Tick(object sender, EventArgs e)
    {
      busyBalloon = false;

      tmrBusyBalloon.Enabled = false;
    }

    private void menuItem5_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// One-shot redraw: it rebuilds the layout, re-applies the docking edge and stops itself.
    /// </summary>
    private void tmrRedraw_Tick(object sender, EventArgs e)
    {
      ChangeLayout();
      toolbar.Edge = m_edge;
      Invalidate();

      tmrRedraw.Enabled = false;
    }

    /// <summary>
    /// Ends the click debounce window begun in tbCalls_ButtonClick.
    /// </summary>
    private void tmrDelay_Tick(object sender, EventArgs e)
    {
      tmrDelay.Enabled = false;
    }

    private void mnuUpgrade_Click(object sender, EventArgs e)
    {
    }

    private void menuItem7_Click(object sender, EventArgs e)
    {
      // Show the help file.
      m_client.ShowHelpFile(HELP_FILE);
    }

    /// <summary>
    /// The About box states whether remote (third-party) or first-party call control is in use. It
    /// adds the current extension only when one is set.
    /// </summary>
    private void menuItem8_Click(object sender, EventArgs e)
    {
      string additionalInfo = string.Empty;
      if (m_client.CygnusSettings.UseRemoteCallControl)
      {
        additionalInfo = additionalInfo + Strings.GetString("ThirdParty") + "\n";
      }
      else
      {
        additionalInfo = additionalInfo + Strings.GetString("FirstParty") + "\n";
      }

      // Show the about dialog box.
      frmAbout about = new frmAbout(this, Application.ProductVersion, additionalInfo);
      if (m_client.CurrentExtension.Length > 0)
      {
        about.ExtraString = string.Format(Strings.GetString("CurrentExtension"), m_client.CurrentExtension);
      }

      about.Encrypted = m_client.RtpEncrypted;
      about.ShowDialog(this);
    }

    private void tmrPrefPop_Tick(object sender, EventArgs e)
    {
      tmrPrefPop.Enabled = false;
      m_client.ShowPreferences();
    }


    #endregion 

    #region Timed Handlers 
    /// <summary>
    /// One-shot timer that opens the directory entry editor in "edit" mode.
    /// </summary>
    private void timer2_Tick(object sender, System.EventArgs e)  //used for edit button
    {
      timer2.Enabled = false;
      NewDirEntry("edit");
    }

    private void btnCM_Click(object sender, EventArgs e)
    {
      m_client.ScreenPop();
    }

    /// <summary>
    /// Enter dials the typed number only when btnDial shows the dial image, a client exists and the
    /// text is not empty. The first Enter after a session unlock is swallowed while m_unlocked is
    /// still set.
    /// </summary>
    private void cbNumber_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        if (m_unlocked)
        {
          m_unlocked = false;
          LogUtil.Log("cbNumber_KeyDown:  Ignore <Enter> after session unlock");
        }
        else
        {
          if ((btnDial.Image == imgDial) && (m_client != null) && (cbNumber.Text.Length > 0))
          {
            m_client.InitiateDial(cbNumber.Text);
          }
        }
      }
    }

    /// <summary>
    /// Moves text to the top of the number list. If it is already first, it is only selected. If it
    /// is found further down, the entry equal to the combo's current text is removed before the
    /// insert.
    /// </summary>
    private void AddToMRU(string text)
    {
      int idx = cbNumber.Items.IndexOf(text);

      if (idx == 0)
      {
        cbNumber.SelectedIndex = 0;
        return;
      }
      else if (idx > 0)
      {
        cbNumber.Items.Remove(cbNumber.Text);
      }

      // Trims the list to 20 entries before inserting, so it holds at most 21 afterwards. With 25
      // entries, index 20 is removed five times, and the insert makes 21.
      for (; cbNumber.Items.Count > 20; cbNumber.Items.RemoveAt(20)) ;

      cbNumber.Items.Insert(0, text);
      cbNumber.SelectedIndex = 0;

      Directory.ContactItem ci;
      // Walks up from the selected directory node to the nearest ContactItem. With no selected
      // node or no such ancestor, there is no contact and the directory text is cleared.
      Tree t = (Tree)cbtDir.TreeDropDown.SelectedNode;

      while ((t != null) && !(t.Tag is Directory.ContactItem))
      {
        t = (Tree)t.Parent;
      }

      if (t == null)
      {
        cbtDir.Text = "";
        return;
      }

      ci = (Directory.ContactItem)t.Tag;

      // The directory text is kept only if text equals the contact's main number or any of its
      // alternate numbers, under String.Compare. Otherwise it is cleared.
      bool match = false;
      if (String.Compare(ci.Number, text) == 0)
      {
        match = true;
      }

      for (int i = 0; i < ci.AlternateNumbers.Count; i++)
      {
        if (String.Compare(ci.AlternateNumbers[i].Number, text) == 0)
        {
          match = true;
        }
      }

      if (match == false)
      {
        cbtDir.Text = "";
      }
    }

    #endregion

    #region Client UI Interface Handlers 

    private void m_client_UpdateCallTable(int startIdx, int endIdx)
    {
    }

    /// <summary>
    /// May be called from a non-UI thread. It re-posts itself through BeginInvoke, then removes the
    /// first non-park button whose Tag equals the entry.
    /// </summary>
    private void RemoveCallEntry(CallTableEntry entry)
    {
      try
      {
        if (this.InvokeRequired)
        {
          this.BeginInvoke(new RemoveCallEntryEvent(RemoveCallEntry), new Object[] { entry });
        }
        else
        {
          for (int i = 0; i < tbCalls.Items.Count; i++)
          {
            if (!(tbCalls.Items[i].Tag is ParkChangeArgs) && entry.Equals(tbCalls.Items[i].Tag))
            {
              tbCalls.Items.RemoveAt(i);
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("frmAssist.RemoveCallEntry: " + ex.Message);
        LogUtil.Log(ex.StackTrace);
      }
    }

    #endregion

    #region Quickmessage Event Handlers

    /// <summary>
    /// Re-posts itself to the UI thread if needed. When chimes are enabled, it reads the whole
    /// sound resource into a byte array and plays it, ignoring any failure. Each message opens its
    /// own frmMessage window.
    /// </summary>
    public void m_QMsgClient_MsgReceived(TorvoTix.QuickMessage.QMsgUser sender, TorvoTix.QuickMessage.QMsgMessage msg)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new RxMsgHandler(m_QMsgClient_MsgReceived), new Object[] { sender, msg });
        return;
      }

      // Play a sound for the new message.
      if (m_client.ChimeOnMessage)
      {
        try
        {
          Stream sound = CtiClientCommon.Properties.Resources.NewTextMessage;

          if (sound != null)
          {
            byte[] soundData = new byte[sound.Length];
            sound.Read(soundData, 0, Convert.ToInt32(sound.Length));
            SoundPlayer.Play(soundData);
          }
        }
        catch
        {
        }
      }

      LogUtil.Log("frmAssist.Show QMsg {0}", msg.Text);

      TorvoTix.QuickMessage.frmMessage message = new TorvoTix.QuickMessage.frmMessage(m_client.QuickMessageClient);
      message.messages.Add(msg);
      message.Show();
    }

    /// <summary>
    /// Only marshals to the UI thread. Once there, the call returns without further action.
    /// </summary>
    public void m_QMsgClient_ReplyReceived(TorvoTix.QuickMessage.QMsgUser sender, TorvoTix.QuickMessage.QMsgMessage original, string reply)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new RxReplyHandler(m_QMsgClient_ReplyReceived), new Object[] { sender, original, reply });
      }
    }
    #endregion


    private void mnuDirectory_Click(object sender, EventArgs e)
    {
      m_client.ShowDirectory();
    }

    /// <summary>
    /// The timer is stopped while the check and any dialog run, so a tick cannot reopen the dialog.
    /// If the trial has expired and the license dialog is not confirmed, the user is told,
    /// ConfirmExit is turned off and the form closes.
    /// </summary>
    private void tmrTrialPeriod_Tick(object sender, EventArgs e)
    {
      tmrTrialPeriod.Enabled = false;

      try
      {
        if (m_client.TrialPeriod.TrialPeriodExpired)
        {
          // Show the license dialog box.
          frmLicense licenseDlg = new frmLicense();
          DialogResult result = licenseDlg.ShowDialog(this);
          if (result != DialogResult.OK)
          {
            MessageBox.Show(this, Strings.GetString("Assist_MsgBox4"),
                            Strings.GetString("TrialExpired"), MessageBoxButtons.OK, MessageBoxIcon.Information);

            m_client.ConfirmExit = false;

            // Close the application.
            Close();
          }
          else
          {
            tmrTrialPeriod.Enabled = false;
          }
        }
      }
      catch
      {
      }

      // Re-armed after every check, so the trial state is checked again on each interval.
      tmrTrialPeriod.Enabled = true;
    }
  }

}
