/*
 * Gives a borderless console form its own move, resize and maximize/restore behaviour, and routes
 * its buttons, menu items and BLF panels to calls on m_client. A resize or drag starts in
 * elRichPanel1_MouseDown, which decides whether the press is a drag (CanMove, MyMousePosition) and
 * resets frmRectangle to the window's bounds. elRichPanel1_MouseMove then either moves the form
 * directly or, with an edge chosen in cursorPos, tracks a new rectangle drawn as a dashed
 * reversible frame. elRichPanel1_MouseUp erases that frame and commits frmRectangle to Bounds.
 * _WindowState, _Location and _Size hold the form's own maximized/normal state and restore
 * geometry, shared by the resize button and the drag code; most handlers catch exceptions and log
 * them rather than let them escape.
 */
using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;
using ClientUpdater;
using CtiClientCommon;
using TorvoTix.Controls;
using Draterio.Windows.Forms.EntryLib.v1;
using Microsoft.Win32;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using ElriNia;

namespace CtiConsole
{
	public partial class frmConsole : System.Windows.Forms.Form , IConsoleForm
	{
        #region Form Specific Functionality
        /// <summary>
        /// Switches between the form's own maximized and normal layouts, tracked in _WindowState
        /// rather than Form.WindowState. Each branch swaps which of btnMaximize and btnResize is
        /// shown, so only the button for the other state is visible.
        /// </summary>
        private void btnResize_Click(object sender, EventArgs e)
        {
            try
            {
                if (_WindowState == FormWindowState.Normal)
                {
                    elRichPanel1.Visible = false;
                    this.SuspendLayout();
                    btnMaximize.Visible = false;
                    btnResize.Visible = true;
                    // Saves the normal geometry before it is overwritten; the restore branch reads
                    // these two fields back, and without them it would return to whatever they
                    // held before.
                    _Location = Location;
                    _Size = Size;
                    // The position comes from the full screen bounds but the size from the working
                    // area, less 2 pixels of height. On a 1920x1080 screen with a 40-pixel taskbar
                    // the form gets 1920x1038 at the screen's top-left corner.
                    Location = Screen.FromControl(this).Bounds.Location;
                    Size = new Size(Screen.GetWorkingArea(this).Size.Width, Screen.GetWorkingArea(this).Height - 2);
                    _WindowState = FormWindowState.Maximized;
                    _PreviousWindowState = FormWindowState.Normal;
                    this.ResumeLayout();
                    elRichPanel1.Visible = true;
                    Refresh();
                }
                else
                {
                    elRichPanel1.Visible = false;
                    this.SuspendLayout();
                    btnResize.Visible = false;
                    btnMaximize.Visible = true;
                    _WindowState = FormWindowState.Normal;
                    _PreviousWindowState = FormWindowState.Maximized;
                    // _Location and _Size are also updated by dragging and by MouseUp, so the
                    // restore lands where the window was last moved or sized.
                    Location = _Location;
                    Size = _Size;
                    this.ResumeLayout();
                    elRichPanel1.Visible = true;
                    Refresh();
                }
                // Runs after either branch, since both change the form's width and the button row
                // must be laid out again.
                LayoutButtons();               
            }
            catch (Exception ex)
            {
                Log("Form1.btnResize_Click: " + ex.Message);
            }

        }
        /// <summary>
        /// Toggles the layout the same way as the resize button, then syncs frmRectangle to the new
        /// bounds. MouseUp sets Bounds back to frmRectangle whenever they differ, so without this
        /// the release after the double-click could undo the toggle.
        /// </summary>
        private void elRichPanel1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                btnResize_Click(btnResize, new EventArgs());
                frmRectangle = this.Bounds;                
            }
            catch (Exception ex)
            {
                Log("Form1.elRichPanel1_MouseDoubleClick: " + ex.Message);
            }
        }
        /// <summary>
        /// Decides whether a left press in the header starts a window drag and records where it was
        /// grabbed; every other press gets a dashed reversible frame that MouseMove and MouseUp go
        /// on to erase.
        /// </summary>
        private void elRichPanel1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                int x = e.X;
                int y = e.Y;

                // Converts the event position to elRichPanel1 coordinates. btnAcd and btnPresence
                // are offset by their host panels (pnlAgentButton, pnlPresenceButton); any other
                // child sender is offset by its own Left and Top.
                if (sender != elRichPanel1)
                {
                    if (sender == btnAcd)
                    {
                        x += pnlAgentButton.Location.X;
                        y += pnlAgentButton.Top;
                    }
                    else if (sender == btnPresence)
                    {
                        x += pnlPresenceButton.Location.X;
                        y += pnlPresenceButton.Top;
                    }
                    else
                    {
                        x += ((Control)sender).Left;
                        y += ((Control)sender).Top;
                    }
                }

                // A drag can start only inside the header and below the top grip band, which is
                // left to resizing. With a 30-pixel header and gripSize 5, y = 12 can move the
                // form, but y = 3 or y = 35 cannot.
                if (y < elRichPanel1.HeaderStyle.Height && y > gripSize && e.Button == MouseButtons.Left)
                {
                    CanMove = true;
                    // Any header button, the window buttons, the presence and agent panels or the
                    // profile picture under the pointer cancels the drag, so a click on them does
                    // not move the window.
                    foreach (Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton btn in this.elRichPanel1.HeaderStyle.ButtonStyle.Buttons)
                    {
                        Rectangle r = btn.Bounds;
                        if (r.Contains(x, y))
                        {
                            CanMove = false;
                        }
                    }

                    if (btnClose.Bounds.Contains(x, y))
                    {
                        CanMove = false;
                    }
                    if (btnMinimize.Bounds.Contains(x, y))
                    {
                        CanMove = false;
                    }
                    if (btnResize.Bounds.Contains(x, y))
                    {
                        CanMove = false;
                    }

                    if (pnlPresenceButton.Bounds.Contains(x, y))
                    {
                        CanMove = false;
                    }

                    if (picProfile.Bounds.Contains(x, y))
                    {
                        CanMove = false;
                    }

                    if (pnlAgentButton.Bounds.Contains(x, y))
                    {
                        CanMove = false;
                    }

                    if (CanMove)
                    {
                        // The grab point stays in panel coordinates; MouseMove shifts the form by
                        // the pointer's offset from it.
                        MyMousePosition = new System.Drawing.Point(x, y);
                    }
                    else
                    {
                        // Point.Empty marks no drag, and MouseMove checks for it; a real grab
                        // point can't be (0,0), because y must exceed gripSize.
                        MyMousePosition = System.Drawing.Point.Empty;
                    }
                }
                else
                {
                    CanMove = false;
                    MyMousePosition = System.Drawing.Point.Empty;
                }


                // Each press starts the tracked rectangle from the form's current screen bounds,
                // which is what DrawReversibleFrame expects.
                frmRectangle.Location = Bounds.Location;
                frmRectangle.Size = Bounds.Size;

                // Drawing the frame here and setting eraseFrame means the next redraw in
                // MouseMove, or the release in MouseUp, XORs it away by drawing the same rectangle
                // again.
                if (!CanMove && !(sender is ToolStripSplitButton))
                {
                    ControlPaint.DrawReversibleFrame(frmRectangle, System.Drawing.Color.Black, FrameStyle.Dashed);
                    eraseFrame = true;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.elRichPanel1_MouseDown: " + ex.Message);
            }

        }
        /// <summary>
        /// Undoes the edge cursors that MouseMove set. The list of controls must match the one
        /// there, or some panels keep a resize cursor after the pointer leaves.
        /// </summary>
        private void elRichPanel1_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (cursorPos != CursorPosition.DONT_CARE)
                {
                    this.elRichPanel1.ContainerStyle.Cursor = this.DefaultCursor;
                    this.elRichPanel1.HeaderStyle.Cursor = this.DefaultCursor;
                    pnlAllCalls.Cursor = this.DefaultCursor;
                    gbActive.Cursor = this.DefaultCursor;
                    pnlBlfs.Cursor = this.DefaultCursor;
                    pnlButtons.Cursor = this.DefaultCursor;
                    pnlHeaderButtons.Cursor = this.DefaultCursor;
                    pnlMenu.Cursor = this.DefaultCursor;
                    pnlPresence.Cursor = this.DefaultCursor;
                    pnlAgent.Cursor = this.DefaultCursor;
                    pnlPresenceButton.Cursor = this.DefaultCursor;
                    picProfile.Cursor = this.DefaultCursor;
                    pnlAgentButton.Cursor = this.DefaultCursor;
                    pnlStatusStrip.Cursor = this.DefaultCursor;
                    pnlOrbits.Cursor = this.DefaultCursor;
                    lblTitle.Cursor = this.DefaultCursor;
                    // Clearing the edge and the grab point means a later press or move starts with
                    // neither a resize nor a drag in progress.
                    cursorPos = CursorPosition.DONT_CARE;
                    MyMousePosition = System.Drawing.Point.Empty;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.elRichPanel1_MouseLeave: " + ex.Message);
            }
        }
        /// <summary>
        /// Handles three cases in normal state only: dragging the form, tracking a resize rectangle
        /// while the left button is held on an edge, and, with no button, choosing the edge and its
        /// cursor from the pointer's position.
        /// </summary>
        private void elRichPanel1_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor newCursor = DefaultCursor;
            try
            {
                if (_WindowState == FormWindowState.Normal)
                {
                    int x = e.X;
                    int y = e.Y;

                    // Unlike MouseDown, no offset for the agent or presence buttons is applied
                    // here; only the sender's own Left and Top are added.
                    if (sender != elRichPanel1)
                    {
                        x += ((Control)sender).Left;
                        y += ((Control)sender).Top;
                    }

                    // Drag case. Because the panel moves with the form, the grab point stays fixed
                    // in panel coordinates. With MyMousePosition (100,15) and the pointer at
                    // (110,20), the form shifts by (+10,+5).
                    if (e.Button == MouseButtons.Left && MyMousePosition != System.Drawing.Point.Empty && cursorPos == CursorPosition.DONT_CARE && CanMove)
                    {
                        this.Location = new System.Drawing.Point(Location.X + (x - MyMousePosition.X), Location.Y + (y - MyMousePosition.Y));
                        // Keeping _Location and frmRectangle in step with the drag lets a restore
                        // return here, and stops MouseUp from putting the old bounds back.
                        _Location = Location;
                        frmRectangle.Location = Location;
                    }
                    else if (Sizable)
                    {
                        // Resize case. The left button is held and an edge was picked while
                        // hovering, since that branch sets cursorPos before the press.
                        if (e.Button == MouseButtons.Left && cursorPos != CursorPosition.DONT_CARE)
                        {
                            // Compares the pointer with the previous sample in
                            // ResizeCursorPosition to set one horizontal and one vertical
                            // direction bit in mouseVector. An unchanged coordinate leaves that
                            // axis's bits as they were.
                            if (this.elRichPanel1.PointToClient(Cursor.Position).X > ResizeCursorPosition.X)
                            {
                                mouseVector &= ~(MouseDirection.LEFT | MouseDirection.NO_DIRECTION_HORIZ);
                                mouseVector |= MouseDirection.RIGHT;
                            }
                            else if (this.elRichPanel1.PointToClient(Cursor.Position).X < ResizeCursorPosition.X)
                            {
                                mouseVector &= ~(MouseDirection.RIGHT | MouseDirection.NO_DIRECTION_HORIZ);
                                mouseVector |= MouseDirection.LEFT;
                            }

                            if (this.elRichPanel1.PointToClient(Cursor.Position).Y > ResizeCursorPosition.Y)
                            {
                                mouseVector &= ~(MouseDirection.UP | MouseDirection.NO_DIRECTION_VERT);
                                mouseVector |= MouseDirection.DOWN;
                            }
                            else if (this.elRichPanel1.PointToClient(Cursor.Position).Y < ResizeCursorPosition.Y)
                            {
                                mouseVector &= ~(MouseDirection.DOWN | MouseDirection.NO_DIRECTION_VERT);
                                mouseVector |= MouseDirection.UP;
                            }

                            // Joins the direction bits with the edge bits. The cast depends on
                            // MouseDirection and CursorPosition values ORing together into
                            // ResizeDirection members.
                            ResizeDirection resizeDir = (ResizeDirection)((int)mouseVector | (int)cursorPos);

                            Rectangle newBounds = this.Bounds;

                            // Only the vertical part of the combined flags is matched here; a
                            // value that equals none of the cases leaves the height alone.
                            switch (resizeDir & 
                                (ResizeDirection.UpFromTop | ResizeDirection.DownFromBottom))
                            {
                                // The bottom edge follows the pointer: a panel Y of 450 gives a
                                // height of 450.
                                case ResizeDirection.DownFromBottom:
                                    if (Cursor.Position.Y >= this.Top)
                                        newBounds.Height = this.elRichPanel1.PointToClient(Cursor.Position).Y;
                                    break;
                                // The top edge moves down. With Height 500 and the pointer at
                                // panel Y 20, the new top is the pointer's screen Y and the height
                                // is 480, accepted only while it stays above MinimumHeight.
                                case ResizeDirection.DownFromTop:

                                    if ((this.Height - this.elRichPanel1.PointToClient(Cursor.Position).Y) > MinimumHeight)
                                    {
                                        newBounds.Y = Cursor.Position.Y;
                                        newBounds.Height = this.Height - this.elRichPanel1.PointToClient(Cursor.Position).Y;
                                    }

                                    break;
                                // The bottom edge moves up, and the height follows the pointer
                                // while it stays above MinimumHeight.
                                case ResizeDirection.UpFromBottom:

                                    if (this.elRichPanel1.PointToClient(Cursor.Position).Y > MinimumHeight)
                                        newBounds.Height = this.elRichPanel1.PointToClient(Cursor.Position).Y;

                                    break;
                                // The top edge moves up. The pointer's panel Y is then negative,
                                // so -30 with Height 500 gives 530.
                                case ResizeDirection.UpFromTop:

                                    if (Cursor.Position.Y <= this.Bottom)
                                    {
                                        newBounds.Y = Cursor.Position.Y;
                                        newBounds.Height = this.Height - this.elRichPanel1.PointToClient(Cursor.Position).Y;
                                    }

                                    break;
                            }

                            // Same scheme for width: left-edge cases move X to the pointer and
                            // subtract its panel X from the width, and right-edge cases set the
                            // width to the pointer's panel X.
                            switch (resizeDir & 
                                (ResizeDirection.LeftFromLeft | ResizeDirection.RightFromRight))
                            {
                                // Growing leftwards gives a negative panel X, so Width 400 at X
                                // -25 becomes 425.
                                case ResizeDirection.LeftFromLeft:

                                    if (this.elRichPanel1.PointToClient(Cursor.Position).X <= this.Width)
                                    {
                                        newBounds.X = Cursor.Position.X;
                                        newBounds.Width = this.Width - this.elRichPanel1.PointToClient(Cursor.Position).X;
                                    }

                                    break;
                                // Shrinking from the right is limited by MinimumWidth.
                                case ResizeDirection.LeftFromRight:

                                    if (this.elRichPanel1.PointToClient(Cursor.Position).X > MinimumWidth)
                                        newBounds.Width = this.elRichPanel1.PointToClient(Cursor.Position).X;

                                    break;
                                // Shrinking from the left also keeps the width above MinimumWidth.
                                case ResizeDirection.RightFromLeft:

                                    if ((this.Width - this.elRichPanel1.PointToClient(Cursor.Position).X) > MinimumWidth)
                                    {
                                        newBounds.X = Cursor.Position.X;
                                        newBounds.Width = this.Width - this.elRichPanel1.PointToClient(Cursor.Position).X;
                                    }

                                    break;
                                case ResizeDirection.RightFromRight:

                                    if (Cursor.Position.X >= this.Left)
                                        newBounds.Width = this.elRichPanel1.PointToClient(Cursor.Position).X;

                                    break;
                                case ResizeDirection.LeftFromBottomLeft:

                                    break;
                                case ResizeDirection.RightFromBottomLeft:

                                    break;
                            }

                            // Only newBounds changes here; the real bounds stay put until MouseUp.
                            // The old frame is XORed away if one is drawn, then the new one is
                            // drawn, so exactly one frame stays on screen.
                            if (!frmRectangle.Equals(newBounds))
                            {
                                if (eraseFrame)
                                {
                                    ControlPaint.DrawReversibleFrame(frmRectangle, System.Drawing.Color.Black, FrameStyle.Dashed);
                                }

                                frmRectangle = newBounds;

                                ControlPaint.DrawReversibleFrame(frmRectangle, System.Drawing.Color.Black, FrameStyle.Dashed);
                                eraseFrame = true;
                            }
                        }
                        else
                        {
                            // Hover case. The edge is worked out again on every move from the
                            // pointer's distance to the sides.
                            cursorPos = CursorPosition.DONT_CARE;

                            // With gripSize 5 and a width of 400, X < 5 is the left edge and X >
                            // 395 the right; top and bottom work the same way with the height, and
                            // both axes can combine into a corner.
                            if (this.elRichPanel1.PointToClient(Cursor.Position).X < gripSize)
                            {
                                cursorPos |= CursorPosition.LEFT;
                            }
                            else if (this.elRichPanel1.PointToClient(Cursor.Position).X > this.Width - gripSize)
                            {
                                cursorPos |= CursorPosition.RIGHT;
                            }

                            if (this.elRichPanel1.PointToClient(Cursor.Position).Y < gripSize)
                            {
                                cursorPos |= CursorPosition.TOP;
                            }
                            else if (this.elRichPanel1.PointToClient(Cursor.Position).Y > this.Height - gripSize)
                            {
                                cursorPos |= CursorPosition.BOTTOM;
                            }

                            // Positions with no edge, or combinations not listed, keep
                            // DefaultCursor.
                            switch (cursorPos)
                            {
                                case CursorPosition.BOTTOM:
                                    newCursor = Cursors.SizeNS;
                                    break;
                                case CursorPosition.TOP:
                                    newCursor = Cursors.SizeNS;
                                    break;
                                case CursorPosition.LEFT:
                                    newCursor = Cursors.SizeWE;
                                    break;
                                case CursorPosition.RIGHT:
                                    newCursor = Cursors.SizeWE;
                                    break;
                                case CursorPosition.TOP_LEFT:
                                    newCursor = Cursors.SizeNWSE;
                                    break;
                                case CursorPosition.BOTTOM_RIGHT:
                                    newCursor = Cursors.SizeNWSE;
                                    break;
                                case CursorPosition.BOTTOM_LEFT:
                                    newCursor = Cursors.SizeNESW;
                                    break;
                                case CursorPosition.TOP_RIGHT:
                                    newCursor = Cursors.SizeNESW;
                                    break;
                            }

                            // The cursor is set only when it changes, and on the same controls
                            // MouseLeave resets, so the whole surface shows the resize cursor.
                            if (this.elRichPanel1.ContainerStyle.Cursor != newCursor)
                            {
                                this.elRichPanel1.ContainerStyle.Cursor = newCursor;
                                this.elRichPanel1.HeaderStyle.Cursor = newCursor;
                                pnlAllCalls.Cursor = newCursor;
                                gbActive.Cursor = newCursor;
                                pnlBlfs.Cursor = newCursor;
                                pnlButtons.Cursor = newCursor;
                                pnlHeaderButtons.Cursor = newCursor;
                                pnlMenu.Cursor = newCursor;
                                pnlPresence.Cursor = newCursor;
                                pnlAgent.Cursor = newCursor;
                                pnlPresenceButton.Cursor = newCursor;
                                picProfile.Cursor = newCursor;
                                pnlAgentButton.Cursor = newCursor;
                                pnlStatusStrip.Cursor = newCursor;
                                pnlOrbits.Cursor = newCursor;
                                lblTitle.Cursor = newCursor;
                            }

                            // Stores this sample as the baseline for the direction test when the
                            // next resize drag begins.
                            ResizeCursorPosition.X = this.elRichPanel1.PointToClient(Cursor.Position).X;
                            ResizeCursorPosition.Y = this.elRichPanel1.PointToClient(Cursor.Position).Y;

                            // Keeps the form at least as tall as the header and at least three
                            // grip widths wide.
                            if (this.Height < this.elRichPanel1.HeaderStyle.Height)
                            {
                                this.Height = this.elRichPanel1.HeaderStyle.Height;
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
        /// <summary>
        /// Ends a resize or drag. It erases any frame still on screen and makes the rectangle
        /// tracked during the resize the form's real bounds.
        /// </summary>
        private void elRichPanel1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // Turn off all changed borders
                elRichPanel1_MouseLeave(sender, new EventArgs());

                // Same coordinate translation as MouseMove, used only for the header test below.
                int x = e.X;
                int y = e.Y;

                if (sender != elRichPanel1)
                {
                    x += ((Control)sender).Left;
                    y += ((Control)sender).Top;
                }

                // A right-click in the header while both Ctrl and Alt are held makes mnuDebug
                // visible; nothing here hides it again.
                if (y < elRichPanel1.HeaderStyle.Height  && e.Button == MouseButtons.Right && ((Control.ModifierKeys & Keys.Alt) == Keys.Alt) && ((Control.ModifierKeys & Keys.Control) == Keys.Control))
                {
                    mnuDebug.Visible = true;
                }

                // Drawing the same rectangle a second time removes the XOR frame; clearing
                // eraseFrame stops a later draw from erasing a frame that is gone.
                if (eraseFrame)
                {
                    ControlPaint.DrawReversibleFrame(frmRectangle, System.Drawing.Color.Black, FrameStyle.Dashed);
                    eraseFrame = false;
                }

                // The resize is committed here. _Size is updated as well, so a later restore from
                // maximized keeps the new size.
                if (!this.Bounds.Equals(frmRectangle))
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
        /// <summary>
        /// While a resize edge is active, a panel whose cursor is changed to anything but the
        /// default is set back to the default. Only ELPanel senders are handled; any other sender
        /// ends in the catch and is logged.
        /// </summary>
        private void panel_CursorChanged(object sender, EventArgs e)
        {
            try
            {
                if (cursorPos != CursorPosition.DONT_CARE && ((ELPanel)sender).Cursor != this.DefaultCursor)
                {
                    ((ELPanel)sender).Cursor = this.DefaultCursor;
                }
            }
            catch (Exception ex)
            {
                Log("Form1.panel_CursorChanged: " + ex.Message);
            }
        }
        #endregion
        #region AltAction Methods
        /// <summary>
        /// The number to dial is carried in the menu item's Tag. An empty or non-string Tag is
        /// logged instead of dialled.
        /// </summary>
        private void AltDialClick(object sender, System.EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                // Make sure we've updated all the values from the server
                if (CurrentDevice != null)
                    m_client.FindContactByPhone(CurrentDevice.Number);
                ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
                string number = menuItem.Tag as string;
                if (!String.IsNullOrEmpty(number))
                {
                    m_client.InitiateDial(number);
                }
                else
                {
                    Log("AltDialClick: No valid Tag number for item " + menuItem.Text);
                }
            }
            else
            {
                Log("AltDialClick: Sender is not ToolStripMenuItem: " + sender.GetType().ToString());
            }
        }
        /// <summary>
        /// Same as AltDialClick but transfers, with the client's OneTouchTransfer setting; a sender
        /// that is not a menu item is ignored without logging.
        /// </summary>
        private void AltXfrClick(object sender, System.EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                // Make sure we've updated all the values from the server
                if (CurrentDevice != null)
                    m_client.FindContactByPhone(CurrentDevice.Number);
                ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
                string number = menuItem.Tag as string;
                if (!String.IsNullOrEmpty(number))
                {
                    m_client.InitiateTransfer(number, m_client.OneTouchTransfer);
                }
                else
                {
                    Log("AltXfrClick: No valid Tag number for item " + menuItem.Text);
                }
            }
        }
        /// <summary>
        /// Picks one action for a BLF click from the clicked device, the client's call state and
        /// which of btnDial and btnTransfer are enabled. The checks run in order, and the first
        /// match wins.
        /// </summary>
        private void blfPanel_Click(object sender, System.EventArgs e)
        {
            try
            {
                DeviceDescriptor desc = this.CurrentDevice;

                // With no device, the click uses CurrentSpeedDial: a transfer when transfer is
                // enabled, otherwise a dial when dial is enabled, otherwise nothing.
                if (desc == null)
                {
                    LogUtil.Log("BLF Click on no device");
                    string purpose = CurrentSpeedDial;
                    if (purpose != null)
                    {
                        if (btnTransfer.Enabled)
                        {
                            LogUtil.Log("BlfClick:  Initiate SpeedDial Transfer");
                            m_client.InitiateTransfer(purpose, m_client.OneTouchTransfer);
                        }
                        else if (btnDial.Enabled)
                        {
                            m_client.InitiateDial(purpose);
                        }
                    }
                }
                else
                {
                    LogUtil.Log("BLF Click on {0} in state {1}", desc.Number, desc.CurrentState);
                    // Trunks and conference ports are checked before DestinationActive and a
                    // pending voicemail transfer, so those states don't stop a trunk seize or a
                    // conference-port dial.
                    if (desc.DeviceType == DeviceTypes.Trunk)
                    {
                        // A trunk is seized only with no active call, and only if dialling is
                        // enabled or there is no CTIManager.
                        if (m_client.ActiveCall == null && (btnDial.Enabled || m_client.CTIManager == null))
                        {
                            LogUtil.Log("BlfClick Seize Trunk");
                            m_client.SeizeTrunk(desc);
                        }
                    }
                    else if (desc.DeviceType == DeviceTypes.ConfPort)
                    {
                        if (m_client.ActiveCall == null && btnDial.Enabled)
                        {
                            LogUtil.Log("BlfClick Dial Conference Port {0}", desc.Number);
                            m_client.InitiateDial(desc.Number);
                        }
                    }
                    else if (m_client.DestinationActive)
                    {
                        LogUtil.Log("BlfClick {0} Ignore with Destination active", desc.Number);
                    }
                    else if (vmTransferPending)
                    {
                        m_client.VmHandler.DoTransfer(desc.Number);
                        vmTransferPending = false;
                    }
                    else if (m_client.ActiveCall == null)
                    {
                        if (btnDial.Enabled)
                        {
                            if (desc.CurrentState == DeviceStates.Ringing)
                            {
                                LogUtil.Log("BlfClick:  Pickup");
                                m_client.InitiatePickup(desc.Number, false);
                            }
                            else
                            {
                                LogUtil.Log("BlfClick:  Dial");
                                m_client.InitiateDial(desc.Number);
                            }
                        }
                    }
                    else
                    {
                        if (btnTransfer.Enabled)
                        {
                            // During a call a device that isn't busy gets a plain transfer. A busy
                            // one gets the DoubleClickBehavior action: camp on (transfer forced to
                            // true), voicemail only if voicemail is enabled, or voice over. Any
                            // other behaviour does nothing.
                            if (desc.CurrentState != DeviceStates.Busy)
                            {
                                LogUtil.Log("BlfClick:  Initiate Transfer");
                                m_client.InitiateTransfer(desc.Number, m_client.OneTouchTransfer);
                            }
                            else if (m_client.DoubleClickBehavior == DoubleClickActions.CampOn)
                            {
                                LogUtil.Log("BlfClick:  Camp On");
                                m_client.InitiateTransfer(desc.Number, true);
                            }
                            else if (m_client.DoubleClickBehavior == DoubleClickActions.VoiceMail && m_client.VoiceMailEnabled)
                            {
                                LogUtil.Log("BlfClick:  Voice Mail Transfer");
                                m_client.VoiceMailTransfer(desc.Number);
                            }
                            else if (m_client.DoubleClickBehavior == DoubleClickActions.VoiceOver)
                            {
                                LogUtil.Log("BlfClick:  Voice Over");
                                m_client.InitiateVoiceOver(desc.Number);
                            }
                        }
                        else
                        {
                            LogUtil.Log("BlfClick:  Ignore click");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.blfPanel_Click: " + ex.Message);
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Left empty; opening the drop-down does nothing here.
        /// </summary>
        private void btnAcd_DropDownOpening(object sender, System.EventArgs e)
        {
        }
        private void btnAns_Click(object sender, System.EventArgs e)
        {
            try
            {
                // tmrDelay acts as a click guard: a click while it runs returns at once, and it is
                // started before answering, so a quick second click does not answer twice.
                if (tmrDelay.Enabled == true)
                {
                    return;
                }
                tmrDelay.Enabled = true;
                m_client.HandleAnswer();
            }
            catch (Exception ex)
            {
                Log("Form1.btnAns_Click: " + ex.Message);
            }

		}
        private void btnAutoCB_Click(object sender, System.EventArgs e)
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
        private void btnAutoRedial_Click(object sender, System.EventArgs e)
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
        /// <summary>
        /// Barge, conference, custom message, dial, directed pickup, DND and forward buttons each
        /// only put the client into the matching destination mode; the follow-up action happens
        /// later, elsewhere.
        /// </summary>
        private void btnBarge_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Barge);
            }
            catch (Exception ex)
            {
                Log("Form1.btnBarge_Click: " + ex.Message);
            }

		}
        private void btnCBReq_Click(object sender, System.EventArgs e)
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
        private void btnChat_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The casts pick the session-and-target overload with both values null, unlike
                // btnIM_Click, which calls the overload with no arguments.
                m_client.ShowChatWindow((RtcSession)null, (string)null);
            }
            catch (Exception ex)
            {
                Log("Form1.btnChat_Click: " + ex.Message);
            }

		}
        private void btnConf_Click(object sender, System.EventArgs e)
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
        private void btnCustMsg_Click(object sender, System.EventArgs e)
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
        /// <summary>
        /// An empty string is passed as the conference argument.
        /// </summary>
        private void btnDataConf_Click(object sender, System.EventArgs e)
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
        private void btnDial_Click(object sender, System.EventArgs e)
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
        private void btnDirPickup_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Pickup);
            }
            catch (Exception ex)
            {
                Log("Form1.btnDirPickup_Click: " + ex.Message);
            }

		}
        private void btnDND_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Dnd);
            }
            catch (Exception ex)
            {
                Log("Form1.btnDND_Click: " + ex.Message);
            }

		}
        private void btnDrop_Click(object sender, System.EventArgs e)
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
        /// <summary>
        /// The typed null picks the string overload of ShowFtpWindow.
        /// </summary>
        private void btnFTP_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.ShowFtpWindow((string)null);
            }
            catch (Exception ex)
            {
                Log("Form1.btnFTP_Click: " + ex.Message);
            }

		}
        private void btnFwd_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_client.EnableDestination(DestinationStates.Forward);
            }
            catch (Exception ex)
            {
                Log("Form1.btnFwd_Click: " + ex.Message);
            }

		}
        private void btnGrpPickup_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Group pickup is skipped while a destination mode is active.
                if (!m_client.DestinationActive)
                {
                    m_client.GroupPickup(false);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.btnGrpPickup_Click: " + ex.Message);
            }

		}
        private void btnHead_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The headset setting is flipped only when the client allows it, and the button
                // text is updated to match.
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
        private void btnHold_Click(object sender, System.EventArgs e)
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
        private void btnIM_Click(object sender, System.EventArgs e)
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
        /// <summary>
        /// Each overflow menu item's Tag is a ToolStripButton from the toolbar. An item is shown
        /// only if its button is on tsButtons, enabled and not visible there, so the menu lists
        /// just the enabled buttons that don't fit. A Tag of another type throws, the remaining
        /// items keep their old visibility, and the error is logged.
        /// </summary>
        private void btnMore_DropDownOpening(object sender, System.EventArgs e)
        {
            try
            {
                foreach (ToolStripMenuItem item in btnMore.DropDownItems)
                {
                    item.Visible = tsButtons.Items.Contains(((ToolStripButton)item.Tag)) && ((ToolStripButton)item.Tag).Enabled && !((ToolStripButton)item.Tag).Visible;
                }

            }
            catch (Exception ex)
            {
                Log("Form1.btnMore_DropDownOpening: " + ex.Message);
            }

		}
        private void btnMsg_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Starts a quick message with empty text.
                QMsg.BeginMessage(string.Empty);
            }
            catch (Exception ex)
            {
                Log("Form1.btnMsg_Click: " + ex.Message);
            }

		}
        #endregion
    }
}
