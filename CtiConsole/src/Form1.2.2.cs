/*
 * Lets a borderless console window be dragged and resized with the mouse, and turns context-menu
 * and toolbar clicks into telephony requests on m_client. The mouse handlers share a set of
 * fields: CanMove, MyMousePosition, cursorPos, mouseVector, ResizeCursorPosition, frmRectangle and
 * eraseFrame. MouseDown decides whether a left press in the header is a move and records the
 * anchor point. MouseMove then either moves the form or draws a dashed outline of the proposed
 * size, and MouseUp erases that outline and applies it to Bounds. The BLF click handler picks
 * dial, pickup, transfer or a busy-destination action from the current call and button state,
 * while most button handlers pass a single request to m_client and log any exception.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.XPath;

using CtiClientCommon;
using Draterio.Windows.Forms.v1.Common;
using Draterio.Windows.Forms.v1.EntryLib;
using OS_Info;
using TorvoTix.Constants;
using TorvoTix.Csta;
using TorvoTix.Directory;
using TorvoTix.MEF;
using TorvoTix.MseChat;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using TorvoTix.XmlExtensions;
using ElriNia;
using RpwCall = TorvoTix.UdpEvent.Call;
using VelraLin;
using XmlUser = TorvoTix.UdpEvent.XmlUser;
using XmlEventType = TorvoTix.UdpEvent.XmlEventType;

using CtiApp = CtiClientCommon.Module.CtiApp;
using PubCtiApp = CtiClientCommon.Module.PubCtiApp;

namespace CtiConsole
{
  public partial class Form1 : Form, IConsoleForm
  {
    #region Event Handlers

    /// <summary>
    /// Acts like the resize button, then stores the new bounds in frmRectangle. WinForms raises
    /// MouseUp after a double-click, and MouseUp applies frmRectangle to Bounds whenever the two
    /// differ, so without this line the size change would be undone.
    /// </summary>
    private void elRichPanel1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      try
      {
        this.btnResize_Click(btnResize, new EventArgs());
        frmRectangle = this.Bounds;
      }
      catch (Exception ex)
      {
        Log("Form1.elRichPanel1_MouseDoubleClick: " + ex.Message);
      }
    }

    private void elRichPanel1_MouseDown(object sender, MouseEventArgs e)
    {
      try
      {
        // Pointer coordinates arrive relative to the sender and are converted to elRichPanel1
        // coordinates so they can be tested against header and button bounds in one space.
        int x = e.X, y = e.Y;

        if (sender != elRichPanel1)
        {
          if (sender == btnAcd)
          {
            // For btnAcd and btnPresence the offset comes from pnlAgentButton and
            // pnlPresenceButton rather than from the button's own Left and Top.
            x += this.pnlAgentButton.Location.X; y += this.pnlAgentButton.Top;
          }
          else if (sender == btnPresence)
          {
            x += this.pnlPresenceButton.Location.X; y += this.pnlPresenceButton.Top;
          }
          else
          {
            x += ((Control)sender).Left; y += ((Control)sender).Top;
          }
        }

        // A move may start only with the left button, inside the header band and below the top
        // grip strip, so a press within gripSize of the top edge stays free for resizing. For
        // example, with gripSize 4 and a header 30 high, y = 10 can start a move, while y = 2 and
        // y = 35 cannot.
        if (y < elRichPanel1.HeaderStyle.Height && y > gripSize && e.Button == MouseButtons.Left)
        {
          CanMove = true;

          // A press over any header button or over the close, minimize, resize, presence or agent
          // controls cancels the move, so the click goes to that control and does not drag the
          // window.
          foreach (HeaderButton b in elRichPanel1.HeaderStyle.ButtonStyle.Buttons)
          {
            if (b.Bounds.Contains(x, y))
              CanMove = false;
          }

          if (this.btnClose.Bounds.Contains(x, y))
            CanMove = false;
          if (this.btnMinimize.Bounds.Contains(x, y))
            CanMove = false;
          if (this.btnResize.Bounds.Contains(x, y))
            CanMove = false;
          if (this.pnlPresenceButton.Bounds.Contains(x, y))
            CanMove = false;
          if (this.pnlAgentButton.Bounds.Contains(x, y))
            CanMove = false;

          // MyMousePosition is the drag anchor; Point.Empty tells MouseMove that no drag is in
          // progress.
          if (CanMove)
            MyMousePosition = new Point(x, y);
          else
            MyMousePosition = Point.Empty;
        }
        else
        {
          CanMove = false;
          MyMousePosition = Point.Empty;
        }

        // frmRectangle restarts from the current bounds on each press, so a move or resize outline
        // always begins at the window's real position and size.
        frmRectangle.Location = this.Bounds.Location;
        frmRectangle.Size = this.Bounds.Size;
        // DrawReversibleFrame inverts screen pixels, so drawing the same rectangle a second time
        // erases it. eraseFrame records that an outline is on screen and must be redrawn once to
        // remove it.
        if (!CanMove && !(sender is ToolStripSplitButton))
        {
          ControlPaint.DrawReversibleFrame(frmRectangle, Color.Black, FrameStyle.Dashed);
          eraseFrame = true;
        }
      }
      catch (Exception ex)
      {
        Log("Form1.elRichPanel1_MouseDown: " + ex.Message);
      }
    }

    /// <summary>
    /// Runs only when an edge had been detected. It puts every panel's cursor back to the default
    /// and sets cursorPos to DONT_CARE, so the next MouseMove detects edges again. MouseUp calls
    /// this first, so every button release also ends edge mode.
    /// </summary>
    private void elRichPanel1_MouseLeave(object sender, EventArgs e)
    {
      try
      {
        if (cursorPos != CursorPosition.DONT_CARE)
        {
          elRichPanel1.ContainerStyle.Cursor = DefaultCursor;
          elRichPanel1.HeaderStyle.Cursor = DefaultCursor;
          pnlAllCalls.Cursor = DefaultCursor;
          this.gbActive.Cursor = DefaultCursor;
          pnlBlfs.Cursor = DefaultCursor;
          pnlButtons.Cursor = DefaultCursor;
          pnlHeaderButtons.Cursor = DefaultCursor;
          pnlMenu.Cursor = DefaultCursor;
          pnlPresence.Cursor = DefaultCursor;
          pnlAgent.Cursor = DefaultCursor;
          pnlPresenceButton.Cursor = DefaultCursor;
          pnlAgentButton.Cursor = DefaultCursor;
          pnlStatusStrip.Cursor = DefaultCursor;
          pnlOrbits.Cursor = DefaultCursor;
          this.lblTitle.Cursor = DefaultCursor;
          cursorPos = CursorPosition.DONT_CARE;

          // Clearing the anchor stops a drag that continued outside the panel from resuming when
          // the pointer comes back.
          MyMousePosition = Point.Empty;
        }
      }
      catch (Exception ex)
      {
        Log("Form1.elRichPanel1_MouseLeave: " + ex.Message);
      }
    }

    private void elRichPanel1_MouseMove(object sender, MouseEventArgs e)
    {
      Cursor rCursor = DefaultCursor;
      try
      {
        // Moving and resizing apply only while _WindowState is Normal; in any other state the
        // cursor is left unchanged.
        if (_WindowState == FormWindowState.Normal)
        {
          int x = e.X, y = e.Y;

          if (sender != elRichPanel1)
          {
            // Unlike MouseDown, every non-panel sender is offset by its own Left and Top, with no
            // special case for the agent or presence buttons.
            x += ((Control)sender).Left; y += ((Control)sender).Top;
          }

          // Moves the form by the pointer's change from the anchor. The panel moves with the form,
          // so the anchor stays valid between events. For example, anchor (100,10) and pointer
          // (105,12) move the form by (5,2), which puts the pointer back at (100,10) in panel
          // terms.
          if (e.Button == MouseButtons.Left && MyMousePosition != Point.Empty && cursorPos == CursorPosition.DONT_CARE && CanMove)
          {
            this.Location = new Point(
              this.Location.X + (x - MyMousePosition.X), this.Location.Y + (y - MyMousePosition.Y));
            _Location = Location;
            // frmRectangle tracks the moved location so that MouseUp finds it equal to Bounds and
            // does not change the window.
            frmRectangle.Location = this.Location;
          }
          else if (Sizable)
          {
            // Resizing happens only while the left button is held and an edge was recorded in
            // cursorPos during an earlier hover. mouseVector keeps one horizontal and one vertical
            // direction, each taken from the pointer's position relative to ResizeCursorPosition.
            // When a coordinate is equal to that position, the previous direction bit for that
            // axis is kept.
            if (e.Button == MouseButtons.Left && cursorPos != CursorPosition.DONT_CARE)
            {
              if (elRichPanel1.PointToClient(Cursor.Position).X > ResizeCursorPosition.X)
              {
                mouseVector &= ~MouseDirection.LEFT;
                mouseVector |= MouseDirection.RIGHT;
              }
              else if (elRichPanel1.PointToClient(Cursor.Position).X < ResizeCursorPosition.X)
              {
                mouseVector &= ~MouseDirection.RIGHT;
                mouseVector |= MouseDirection.LEFT;
              }

              if (elRichPanel1.PointToClient(Cursor.Position).Y > ResizeCursorPosition.Y)
              {
                mouseVector &= ~MouseDirection.UP;
                mouseVector |= MouseDirection.DOWN;
              }
              else if (elRichPanel1.PointToClient(Cursor.Position).Y < ResizeCursorPosition.Y)
              {
                mouseVector &= ~MouseDirection.DOWN;
                mouseVector |= MouseDirection.UP;
              }

              // The motion bits and edge bits are combined into one ResizeDirection value. The two
              // masked switches below then handle the vertical and horizontal parts separately, so
              // a corner drag updates both height and width in the same event.
              ResizeDirection direction =
                (ResizeDirection)((int)mouseVector | (int)cursorPos);

              // tempRectangle is in screen coordinates while the pointer tests use panel
              // coordinates. A bottom-edge drag sets the height to the pointer's Y within the
              // panel. A top-edge drag moves Y to the pointer's screen Y and subtracts the
              // pointer's panel Y from the height. For example, with Height 400 and the pointer 30
              // below the top, the new height is 370.
              Rectangle tempRectangle = this.Bounds;
              switch (direction &
                (ResizeDirection.DownFromBottom | ResizeDirection.UpFromTop))
              {
                case ResizeDirection.DownFromBottom:
                  if (Cursor.Position.Y >= this.Top)
                  {
                    tempRectangle.Height = elRichPanel1.PointToClient(Cursor.Position).Y;
                  }
                  break;

                case ResizeDirection.DownFromTop:
                  // Shrinking cases require the resulting height to stay above MinimumHeight.
                  // Growing cases check only that the pointer is not past the opposite edge of the
                  // window.
                  if (this.Height - elRichPanel1.PointToClient(Cursor.Position).Y > MinimumHeight)
                  {
                    tempRectangle.Y = Cursor.Position.Y;
                    tempRectangle.Height = this.Height - elRichPanel1.PointToClient(Cursor.Position).Y;
                  }
                  break;

                case ResizeDirection.UpFromBottom:
                  if (elRichPanel1.PointToClient(Cursor.Position).Y > MinimumHeight)
                  {
                    tempRectangle.Height = elRichPanel1.PointToClient(Cursor.Position).Y;
                  }
                  break;

                case ResizeDirection.UpFromTop:
                  if (Cursor.Position.Y <= this.Bottom)
                  {
                    tempRectangle.Y = Cursor.Position.Y;
                    tempRectangle.Height = this.Height - elRichPanel1.PointToClient(Cursor.Position).Y;
                  }
                  break;
              }
              switch (direction &
                (ResizeDirection.LeftFromLeft | ResizeDirection.RightFromRight))
              {
                case ResizeDirection.LeftFromLeft:
                  // The horizontal cases mirror the vertical ones. Dragging the left edge moves X
                  // to the pointer's screen X and takes the pointer's panel X off the width, so
                  // with Width 300 and the pointer at x = 20 the width becomes 280. That new width
                  // is allowed in the shrinking case only if it is larger than MinimumWidth.
                  if (elRichPanel1.PointToClient(Cursor.Position).X <= this.Width)
                  {
                    tempRectangle.X = Cursor.Position.X;
                    tempRectangle.Width = this.Width - elRichPanel1.PointToClient(Cursor.Position).X;
                  }
                  break;

                case ResizeDirection.LeftFromRight:
                  if (elRichPanel1.PointToClient(Cursor.Position).X > MinimumWidth)
                  {
                    tempRectangle.Width = elRichPanel1.PointToClient(Cursor.Position).X;
                  }
                  break;

                case ResizeDirection.RightFromLeft:
                  if (this.Width - elRichPanel1.PointToClient(Cursor.Position).X > MinimumWidth)
                  {
                    tempRectangle.X = Cursor.Position.X;
                    tempRectangle.Width = this.Width - elRichPanel1.PointToClient(Cursor.Position).X;
                  }
                  break;

                case ResizeDirection.RightFromRight:
                  if (Cursor.Position.X >= this.Left)
                  {
                    tempRectangle.Width = elRichPanel1.PointToClient(Cursor.Position).X;
                  }
                  break;

                case ResizeDirection.LeftFromBottomLeft:
                  break;

                case ResizeDirection.RightFromBottomLeft:
                  break;
              }

              // The outline is redrawn only when the proposed bounds change: the old frame is
              // erased by drawing it again, then the new one is drawn. The form itself is not
              // resized until MouseUp.
              if (!frmRectangle.Equals(tempRectangle))
              {
                if (eraseFrame)
                {
                  ControlPaint.DrawReversibleFrame(frmRectangle, Color.Black, FrameStyle.Dashed);
                }

                frmRectangle = tempRectangle;

                ControlPaint.DrawReversibleFrame(frmRectangle, Color.Black, FrameStyle.Dashed);
                eraseFrame = true;
              }
            }
            else        // if we're not resizing
            {
              // Hover mode recomputes the edge from scratch on every move: a pointer within
              // gripSize of a side sets that side's flag, and left is tested before right and top
              // before bottom. For example, with gripSize 4 and Width 300, x = 2 gives LEFT and x
              // = 297 gives RIGHT.
              cursorPos = CursorPosition.DONT_CARE;
              if (elRichPanel1.PointToClient(Cursor.Position).X < gripSize)
                cursorPos |= CursorPosition.LEFT;
              else if (elRichPanel1.PointToClient(Cursor.Position).X > this.Width - gripSize)
                cursorPos |= CursorPosition.RIGHT;

              if (elRichPanel1.PointToClient(Cursor.Position).Y < gripSize)
                cursorPos |= CursorPosition.TOP;
              else if (elRichPanel1.PointToClient(Cursor.Position).Y > this.Height - gripSize)
                cursorPos |= CursorPosition.BOTTOM;

              // Each edge or corner is mapped to a double-arrow cursor; a position with no edge
              // keeps DefaultCursor.
              switch (cursorPos)
              {
                case CursorPosition.BOTTOM:
                  rCursor = Cursors.SizeNS;
                  break;

                case CursorPosition.TOP:
                  rCursor = Cursors.SizeNS;
                  break;

                case CursorPosition.LEFT:
                  rCursor = Cursors.SizeWE;
                  break;

                case CursorPosition.RIGHT:
                  rCursor = Cursors.SizeWE;
                  break;

                case CursorPosition.TOP_LEFT:
                  rCursor = Cursors.SizeNWSE;
                  break;

                case CursorPosition.BOTTOM_RIGHT:
                  rCursor = Cursors.SizeNWSE;
                  break;

                case CursorPosition.BOTTOM_LEFT:
                  rCursor = Cursors.SizeNESW;
                  break;

                case CursorPosition.TOP_RIGHT:
                  rCursor = Cursors.SizeNESW;
                  break;
              }

              // Every child panel and the title label get the same cursor, because WinForms shows
              // the cursor of the control under the pointer. The check avoids reassigning cursors
              // on every move.
              if (elRichPanel1.ContainerStyle.Cursor != rCursor)
              {
                elRichPanel1.ContainerStyle.Cursor = rCursor;
                elRichPanel1.HeaderStyle.Cursor = rCursor;
                pnlAllCalls.Cursor = rCursor;
                this.gbActive.Cursor = rCursor;
                pnlBlfs.Cursor = rCursor;
                pnlButtons.Cursor = rCursor;
                pnlHeaderButtons.Cursor = rCursor;
                pnlMenu.Cursor = rCursor;
                pnlPresence.Cursor = rCursor;
                pnlAgent.Cursor = rCursor;
                pnlPresenceButton.Cursor = rCursor;
                pnlAgentButton.Cursor = rCursor;
                pnlStatusStrip.Cursor = rCursor;
                pnlOrbits.Cursor = rCursor;
                this.lblTitle.Cursor = rCursor;
              }

              // The last hover position is the baseline from which the next button-down move works
              // out the resize direction.
              ResizeCursorPosition.X = elRichPanel1.PointToClient(Cursor.Position).X;
              ResizeCursorPosition.Y = elRichPanel1.PointToClient(Cursor.Position).Y;

              // Keeps the form at least as tall as the header and at least three grip widths wide,
              // so the header and the resize edges stay reachable. With gripSize 4 the minimum
              // width is 12.
              if (this.Height < elRichPanel1.HeaderStyle.Height)
              {
                this.Height = elRichPanel1.HeaderStyle.Height;
                this.Refresh();
              }
              if (this.Width < gripSize * 3)
              {
                this.Width = gripSize * 3;
                this.Refresh();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log("Form1.elRichPanel1_MouseMove: " + ex.Message);
      }
    }

    private void elRichPanel1_MouseUp(object sender, MouseEventArgs e)
    {
      try
      {
        // Leaving edge mode first restores the cursors and clears cursorPos and the drag anchor
        // before the release is handled.
        this.elRichPanel1_MouseLeave(sender, new EventArgs());

        int x = e.X, y = e.Y;

        if (sender != elRichPanel1)
        {
          x += ((Control)sender).Left; y += ((Control)sender).Top;
        }

        // A right-click in the header while holding both Ctrl and Alt makes mnuDebug visible.
        if (y < elRichPanel1.HeaderStyle.Height &&
          e.Button == MouseButtons.Right && ((Control.ModifierKeys & Keys.Alt) == Keys.Alt) && ((Control.ModifierKeys & Keys.Control) == Keys.Control))
        {
          mnuDebug.Visible = true;
        }

        // Removes any outline still on screen before the window changes size.
        if (eraseFrame)
        {
          ControlPaint.DrawReversibleFrame(frmRectangle, Color.Black, FrameStyle.Dashed);
          eraseFrame = false;
        }

        // After a resize, frmRectangle holds the outlined bounds and is applied here, with the
        // size kept in _Size. After a plain move the two are already equal, so nothing changes.
        if (this.Bounds.Equals(frmRectangle) == false)
        {
          this.Bounds = frmRectangle;
          _Size = frmRectangle.Size;
        }
      }
      catch (Exception ex)
      {
        Log("Form1.elRichPanel1_MouseUp: " + ex.Message);
      }
    }

    private void panel_CursorChanged(object sender, EventArgs e)
    {
      try
      {
        if (cursorPos != CursorPosition.DONT_CARE &&
          ((ELPanel)sender).Cursor != DefaultCursor)
        {
          ((ELPanel)sender).Cursor = DefaultCursor;
        }
      }
      catch (Exception ex)
      {
        Log("Form1.panel_CursorChanged: " + ex.Message);
      }
    }
    #endregion

    #region ContextMenu Click Events

    /// <summary>
    /// The submenu items of cmDialAlt match the current contact's AlternateNumbers by position, so
    /// the clicked item's index selects the number. A missing contact, an index out of range or an
    /// empty number produces no dial. This handler has no try/catch, so exceptions are not logged
    /// here.
    /// </summary>
    private void AltDialClick(object sender, EventArgs e)
    {
      if (sender is ToolStripMenuItem)
      {
        ContactItem ci = m_client.FindContactByPhone(CurrentDevice.Number);
        ToolStripMenuItem mnuItem = (ToolStripMenuItem)sender;
        int ndx = cmDialAlt.DropDownItems.IndexOf(mnuItem);
        if (ndx >= 0 && ci != null && ndx < ci.AlternateNumbers.Count)
        {
          string number = ci.AlternateNumbers[ndx].Number;
          if (number != null && number.Length > 0)
          {
            m_client.InitiateDial(number);
          }
        }
      }
    }

    /// <summary>
    /// Same index mapping as AltDialClick but for cmXfrAlt. It passes false as InitiateTransfer's
    /// second argument, where AltXfrImmClick passes true.
    /// </summary>
    private void AltXfrClick(object sender, EventArgs e)
    {
      if (sender is ToolStripMenuItem)
      {
        ContactItem ci = m_client.FindContactByPhone(CurrentDevice.Number);
        ToolStripMenuItem mnuItem = (ToolStripMenuItem)sender;
        int ndx = cmXfrAlt.DropDownItems.IndexOf(mnuItem);
        if (ndx >= 0 && ci != null && ndx < ci.AlternateNumbers.Count)
        {
          string number = ci.AlternateNumbers[ndx].Number;
          if (number != null && number.Length > 0)
          {
            m_client.InitiateTransfer(number, false);
          }
        }
      }
    }

    private void AltXfrImmClick(object sender, EventArgs e)
    {
      if (sender is ToolStripMenuItem)
      {
        ContactItem ci = m_client.FindContactByPhone(CurrentDevice.Number);
        // We want the top menu item...
        ToolStripMenuItem mnuItem = (ToolStripMenuItem)((ToolStripMenuItem)sender).OwnerItem;
        // The clicked item is a child in the submenu of a cmXfrAlt item, so the parent's position
        // selects the number. For example, a child of the third top item gives ndx 2 and
        // AlternateNumbers[2].
        int ndx = cmXfrAlt.DropDownItems.IndexOf(mnuItem);
        if (ndx >= 0 && ci != null && ndx < ci.AlternateNumbers.Count)
        {
          string number = ci.AlternateNumbers[ndx].Number;
          if (number != null && number.Length > 0)
          {
            m_client.InitiateTransfer(number, true);
          }
        }
      }
    }

    /// <summary>
    /// Same lookup as AltXfrImmClick, through the owner item, but passes false to InitiateTransfer
    /// like AltXfrClick.
    /// </summary>
    private void AltXfrSupClick(object sender, EventArgs e)
    {
      if (sender is ToolStripMenuItem)
      {
        ContactItem ci = m_client.FindContactByPhone(CurrentDevice.Number);
        // We want the top menu item...
        ToolStripMenuItem mnuItem = (ToolStripMenuItem)((ToolStripMenuItem)sender).OwnerItem;
        int ndx = cmXfrAlt.DropDownItems.IndexOf(mnuItem);
        if (ndx >= 0 && ci != null && ndx < ci.AlternateNumbers.Count)
        {
          string number = ci.AlternateNumbers[ndx].Number;
          if (number != null && number.Length > 0)
          {
            m_client.InitiateTransfer(number, false);
          }
        }
      }
    }

    #endregion

    #region ButtonClick event handlers

    private void blfPanel_Click(object sender, EventArgs e)
    { // this could be due to user clicking
      // CTI Btn0-39 device (observer)
      // SpeedDial/BXfer keypad btn 0-19
      // shortcut CTRL-X transfer or CTRL-N normal call
      try
      {
        // With no current device, the click is treated as a speed dial: it transfers if the
        // transfer button is enabled, otherwise it dials if the dial button is enabled, and
        // otherwise does nothing. The Enabled state of the buttons serves as the record of what
        // the current call allows.
        DeviceDescriptor newDest = this.CurrentDevice;
        if (newDest == null)
        {
          TorvoTix.UdpEvent.LogUtil.Log("BLF Click on no device");
          String speedDialDest = this.CurrentSpeedDial;
          if (speedDialDest != null)
          {
            if (btnTransfer.Enabled)
            {
              TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Initiate SpeedDial Transfer");
              m_client.InitiateTransfer(speedDialDest, m_client.OneTouchTransfer);
            }
            else if (btnDial.Enabled)
            {
              m_client.InitiateDial(speedDialDest);
            }
          }
        }
        else
        {
          TorvoTix.UdpEvent.LogUtil.Log("BLF Click on {0} in state {1}",
            newDest.Number, newDest.CurrentState);
          // A trunk is seized only when there is no active call and dialing is possible or no
          // CTIManager is present; any other trunk click is ignored.
          if (newDest.DeviceType == DeviceTypes.Trunk)
          {
            if (m_client.ActiveCall==null && 
              (btnDial.Enabled || m_client.CTIManager==null))
            {
              TorvoTix.UdpEvent.LogUtil.Log("BlfClick Seize Trunk");
              m_client.SeizeTrunk(newDest);
            }
          }
          else if (m_client.DestinationActive == true)
          {
            TorvoTix.UdpEvent.LogUtil.Log("BlfClick {0} Ignore with Destination active", newDest.Number);
          }
          else
          {
            // vmTransferPending is one-shot: the next BLF click sends the voice-mail transfer to
            // that device and clears the flag, whatever the call state.
            if (this.vmTransferPending)
            {
              m_client.VmHandler.DoTransfer(newDest.Number);
              this.vmTransferPending = false;
            }
            else if (m_client.ActiveCall == null)
            {
              if (btnDial.Enabled)        // Handle no active call case
              {
                // With no active call, an offering device is picked up and any other device is
                // dialed, but only if the dial button is enabled.
                if (newDest.CurrentState == DeviceStates.Offering)
                {
                  TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Pickup");
                  m_client.InitiatePickup(newDest.Number, false);
                }
                else
                {
                  TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Dial");
                  m_client.InitiateDial(newDest.Number);
                }
              }
            }
            else        // Handle call on hold or active case
            {
              if (btnTransfer.Enabled)
              {
                // With a call active or on hold, a device that is not busy receives a transfer
                // using the OneTouchTransfer setting. A busy device triggers the configured
                // DoubleClickBehavior instead: camp-on passes true to InitiateTransfer, voice mail
                // runs only when voice mail is enabled, and any other value does nothing.
                if (newDest.CurrentState != DeviceStates.Busy)
                {
                  TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Initiate Transfer");
                  m_client.InitiateTransfer(newDest.Number, m_client.OneTouchTransfer);
                }
                else
                {
                  switch (m_client.DoubleClickBehavior)
                  {
                    case DoubleClickActions.CampOn:
                      TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Camp On");
                      m_client.InitiateTransfer(newDest.Number, true);
                      break;

                    case DoubleClickActions.VoiceMail:
                      if (m_client.VoiceMailEnabled)
                      {
                        TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Voice Mail Transfer");
                        m_client.VoiceMailTransfer(newDest.Number);
                      }
                      break;

                    case DoubleClickActions.VoiceOver:
                      TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Voice Over");
                      m_client.InitiateVoiceOver(newDest.Number);
                      break;

                    default:    // Do nothing
                      break;
                  }
                }
              }
              else
              {
                TorvoTix.UdpEvent.LogUtil.Log("BlfClick:  Ignore click");
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log("Form1.blfPanel_Click: " + ex.Message);
      }
    }

    private void btnAcd_DropDownOpening(object sender, System.EventArgs e)
    {

    }

    private void btnAns_Click(object sender, EventArgs e)
    {
      try
      {
        // tmrDelay acts as a debounce: clicks while it is enabled are dropped. This handler only
        // turns it on, so something else must turn it off before another answer can go through.
        if (tmrDelay.Enabled)
          return;

        tmrDelay.Enabled = true;

        m_client.HandleAnswer();
      }
      catch (Exception ex)
      {
        Log("Form1.btnAns_Click: " + ex.Message);
      }
    }

    private void btnAutoCB_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.HandleAutoCallback();
      }
      catch (Exception ex)
      {
        Log("Form1.btnAutoCB_Click: " + ex.Message);
      }
    }

    private void btnAutoRedial_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.HandleAutoRedial();
      }
      catch (Exception ex)
      {
        Log("Form1.btnAutoRedial_Click: " + ex.Message);
      }
    }

    private void btnBarge_Click(object sender, EventArgs e)
    {
      try
      {
        // Like the Conference, CustMsg, Dial, DirPickup, ToggleDND, FwdAll and Night buttons, this
        // selects a DestinationStates mode through EnableDestination instead of calling a direct
        // action.
        m_client.EnableDestination(DestinationStates.Barge);
      }
      catch (Exception ex)
      {
        Log("Form1.btnBarge_Click: " + ex.Message);
      }
    }

    private void btnCBReq_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.HandleCallbackRequest();
      }
      catch (Exception ex)
      {
        Log("Form1.btnCBReq_Click: " + ex.Message);
      }
    }

    private void btnChat_Click(object sender, EventArgs e)
    {
      try
      {
        // The null is cast to RtcSession to choose the ShowChatWindow overload that takes a
        // session; btnIM_Click calls the overload with no arguments.
        m_client.ShowChatWindow((RtcSession)null, null);
      }
      catch (Exception ex)
      {
        Log("Form1.btnChat_Click: " + ex.Message);
      }
    }

    private void btnConf_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.Conference);
      }
      catch (Exception ex)
      {
        Log("Form1.btnConf_Click: " + ex.Message);
      }
    }

    private void btnCustMsg_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.CustMsg);
      }
      catch (Exception ex)
      {
        Log("Form1.btnCustMsg_Click: " + ex.Message);
      }
    }

    private void btnCustomWindow_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.ToggleCustomWindow();
      }
      catch (Exception ex)
      {
        Log("Form1.btnCustomWindow_Click: " + ex.Message);
      }
    }

    private void btnDataConf_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.ShowDataConference(string.Empty);
      }
      catch (Exception ex)
      {
        Log("Form1.btnDataConf_Click: " + ex.Message);
      }
    }

    private void btnDial_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.Dial);
      }
      catch (Exception ex)
      {
        Log("Form1.btnDial_Click: " + ex.Message);
      }
    }

    private void btnDirPickup_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.DirPickup);
      }
      catch (Exception ex)
      {
        Log("Form1.btnDirPickup_Click: " + ex.Message);
      }
    }

    private void btnDND_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.ToggleDND);
      }
      catch (Exception ex)
      {
        Log("Form1.btnDND_Click: " + ex.Message);
      }
    }

    private void btnDrop_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.HandleDrop();
      }
      catch (Exception ex)
      {
        Log("Form1.btnDrop_Click: " + ex.Message);
      }
    }

    private void btnFTP_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.ShowFtpWindow(null);
      }
      catch (Exception ex)
      {
        Log("Form1.btnFTP_Click: " + ex.Message);
      }
    }

    private void btnFwd_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.FwdAll);
      }
      catch (Exception ex)
      {
        Log("Form1.btnFwd_Click: " + ex.Message);
      }
    }

    private void btnGrpPickup_Click(object sender, EventArgs e)
    {
      try
      {
        // Group pickup is skipped while a destination mode is active, which matches the way BLF
        // clicks are ignored in that state.
        if (!m_client.DestinationActive)
          m_client.GroupPickup(false);
      }
      catch (Exception ex)
      {
        Log("Form1.btnGrpPickup_Click: " + ex.Message);
      }
    }

    private void btnHead_Click(object sender, EventArgs e)
    {
      try
      {
        // The headset flag flips only when m_client allows toggling, and the button text is then
        // refreshed to match the new value.
        if (m_client.CanToggleHeadset)
        {
          m_client.UseHeadset = !m_client.UseHeadset;
          SetHeadsetText();
        }
      }
      catch (Exception ex)
      {
        Log("Form1.btnHead_Click: " + ex.Message);
      }
    }

    private void btnHold_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.HandleHold();
      }
      catch (Exception ex)
      {
        Log("Form1.btnHold_Click: " + ex.Message);
      }
    }

    private void btnIM_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.ShowChatWindow();
      }
      catch (Exception ex)
      {
        Log("Form1.btnIM_Click: " + ex.Message);
      }
    }

    private void btnMore_DropDownOpening(object sender, EventArgs e)
    {
      try
      {
        // Each overflow item's Tag holds a toolbar ToolStripButton. An item is shown only when its
        // button is on tsButtons, enabled and currently hidden, so the menu offers exactly the
        // usable buttons that did not fit. An item that is not a ToolStripMenuItem, or whose Tag
        // is not a ToolStripButton, throws and ends the loop in the catch block.
        foreach (ToolStripMenuItem btn in btnMore.DropDownItems)
        {
          btn.Visible = tsButtons.Items.Contains((ToolStripButton)btn.Tag) &&
            ((ToolStripButton)btn.Tag).Enabled &&
            ((ToolStripButton)btn.Tag).Visible == false;
        }
      }
      catch (Exception ex)
      {
        Log("Form1.btnMore_DropDownOpening: " + ex.Message);
      }
    }

    private void btnMsg_Click(object sender, EventArgs e)
    {
      try
      {
        QMsg.BeginMessage(string.Empty);
      }
      catch (Exception ex)
      {
        Log("Form1.btnMsg_Click: " + ex.Message);
      }
    }

    private void btnMusic_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.HandleBackgroundMusic();
      }
      catch (Exception ex)
      {
        Log("Form1.btnMusic_Click: " + ex.Message);
      }
    }

    private void btnNight_Click(object sender, EventArgs e)
    {
      try
      {
        m_client.EnableDestination(DestinationStates.Night);
      }
      catch (Exception ex)
      {
        Log("Form1.btnNight_Click: " + ex.Message);
      }
    }
    #endregion
  }
}
