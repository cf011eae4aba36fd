/*
 * Renders the client's call table into a stack of CallPanel controls, and keeps the presence
 * display and instant-message status in step with the client. UpdateCallTable goes through the
 * requested entries in order. It reuses or creates one panel per row index in m_callPanels. For
 * call entries it picks a single display state, and that state sets the border colour and status
 * word and decides whether the row is drawn in the shared cpActive panel. Then it builds the text,
 * the elapsed time and the panel height. Message entries get their own text and border handling.
 * Work that touches controls is posted to the UI thread with BeginInvoke.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TorvoTix.QuickMessage;
using ElriNia;
using CtiClientCommon;
using PresenceCommon;
using TorvoTix.Controls;
using Constants;
using LogUtil = TorvoTix.UdpEvent.LogUtil;
namespace CtiConsole
{
    public partial class Form1 : System.Windows.Forms.Form, CtiClientCommon.IConsoleForm
    {
        /// <summary>
        /// Redraws rows startRow through lastRow inclusive, where each row index is both an index
        /// into m_client.CallEntries and into m_callPanels. After the loop, any panels beyond the
        /// current entry count are cleared and hidden. For example, with 3 entries and 5 panels,
        /// panels 3 and 4 are hidden. Any exception is logged by the outer catch and the rest of
        /// the pass is abandoned.
        /// </summary>
        private void UpdateCallTable(int startRow, int lastRow)
        {
            try
            {
                // The same arguments are posted to the UI thread with BeginInvoke, and this call
                // returns at once without waiting for the redraw.
                if (this.InvokeRequired)
                {
                    UpdateCallTableEvent action = new CtiClientCommon.UpdateCallTableEvent(UpdateCallTable);
                    this.BeginInvoke(action, new object[] { startRow, lastRow });
                    return;
                }
                CtiClientCommon.CallTableEntry entry = null;
                // The active entry is read once for the whole pass; every held-versus-active
                // decision below compares against this snapshot.
                CtiClientCommon.CallTableEntry activeEntry = this.m_client.ActiveEntry;
                CallPanel cp = null;
                ElriNia.CallDescriptor cd = null;
                CtiClientCommon.CallImages images = CtiClientCommon.CallImages.Idle;
                Color borderColor = Color.White;
                Color priorBorderColor = Color.Empty;
                string status = string.Empty;
                string callerID = null;
                string callerName = null;
                string displayID = null;
                int numLines = 1;
                int statusRemainder = cpActive.StatusWidth;
                long statusTime = 0;
                int panelHeight = 0;
                TimeSpan duration = TimeSpan.FromSeconds( 0 );
                // Set when nothing is active but cpActive is still showing and the destination is
                // not active. It is cleared if any row renders into cpActive during the loop, and
                // it is applied only after all rows are done.
                bool hideActiveCp = false;
                bool makeVisible = true;
                // The Graphics is created from cpActive once and cached in a field, then reused
                // for text measurement on every later pass.
                if (callPanelGraphics == null)
                {
                    callPanelGraphics = cpActive.CreateGraphics();
                }
                if (activeEntry == null && cpActive.Visible && !m_client.DestinationActive)
                {
                    hideActiveCp = true;
                }
                for (int row = startRow; row <= lastRow; row++)
                {
                    // lastRow may point past the end of the entry list, so the loop stops at the
                    // real count.
                    if (row >= m_client.CallEntries.Count) break;
                    entry = m_client.CallEntries[row];
                    // An existing panel is rebound to whatever entry now occupies this index,
                    // because entries can shift between passes.
                    if (row < m_callPanels.Count)
                    {
                        cp = (CallPanel)m_callPanels[row];
                        cp.Tag = entry;
                        // BringToFront changes the z-order of a hidden panel, and for docked
                        // controls the z-order also decides where the panel sits in the stack.
                        if (!cp.Visible)
                            cp.BringToFront();
                    }
                    else
                    {
                        // A new panel is needed when there are more entries than panels. It is
                        // docked to the bottom of pnlAllCalls, both Click and DoubleClick go to
                        // the same handler, and it is appended to m_callPanels so its index
                        // matches the row. A failure is logged and the row continues.
                        try
                        {
                            cp = new CallPanel();
                            cp.IsCpActive = false;
                            cp.Height = cpActive.Height;
                            pnlAllCalls.Controls.Add(cp);
                            cp.BackColor = pnlAllCalls.BackColor;
                            cp.Dock = DockStyle.Bottom;
                            cp.Tag = entry;
                            cp.DoubleClick += new System.EventHandler(this.CallPanelDoubleClick);
                            cp.Click += new System.EventHandler(this.CallPanelDoubleClick);
                            cp.ContextMenuStrip = cmCalls;

                            m_callPanels.Add(cp);
                        }
                        catch (Exception exc)
                        {
                            m_client.Log("Add CallPanel Error: " + exc.Message);
                        }
                    }

                    if ( entry.IsCall )
                    {
                        // The state image and visibility flag are reset for each call row, so one
                        // row's state never carries over into the next.
                        images = CtiClientCommon.CallImages.Idle;
                        makeVisible = true;
                        cd = entry.FirstCall;

                        if (cd != null)
                        {
                            // When the first call is a conference call and the entry holds more
                            // than one call, the call at index 1 is used to choose the display
                            // state instead.
                            if (cd.IsConferenceCall && entry.CallCount > 1)
                            {
                                cd = entry.getCallAt(1);
                            }
                           
                            int address = cd.Address;
                            string key = m_client.GetNameForAddress(address);

                            // If this Call is part of a conference, then get the conference's state...
                            if ( cd.IsChildCall )
                            {
                                // Finds which child of the provider's conference is this call.
                                // Hold, pending-conference and parked conference states show as
                                // held. Conferenced shows as held unless this is the active entry,
                                // and anything else shows as active. The per-state chain below
                                // overwrites this result whenever the call's own state matches one
                                // of its branches.
                                ElriNia.CallDescriptor conference = m_client.Provider.ConferenceCall;
                                if (conference != null)
                                {
                                    ElriNia.CallDescriptor childCall = null;
                                    // The search does not stop at the first match; each child
                                    // handle is looked up in m_client.Calls.
                                    for (int i = 0; i < conference.ChildCallCount; i++)
                                    {
                                        childCall = m_client.Calls.Find(conference.GetChildHandleAt(i));
                                        if (cd.Equals(childCall))
                                        {
                                            if (conference.State == ElriNia.CallStates.OnHold ||
                                                conference.State == ElriNia.CallStates.OnHoldPendingConference ||
                                                conference.State == ElriNia.CallStates.Parked)
                                            {
                                                images = CtiClientCommon.CallImages.OnHold;
                                            }
                                            else if (conference.State == ElriNia.CallStates.Conferenced &&
                                                entry != activeEntry)
                                            {
                                                images = CtiClientCommon.CallImages.OnHold;
                                            }
                                            else
                                            {
                                                images = CtiClientCommon.CallImages.Active;
                                            }
                                        }
                                    }
                                }
                            }

                            // A call that is ringing, or was redirected while ringing, is shown
                            // with the ringing image.
                            if (cd.State == ElriNia.CallStates.Ringback || (cd.State == ElriNia.CallStates.Redirected && (cd.PreviousState == CallStates.Ringback)))
                            {
                                images = CtiClientCommon.CallImages.Ringback;
                            }
                            else if (cd.State == ElriNia.CallStates.Failed)
                            {
                                images = CtiClientCommon.CallImages.Active;
                            }
                            else if (cd.State == ElriNia.CallStates.Busy || cd.State == ElriNia.CallStates.BlindTransfer
                                || cd.State == ElriNia.CallStates.NoAnswer || cd.State == ElriNia.CallStates.AnnouncementsFinished)
                            {
                                images = CtiClientCommon.CallImages.Active;
                            }
                            else if (cd.State == ElriNia.CallStates.Unavailable || cd.State == ElriNia.CallStates.UnderWay || cd.State == ElriNia.CallStates.Processing)
                            {
                                images = CtiClientCommon.CallImages.Active;
                            }
                            else if (cd.State == ElriNia.CallStates.OnHold)
                            {
                                // A held call only stays in the active panel when it is the active
                                // entry and the destination is active.
                                if (entry != activeEntry || !m_client.DestinationActive)
                                {
                                    images = CtiClientCommon.CallImages.OnHold;
                                }
                                else
                                {
                                    images = CtiClientCommon.CallImages.Active;
                                }
                            }
                            else if (cd.State == ElriNia.CallStates.Parked)
                            {
                                // A parked call shows as parked unless it is the active entry.
                                if (entry != activeEntry)
                                {
                                    images = CtiClientCommon.CallImages.Parked;
                                }
                                else
                                {
                                    images = CtiClientCommon.CallImages.Active;
                                }
                            }
                            else if (cd.State == ElriNia.CallStates.OnHoldPendingConference)
                            {
                                // A pending-conference call that is not the active one shows as
                                // held, unless its entry has a second call that is not also
                                // pending. Note that cd is switched to that second call here, so
                                // the later Programming check and elapsed-time logic read the
                                // second call's state.
                                if (!m_client.DestinationActive || !entry.Equals(activeEntry))
                                {
                                    images = CtiClientCommon.CallImages.OnHold;
                                    if (entry.CallCount > 1)
                                    {
                                        cd = entry.getCallAt(1);
                                        if (cd.State != CallStates.OnHoldPendingConference)
                                            images = CtiClientCommon.CallImages.Active;
                                    }
                                }
                                else
                                {
                                    images = CtiClientCommon.CallImages.Active;
                                }
                            }
                            else if (cd.State == CallStates.Conferenced)
                            {
                                // A conferenced call is drawn as active if the destination is
                                // active or the entry is the active one; otherwise it shows as
                                // held.
                                if (m_client.DestinationActive || entry.Equals(activeEntry))
                                {
                                    images = CtiClientCommon.CallImages.Active;
                                }
                                else
                                {
                                    images = CtiClientCommon.CallImages.OnHold;
                                }
                            }
                            else if (cd.State == CallStates.Gone)
                            {
                                images = CtiClientCommon.CallImages.Active;
                            }
                            else if (cd.State == CallStates.Programming)
                            {
                                images = CtiClientCommon.CallImages.Active;
                            }

                            // The chosen image decides the border colour and status word. If no
                            // branch above matched, the image is still Idle and the default case
                            // runs.
                            CtiClientCommon.CallImages ic = images;
                            switch (ic)
                            {
                                // For Active, the row's own panel is hidden and cp is switched to
                                // cpActive, so all the text, timing and height work below writes
                                // into cpActive. Clearing hideActiveCp stops the post-loop step
                                // from hiding it again. Recording adds a second word to the
                                // status.
                                case CallImages.Active:
                                    {
                                        borderColor = Color.LimeGreen;
                                        status = m_client.GetString("Active");
                                        if (cd.State == ElriNia.CallStates.Programming)
                                        {
                                            status = m_client.GetString("Programming");
                                        }
                                        if (!cp.Equals(cpActive))
                                        {
                                            if (cp.Visible)
                                            {
                                                cp.Visible = false;
                                            }
                                            cp = cpActive;
                                            cp.Visible = true;
                                            cpActive.Tag = entry;
                                            hideActiveCp = false;
                                        }

                                        if (m_client.IsRecording)
                                        {
                                            status += " ";
                                            status += Strings.GetString("Recording");
                                        }
                                        break;
                                    }

                                // For held calls, if cpActive currently shows this same entry
                                // (matched by Tag), cpActive is emptied and hidden so the held
                                // call appears only in its own row.
                                case CallImages.OnHold:
                                    {
                                        borderColor = Color.Yellow;
                                        status = m_client.GetString("On_Hold");
                                        // Opening a call to recall someone puts this call on hold, we need to Hide the active call panel if the held call is in it.
                                        if (cpActive.Tag != null && cp.Tag.Equals(cpActive.Tag))
                                        {
                                            cpActive.Tag = null;
                                            cpActive.Visible = false;
                                            m_client.Log("Hiding Active Call Panel from Held call");
                                        }
                                        break;
                                    }

                                // A recalled ringing call shows the plain recalling text when no
                                // redirecting ID is known, and otherwise shows that ID formatted
                                // into the recall-from string.
                                case CallImages.Ringback:
                                    {
                                        borderColor = Color.Red;
                                        if (cd.IsRecalling)
                                        {
                                            if (String.IsNullOrEmpty(cd.RedirectingID))
                                                status = Constants.Strings.GetString("Recalling");
                                            else
                                                status = Strings.Format(Strings.GetString("RecallFrom"), cd.RedirectingID);
                                        }
                                        else
                                        {
                                            status = m_client.GetString("Ringing");
                                        }
                                        break;
                                    }

                                // The park location is formatted into the parked text.
                                case CallImages.Parked:
                                    {
                                        borderColor = Color.Blue;
                                        status = Constants.Strings.Format(
                                            Strings.GetString("Parked_At"), cd.ParkLocation);
                                        break;
                                    }
                                // An idle call on a visible panel is hidden and its entry is
                                // removed from the client. makeVisible stays false so the end of
                                // this row does not show the panel again. Any other unmatched
                                // state is only logged, and the row is still drawn.
                                default:
                                    {
                                        if (cd.State == ElriNia.CallStates.Idle && cp.Visible)
                                        {
                                            cp.Visible = false;
                                            cp.Invalidate();
                                            LogUtil.Log("Form1.UpdateCallTable: Hide call panel for idle call {0}", cd);
                                            m_client.RemoveEntry(entry);
                                            makeVisible = false;
                                        }
                                        else
                                        {
                                            LogUtil.Log("Unexpected call state: " + cd.State.ToString());
                                        }

                                        break;
                                    }
                            }

                            // The colour before this pass is kept so the resize check below can
                            // also force a refresh when only the border colour changed.
                            priorBorderColor = cp.BorderColor;
                            if (!priorBorderColor.Equals(borderColor))
                                cp.BorderColor = borderColor;

                            // numLines counts the text lines, starting with the header line, and
                            // feeds the height calculation.
                            numLines = 1;
                            StringBuilder sb = new StringBuilder();

                            // Caller lines are listed for every call in the entry only when there
                            // are several calls and cd is a child call; otherwise only the first
                            // call is listed.
                            int cdCount = 1;
                            if (entry.CallCount > 1 && cd.IsChildCall )
                                cdCount = entry.CallCount;

                            // The header line uses the entry's display name when there is one.
                            // Otherwise: an inbound call whose called ID is at least as long as
                            // the current extension shows the line string plus that ID. A trunk
                            // call shows the trunk string, the number and "/label" when the trunk
                            // device has a BLF label. Any other call shows the name for its
                            // address. For example, if address 12 resolves to "12", the key string
                            // is used instead of the line string, giving the key word followed by
                            // 12.
                            if (entry.DisplayName == null || entry.DisplayName.Length == 0)
                            {
                                if (cd.Inbound && cd.CalledID != null && cd.CalledID.Length >= m_client.CurrentExtension.Length)
                                {
                                    sb.Append(Strings.GetString("Line"));
                                    sb.Append(' ');
                                    sb.Append(cd.CalledID);
                                }
                                else if (cd.Trunk > 0)
                                {
                                    sb.Append(Strings.GetString("Trunk"));
                                    sb.Append(' ');
                                    sb.Append(cd.Trunk.ToString());

                                    ElriNia.DeviceDescriptor deviceDescriptor = m_client.FindTrunkDevice(cd.Trunk);
                                    if (deviceDescriptor != null)
                                    {
                                        if (deviceDescriptor.BlfLabel != null && deviceDescriptor.BlfLabel.Length > 0)
                                        {
                                            sb.Append("/");
                                            sb.Append(deviceDescriptor.BlfLabel);
                                        }
                                    }
                                }
                                else
                                {
                                    key = m_client.GetNameForAddress(cd.Address);
                                    if (String.Compare(key, cd.Address.ToString(), true) == 0)
                                    {
                                        sb.Append(Strings.GetString("Key"));
                                    }
                                    else
                                    {
                                        sb.Append(Strings.GetString("Line"));
                                    }
                                    sb.Append(' ');
                                    sb.Append(key);
                                }
                            }
                            else
                            {
                                sb.Append(entry.DisplayName);
                            }

                            // The status word goes on the same line as the header, after a space.
                            if (status != null && status.Length > 0)
                            {
                                sb.Append(" ");
                                sb.Append(status);
                            }

                            callerID = String.Empty;
                            callerName = String.Empty;

                            // Adds one line per listed call and skips conference descriptors.
                            // Outbound calls use the called ID and name, or else split the display
                            // ID at its first colon, so "201:Front Desk" gives ID "201" and name
                            // "Front Desk". If there is no colon, or the colon is first, both stay
                            // empty. Inbound calls use the caller ID and name. A null call ends
                            // the list.
                            for (int i = 0; i < cdCount; i++)
                            {
                                callerID = String.Empty;
                                callerName = String.Empty;
                                displayID = String.Empty;
                                cd = entry.getCallAt(i);
                                if (cd == null) break;
                                if (!cd.IsConferenceCall)
                                {
                                    if (cd.Outbound)
                                    {
                                        if (cd.CalledID != null && cd.CalledID.Length > 0)
                                        {
                                            callerID = cd.CalledID;
                                            callerName = cd.CalledName ?? String.Empty;
                                        }
                                        else
                                        {
                                            displayID = cd.DisplayID;
                                            if (displayID.IndexOf(':') > 0)
                                            {
                                                callerName = displayID.Substring(displayID.IndexOf(':') + 1);
                                                callerID = displayID.Substring(0, displayID.IndexOf(':'));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (cd.CallerID != null && cd.CallerID.Length > 0)
                                        {
                                            callerID = cd.CallerID;
                                        }
                                        if (cd.CallerName != null && cd.CallerName.Length > 0)
                                        {
                                            callerName = cd.CallerName;
                                        }
                                    }


                                    // With no ID but a trunk, the ID becomes the trunk-format
                                    // string with a three-digit number (trunk 7 gives "007"), and
                                    // the trunk device's BLF label becomes the name.
                                    if (string.IsNullOrEmpty(callerID) && cd.Trunk > 0)
                                    {
                                        callerID = string.Format(Strings.GetString("TrunkFmt"), cd.Trunk.ToString("000"));

                                        ElriNia.DeviceDescriptor deviceDescriptor = m_client.FindTrunkDevice(cd.Trunk);
                                        if (deviceDescriptor != null && !string.IsNullOrEmpty(deviceDescriptor.BlfLabel))
                                        {
                                            callerName = deviceDescriptor.BlfLabel;
                                        }
                                    }

                                    // A line is only added when an ID was found; the name follows
                                    // after a slash only when it is not empty.
                                    if (callerID.Length > 0)
                                    {
                                        sb.Append('\n');
                                        sb.Append(callerID);
                                        if (callerName.Length > 0)
                                        {
                                            sb.Append('/');
                                            sb.Append(callerName);
                                        }
                                        numLines++;
                                    }
                                }
                            }

                            // A note on the entry takes its own extra line.
                            if (entry.Note.Length > 0)
                            {
                                sb.Append("\n");
                                sb.Append(entry.Note);
                                numLines++;
                            }

                            // Elapsed time is measured against the local clock shifted by
                            // ServerTimeBias. Here cd is the last call visited by the caller loop.
                            // Held, parked and ringing calls, and pending-conference or
                            // conferenced calls when the destination is inactive, count from their
                            // last state change. If there is no change time (MinValue), they fall
                            // back to the connect time and then the create time. All other states
                            // count from connect or create time.
                            statusTime = 0;
                            try
                            {
                                DateTime now = DateTime.Now.Subtract(m_client.ServerTimeBias);

                                if (cd.State == CallStates.OnHold || cd.State == CallStates.Parked
                                    || cd.State == CallStates.Ringback
                                    || (!m_client.DestinationActive && (cd.State == CallStates.OnHoldPendingConference || cd.State == CallStates.Conferenced)))
                                {
                                    if (cd.LastStateChangeTime.Equals(DateTime.MinValue))
                                    {
                                        if (cd.ConnectTime.Equals(DateTime.MinValue))
                                            duration = now.Subtract(cd.CreateTime);
                                        else
                                            duration = now.Subtract(cd.ConnectTime);
                                    }
                                    else
                                    {
                                        duration = now.Subtract(cd.LastStateChangeTime);
                                    }
                                }
                                else
                                {
                                    if (cd.ConnectTime.Equals(DateTime.MinValue))
                                        duration = now.Subtract(cd.CreateTime);
                                    else
                                        duration = now.Subtract(cd.ConnectTime);
                                }

                                // Convert.ToInt32 throws if the seconds fall outside the int
                                // range; the catch logs this and shows zero. A negative result
                                // from clock skew is clamped to zero below.
                                statusTime = Convert.ToInt32(duration.TotalSeconds);
                            }
                            catch (Exception e)
                            {
                                LogUtil.Log("UpdateCallTable TimeSpan Error for TimeSpan " + duration.TotalSeconds.ToString() + " : " + e.Message);
                                statusTime = 0;
                            }
                            if (statusTime < 0)
                                statusTime = 0;

                            cp.Status = sb.ToString();
                            cp.ElapsedTime = convertSecondsToString(statusTime);

                            // The status text is measured wrapped to the status width minus 8
                            // pixels, using the cached Graphics.
                            SizeF textSize = callPanelGraphics.MeasureString(cp.Status, cp.Font, cp.StatusWidth - 8);

                            // Height is 14 pixels per line, or the measured text height if that is
                            // larger, plus 20, and then scaled by 1.2 on high DPI. For example, 3
                            // lines gives 42; a measured height of 50 gives 50; adding 20 gives
                            // 70; high DPI gives 84. cpActive never goes below minActHeight.
                            panelHeight = 14 * numLines;
                            if (panelHeight < textSize.Height)
                                panelHeight = Convert.ToInt32(textSize.Height);

                            panelHeight = panelHeight + 20;
                            if(dpiGt100)
                                panelHeight = Convert.ToInt32(panelHeight * 1.2);

                            if (cp == cpActive && panelHeight < minActHeight)
                                panelHeight = minActHeight;
                            // The panel is only resized and refreshed when its height or border
                            // colour changed. For cpActive, the group box gbActive is resized
                            // instead and keeps its current extra margin over the panel: with
                            // gbActive at 120 and the panel at 90, the margin is 30, so a new
                            // height of 100 makes gbActive 130.
                            if (panelHeight != cp.Height || priorBorderColor != cp.BorderColor)
                            {
                                if (cp != cpActive)
                                {
                                    cp.Height = panelHeight;
                                }
                                else
                                {
                                    int adj = gbActive.Height - cp.Height;
                                    gbActive.Height = panelHeight + adj;
                                }
                                cp.Refresh();
                            }
                            // A hidden panel is only shown if the idle branch did not remove its
                            // entry.
                            if (!cp.Visible)
                                cp.Visible = makeVisible;
                        }
                    }
                    else
                    {
                        // Quick Message or Text Message
                        if (!cp.Visible)
                        {
                            // A message panel gets its starting border only when it first appears:
                            // orange when the entry has a quick message, maroon otherwise.
                            cp.Visible = true;
                            if (entry.QMessage != null)
                                cp.BorderColor = Color.Orange;
                            else
                                cp.BorderColor = Color.Maroon;
                        }
                        // The colour is captured after that first-time setup, so the resize check
                        // below sees only changes made by the reply handling.
                        priorBorderColor = cp.BorderColor;
                        statusRemainder = cp.StatusWidth;
                        numLines = 0;

                        string messageText = String.Empty;
                        StringBuilder sb = new StringBuilder();
                        // The text is a recipient header, the message in double quotes, and then a
                        // response line that stays empty until a reply arrives.
                        if (entry.IsQuickMsg)
                            messageText = Strings.Format(Strings.GetString("Quick_Message_to"), entry.Recipient);
                        else
                            messageText = Strings.Format(Strings.GetString("Phone_Message_to"), entry.Recipient);
                        sb.Append(messageText);
                        sb.Append("\n");

                        char quote = '\"';
                        sb.Append(quote.ToString());
                        messageText = entry.MessageText;
                        sb.Append(messageText);
                        sb.Append(quote.ToString());

                        sb.Append("\n");

                        // With a reply, the elapsed time counts from the response time. The border
                        // flips between white and the message colour on each pass, so repeated
                        // updates make it alternate.
                        if (entry.ReplyReceived)
                        {
                            messageText = quote + entry.ResponseText + quote;
                            messageText = Strings.Format(Strings.GetString("Response"), messageText);
                            sb.Append(messageText);
                            statusTime = Convert.ToInt32(DateTime.Now.Subtract(entry.ResponseTime).TotalSeconds);
                            numLines++;

                            if (cp.BorderColor.Equals(Color.Orange) || cp.BorderColor.Equals(Color.Maroon))
                                cp.BorderColor = Color.White;
                            else if (entry.QMessage != null)
                                cp.BorderColor = Color.Orange;
                            else
                                cp.BorderColor = Color.Maroon;
                        }
                        else
                        {
                            // With no reply yet, the response line is formatted with empty text
                            // and the elapsed time counts from the send time.
                            messageText = Strings.Format(Strings.GetString("Response"), "");
                            sb.Append(messageText);
                            statusTime = Convert.ToInt32(DateTime.Now.Subtract(entry.SendTime).TotalSeconds);
                        }
                        cp.ElapsedTime = convertSecondsToString(statusTime);


                        messageText = sb.ToString();
                        // Status is only reassigned when the new text differs from the old one
                        // ignoring case.
                        if (String.Compare(cp.Status, messageText, true) != 0)
                        {
                            cp.Status = messageText;
                        }

                        // The text is measured with word breaking at the status width and no
                        // height limit, giving the wrapped height. That height is scaled by 1.2 on
                        // high DPI, then padding, status margins and 20 pixels are added.
                        Size size = new Size(cp.StatusWidth, int.MaxValue);

                        size = TextRenderer.MeasureText(cp.Status, cp.StatusFont, size, TextFormatFlags.WordBreak);
                        
                        panelHeight = size.Height;
                        if(dpiGt100)
                            panelHeight = Convert.ToInt32(panelHeight * 1.2);

                        panelHeight = panelHeight + cp.Padding.Top + cp.Padding.Bottom + cp.StatusMargin.Top + cp.StatusMargin.Bottom + 20;


                        // As with call rows, the panel is resized and refreshed only when its
                        // height or border colour changed.
                        if (cp.Height != panelHeight || !priorBorderColor.Equals(cp.BorderColor))
                        {
                            cp.Height = panelHeight;
                            cp.Refresh();
                        }
                    }
                }
                // Leftover panels are not removed; they are cleared and hidden so later passes can
                // reuse them when the entry list grows again.
                for (int i = m_client.CallEntries.Count; i < m_callPanels.Count; i++)
                {
                    cp = (CallPanel)m_callPanels[i];

                    cp.Tag = null;
                    if (cp.Visible)
                    {
                        cp.Visible = false;
                    }
                }

                // No row claimed cpActive in this pass, so it is hidden and emptied.
                if (hideActiveCp && cpActive.Visible)
                {
                    cpActive.Visible = false;
                    cpActive.Tag = null;
                    pnlCalls.Refresh();
                }

                // callsScrollVisible remembers the last seen visibility of the vertical scrollbar;
                // pnlCalls is refreshed only when that visibility toggles.
                if (pnlCalls.VerticalScroll.Visible != callsScrollVisible)
                {
                    this.callsScrollVisible = pnlCalls.VerticalScroll.Visible;

                    pnlCalls.Refresh();
                }
            }
            catch (Exception ex)
            {
                Log("Form1.UpdateCallTable: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards to the two-argument overload with force set to false.
        /// </summary>
        public void UpdatePresence(System.Collections.Hashtable items)
        {
            try
            {
                UpdatePresence(items, false);
            }
            catch (Exception ex)
            {
                Log("Form1.UpdatePresence: " + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the presence button, then passes the items to every BLFPanel in m_blfPanels
        /// whose Tag is the empty string. Panels with any other Tag, and controls that are not
        /// BLFPanels, are skipped.
        /// </summary>
        public void UpdatePresence(System.Collections.Hashtable items, bool force)
        {
            try
            {
                UpdatePresenceButton();
                foreach (Control control in m_blfPanels)
                {
                    if (control is CtiClientCommon.BLFPanel)
                    {
                        if ((string)((CtiClientCommon.BLFPanel)control).Tag == string.Empty)
                        {
                            ((CtiClientCommon.BLFPanel)control).UpdatePresence(items, force);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("Form1.UpdatePresence: " + ex.Message);
            }
        }
        /// <summary>
        /// The presence button is refreshed only when the item is the very same object as the
        /// current user (reference equality). The item then goes to the BLF panels whose Tag is the
        /// empty string. IM status is rechecked for every contact that is not offline.
        /// </summary>
        public void UpdatePresence(PresenceContactItem item)
        {
            try
            {
                if (object.ReferenceEquals(item, m_client.PresenceClient.CurrentUser))
                    UpdatePresenceButton();
                foreach (Control control in m_blfPanels)
                {
                    if (control is CtiClientCommon.BLFPanel)
                    {
                        if ((string)((CtiClientCommon.BLFPanel)control).Tag == string.Empty)
                        {
                            ((CtiClientCommon.BLFPanel)control).UpdatePresence(item);
                        }
                    }
                }
                if (item.PresenceStatus != PresenceCommon.PresenceStates.pcOffline)
                {
                    GetIMStatus(item.Number);
                }
            }
            catch (Exception ex)
            {
                Log("Form1.UpdatePresence: " + ex.Message);
            }
        }
        /// <summary>
        /// The work is posted to the UI thread when needed. The presence panel is shown only once
        /// the client reports presence ready. The labels, layout, panel width (name label's right
        /// edge plus 1) and form minimum width are recomputed only when the user's name or state
        /// text changed.
        /// </summary>
        private void UpdatePresenceButton()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new VoidEventHandler(UpdatePresenceButton));
                return;
            }

            try
            {
                if (m_client != null && m_client.PresenceReady)
                {
                    pnlPresence.Visible = true;
                    if (!lblName.Text.Equals(m_client.PresenceClient.CurrentUser.Name) || !lblPresence.Text.Equals(m_client.PresenceClient.PresenceStateString(m_client.PresenceClient.CurrentUser.PresenceStatus)))
                    {
                        lblName.Text = m_client.PresenceClient.CurrentUser.Name;
                        lblPresence.Text = m_client.PresenceClient.PresenceStateString(m_client.PresenceClient.CurrentUser.PresenceStatus);
                        VelraLin.Utils.AdjustLabels(pnlPresence);
                        

                        pnlPresence.Width = lblName.Right + 1;
                        MinimumWidth = GetMinimumWidth();
                    }
                }
                else
                    pnlPresence.Visible = false;

            }
            catch (Exception ex)
            {
                Log("Form1.UpdatePresenceButton: " + ex.Message);
            }
        }
        /// <summary>
        /// Goes through the client's devices and sends the logged-in handler every extension that
        /// can be invited to chat. One QMsgUser object is reused for all devices, with only its
        /// Name changing. An error on one device is logged with its stack trace and the loop moves
        /// on.
        /// </summary>
        internal void  GetInitialIMStatus()
        {
            QMsgUser user = new QMsgUser();
            DeviceDescriptorList list = m_client.GetDevices();
            foreach (DeviceDescriptor desc in list)
            {
                try
                {
                    if (desc.DeviceType == DeviceTypes.Extension && m_client.CanChatInvite(desc.Number))
                    {
                        user.Name = desc.Number;
                        this.m_client_IMUserLoggedIn(user);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("Form1.GetInitialIMStatus Error: {0}", ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }

        //This will get the IM status of a BLF Monitor for call icons.
        internal void GetIMStatus(String number)
        {
            // A new user object is built for each call. The number is reported as logged in when
            // the client can invite it to chat, and as logged out otherwise.
            QMsgUser user = new QMsgUser();
            user.Name = number;
            if (m_client.CanChatInvite(number))
            {
                this.m_client_IMUserLoggedIn(user);
            }
            else
            {
                this.m_client_IMUserLoggedOut(user);
            }
        }
        
        /// <summary>
        /// The designer components container is disposed only on an explicit dispose, before the
        /// base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
