/*
 * Part of the main console form that keeps its call list, agent panel, presence panel and BLF tabs
 * in step with telephony and presence state. UpdateCallTable is the heart: for a range of
 * call-table rows it reuses or creates one CallPanel per row, picks a display state for each call,
 * builds its status text and elapsed time, and sizes the panel. Calls shown as active are moved
 * onto the shared cpActive panel, while held or idle ones hide it again. UpdateAgentButton and
 * UpdatePresenceButton marshal themselves onto the UI thread with BeginInvoke before touching
 * controls. Shutdown copies the cached window geometry into m_client.CurSettings and releases the
 * clipboard viewer, hotkey and dial pad.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CtiClientCommon;
using PresenceCommon;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;
using Constants;
using OS_Info;
using VelraLin;
using ClientUpdater;

namespace CtiConsole
{
	public partial class frmConsole : System.Windows.Forms.Form, IConsoleForm
	{
        void SetLblAgentWidth()
        { try
            {   float w0 = 0,wMax = 0;
                // Measures each of the four ACD state captions in the label's font and keeps the
                // widest, so the label never changes width as the agent state text changes.
                Graphics g = lblAgent.CreateGraphics();
                w0 = g.MeasureString(Constants.Strings.GetString("AcdBreak"),lblAgent.Font).Width;
                if(w0 > wMax)
                    wMax = w0;
                w0 = g.MeasureString(Constants.Strings.GetString("AcdLoggedIn"),lblAgent.Font).Width;
                if(w0 > wMax)
                    wMax = w0;
                w0 = g.MeasureString(Constants.Strings.GetString("AcdLoggedOut"),lblAgent.Font).Width;
                if(w0 > wMax)
                    wMax = w0;
                w0 = g.MeasureString(Constants.Strings.GetString("AcdWrap"),lblAgent.Font).Width;
                if(w0 > wMax)
                    wMax = w0;
                // Ten pixels of slack are added to the widest caption; for example, a widest
                // measured width of 83.6 becomes (int)83.6 + 10 = 93.
                lblAgent.Width = (int)wMax + 10;
            }
            catch(Exception x)
            {Log("Form1.SetLblAgentWidth: " + x.Message); }
        }

        void SetPresenceAnimation(bool animate)
        {
            try
            {
                // With no BLF panels there is nothing to animate, so the method returns before
                // changing the cursor.
                if(m_blfPanels == null || m_blfPanels.Count == 0)
                    return;
                this.Cursor = Cursors.WaitCursor;
                // Only BLFPanel tabs support presence animation; other panel types in m_blfPanels,
                // such as GenericPanel or SpeedPanel, are passed over.
                foreach(Control p in m_blfPanels)
                {
                    if(p is BLFPanel)
                        ((BLFPanel)p).SetPresenceAnimation(animate);
                }        
            }
            catch(Exception x)
            {LogUtil.Log("Form1.SetPresenceAnimation: " + x.Message); }
        }

        void SetTitle()
        {try
            {
                string myTitle = string.Empty;
                // The checks run in a fixed order: a Japan client wins over type B, and type B
                // wins over the PBX model. The SL1100 test depends on the PbxType enum order, so
                // every model declared at or after SL1100 gets the SL1100 title.
                if(m_client.IsJapan)
                {
                    myTitle = Constants.Strings.GetString("WindowTitle_JP");
                }
                else
                {if(m_client.IsTypeB)
                        myTitle = Constants.Strings.GetString("WindowTitle_B");
                    else
                    {if(m_client.CurrentPbx >= PbxType.SL1100)
                        {
                            myTitle = Constants.Strings.GetString("WindowTitle_SL1100");
                            // Only the SL1100 branch makes the title label bold; the other
                            // branches leave its font unchanged.
                            lblTitle.Font = new Font(lblTitle.Font,FontStyle.Bold);
                        }
                        else
                            myTitle = Constants.Strings.GetString("WindowTitle_US");
                    }
                }
                // The form caption and the in-window title label always show the same string.
                this.Text = myTitle;
                lblTitle.Text = myTitle;
            }
			catch(Exception x)
			{Log("Form1.SetTitle: " + x.Message); }
        }

        public void ShowAbandonedCallsList()
        {try
            {  bool exists = false;
                // Looks for a GenericPanel whose Tag is "ABANDONED_CALLS" among the BLF tabs. A
                // panel's index in m_blfPanels is used directly as the tab index, so the list and
                // the tab order must match.
                for(int i=0; i<m_blfPanels.Count; i++)
                {
                    if(m_blfPanels[i] is GenericPanel && 
                        (string)((GenericPanel)m_blfPanels[i]).Tag == "ABANDONED_CALLS")
                    {tabBlfs.SelectedIndex = i; exists = true; break; }
                    
                }
                // When no tab hosts the list, the client shows the abandoned-calls form on its own
                // and brings it to the front.
                if(exists == false)
                {
                    m_client.ShowAbandonedCallsList();
                    m_client.AbandonedCallsForm.BringToFront();
                }
            }
			catch(Exception x)
			{Log("Form1.sbpAlerts_Click: " + x.Message); }
        }

        public void ShowPinnedCallLog()
        {try
            {
                // Selects the tab whose GenericPanel has the Tag "CALL_LOG". The loop does not
                // stop at the first match, so if several tabs match, the last one ends up
                // selected, and if none match, the selection is left alone.
                for(int i=0; i<m_blfPanels.Count; i++)
                {
                    if(m_blfPanels[i] is GenericPanel && 
                        (string)((GenericPanel)m_blfPanels[i]).Tag == "CALL_LOG")
                    {tabBlfs.SelectedIndex = i;}
                    
                }
            }
            catch(Exception x)
            {Log("Form1.ShowPinnedCallLog: " + x.Message); }
        }

        public void Shutdown()
        { try
            {
                if(LogForm != null)
                    LogForm.Shutdown();
                if(m_client.VmHandler != null)
                {   
                    m_client.VmHandler.CloseForm();
                    Log("Form1.Shutdown: VmHandler.CloseForm()");
                }
                // The clipboard timer is stopped before the viewer is disabled and dropped, and
                // the null check keeps a second Shutdown call from touching it again.
                if(m_cbViewer != null)
                {   tmrClipboard.Stop(); 
                    m_cbViewer.Enabled = false;
                    m_cbViewer = null;
                }
                UnregisterHighlightedDialHotKey();
                // Uses the cached _Location, _Size and _WindowState fields rather than the form's
                // live bounds, so what gets saved is whatever those fields last recorded.
                m_client.CurSettings.X = _Location.X;
                m_client.CurSettings.Y = _Location.Y;
                m_client.CurSettings.Height = _Size.Height;
                m_client.CurSettings.Width = _Size.Width;
                // A minimized window saves whether it was maximized before it was minimized. For
                // example, if the window went from maximized to minimized, Maximized is saved as
                // true and the next start restores it maximized.
                if(_WindowState != FormWindowState.Minimized)
                    m_client.CurSettings.Maximized = _WindowState == FormWindowState.Maximized;
                else
                    m_client.CurSettings.Maximized = _PreviousWindowState == FormWindowState.Maximized;
                if(Dialpad != null)
                    Dialpad.Close();
            }
			catch(Exception x)
			{Log("Form1.Shutdown: " + x.Message); }
        }

        public void SortLamps()
        { try
            { 
                // Each BLF tab re-sorts its lamps by the client's current BlfSort setting, and
                // each speed-dial tab reloads its list; other panel types are left alone.
                for(int i=0; i<m_blfPanels.Count; i++)
                {
                     if(m_blfPanels[i] is BLFPanel)
                        ((BLFPanel)m_blfPanels[i]).SortLamps(m_client.BlfSort);
                    else if(m_blfPanels[i] is SpeedPanel)
                        ((SpeedPanel)m_blfPanels[i]).LoadList();
               }
            }
            catch(Exception x)
            {Log("Form1.SortLamps: " + x.Message); }
        }

        void StartTransfer(bool blind)
        { 
            try
            {  
                // A transfer starts only when a current device is selected and it has a non-empty
                // number; otherwise the call does nothing.
                ElriNia.DeviceDescriptor dd = CurrentDevice;
                if(dd != null)
                {
                    string addr = dd.Number;
                    if(addr != null && addr.Length > 0)
                        m_client.InitiateTransfer(addr,blind);
                }
            }
            catch(Exception x)
            {Log("Form1.StartTransfer: " + x.Message); Log(x.StackTrace); }
        }

        void UnregisterHighlightedDialHotKey()
        {try
            {   if(HighlightedDialHotkeyID != 0)
                {
                    UnregisterHotKey(Handle, HighlightedDialHotkeyID); 
                    GlobalDeleteAtom(HighlightedDialHotkeyID);
                    HighlightedDialHotkeyID = 0;
                }
            }
            catch(Exception x)
            {Log("Form1.UnregisterHighlightedDialHotKey: " + x.Message); }
        }

        void UpdateAgentButton()
        {  
            // Control changes must run on the UI thread, so a call from another thread re-posts
            // itself asynchronously and returns at once.
            if(InvokeRequired)
            {
                BeginInvoke(new VoidEventHandler(UpdateAgentButton));
                return;
            }
            try
            {
                // The agent panel appears only when an ACD connection exists and is enabled; in
                // every other case it is hidden.
                if(m_client.AcdConnection != null && 
                    m_client.AcdConnection.IsEnabled)
                {
                    pnlAgent.Visible = true;
                        lblAgentName.Text = String.Empty;
                        // The agent label reuses the ACD button's tooltip text, and the agent name
                        // label is cleared.
                        lblAgent.Text = btnAcd.ToolTipText;
                        Utils.AdjustLabels(pnlAgent);
                        // The panel is widened to whichever label reaches further right, plus one
                        // pixel. The form's width limits are then recomputed, because they depend
                        // on this panel's width.
                        if(lblAgentName.Right > lblAgent.Right)
                            pnlAgent.Width = lblAgentName.Right + 1;
                        else
                            pnlAgent.Width = lblAgent.Right + 1; 
                        MinimumWidth = GetMinimumWidth();
                        MaximumWidth = GetMaximumWidth();
                    
                }
                else
                    pnlAgent.Visible = false;
            }
            catch(Exception x)
            {Log("Form1.UpdateAgentButton: " + x.Message);
            }
        }

        void UpdateCallTable(int startRow, int lastRow)
        {
            try
            {  
                // Calls from other threads are re-posted to the UI thread with the same row range
                // and then return, so the rest of the method always runs on the UI thread.
                if(InvokeRequired)
                {   
                    BeginInvoke(new UpdateCallTableEvent(UpdateCallTable),new object[]{startRow,lastRow});
                    return;
                }
                ITelephonyApplication tapi = m_client;
                CallTableEntry cte, activeCte = m_client.ActiveEntry;
                CallPanel cp = null;
                CallImages image = CallImages.Idle;
                Color newBorderColor = Color.White;
                string s = String.Empty;
                string addr = null, name = null, other = null;
                int offset = 1;
                SizeF size;
                int height = 14;
                long secs;
                TimeSpan elapsed = TimeSpan.FromSeconds(0);
                bool clear = false;
                bool show = true;
                CallDescriptor cd;

                // One Graphics object, created from cpActive on the first call, is kept in
                // callPanelGraphics and reused to measure status text on every later update.
                if(callPanelGraphics == null)
                    callPanelGraphics = cpActive.CreateGraphics();
                // The active panel is marked for clearing when there is no active entry while it
                // is still visible and no destination is active. A row below that resolves to the
                // Active image resets this flag, which keeps the panel.
                if(activeCte == null && cpActive.Visible && tapi.DestinationActive == false)
                    clear = true;

                int i;
                // Only rows that exist in CallEntries are processed, so lastRow may point past the
                // end of the table.
                for(i=startRow; i<=lastRow; i++)
                {   if(i >= tapi.CallEntries.Count) break;
                    cte = tapi.CallEntries[i];
                    // Panels are reused by row index. A new row gets a fresh CallPanel docked at
                    // the bottom of pnlAllCalls, with click and double-click both wired to
                    // CallPanelDoubleClick and the cmCalls context menu attached.
                    if(i < m_callPanels.Count)
                    {
                        cp = (CallPanel)m_callPanels[i];
                        cp.Tag = cte;
                        if(cp.Visible == false)
                            cp.BringToFront();
                    }
                    else
                    {
                        try
                        {
                            cp = new CallPanel();
                            cp.IsCpActive = false;
                            cp.Height = cpActive.Height;
                            pnlAllCalls.Controls.Add(cp);
                            cp.BackColor = pnlAllCalls.BackColor;
                            cp.Dock = DockStyle.Bottom;
                            cp.Tag = cte;
                            cp.DoubleClick += new EventHandler(CallPanelDoubleClick);
                            cp.Click += new System.EventHandler(CallPanelDoubleClick);
                            cp.ContextMenuStrip = cmCalls;   
                            m_callPanels.Add(cp); 
                        }
                        catch(Exception xx)
                        {tapi.Log("Add CallPanel Error: " + xx.Message); }
                    }

                    // Call entries go through state mapping below; other entries, handled in the
                    // else branch, are quick or phone messages.
                    if(cte.IsCall)
                    {
                        image = CallImages.Idle;
                        show = true;
                        cd = cte.FirstCall;
                        if(cd != null)
                        {
                            // For a conference entry that holds more than one call, the second
                            // call is used to decide what is shown.
                            if(cd.IsConferenceCall && cte.CallCount > 1)
                                cd = cte.getCallAt(1);
                            addr = cd.Address.ToString();
                            name = m_client.GetNameForAddress(cd.Address);
                            // A child call takes its image from the state of the provider's
                            // conference call, found by matching the child's handle among the
                            // conference's children. A waiting-on-hold conference counts as held
                            // only when this entry is not the active one.
                            if(cd.IsChildCall)
                            {
                                CallDescriptor confd = tapi.Provider.ConferenceCall;
                                if(confd != null)
                                {
                                    CallDescriptor childcd = null;
                                    for(int child=0; child<confd.ChildCallCount; child++)
                                    {
                                        childcd = tapi.Calls.Find(confd.GetChildHandleAt(child));
                                        if(cd.Equals(childcd))
                                        {
                                            if(confd.State == CallStates.OnHold ||
                                                confd.State == CallStates.Suspended ||
                                                confd.State == CallStates.ParkHold)
                                                image = CallImages.Held;
                                            else if(confd.State == CallStates.WaitOnHold &&
                                                cte != activeCte)
                                                image = CallImages.Held;
                                            else 
                                                image = CallImages.Active;
                                        }
                                    }
                                }
                            }
                            // The call's own state then overrides any image chosen from the
                            // conference. If the state matches none of these cases, the image
                            // stays as set above, which is Idle unless the child-call lookup
                            // changed it.
                            if(cd.State == CallStates.Offering || 
                                (cd.State == CallStates.Ringback && 
                                cd.PreviousState == CallStates.Offering))
                                image = CallImages.Ringing;
                            else if(cd.State == CallStates.Busy)
                                image = CallImages.Active; //internal busy call - not the cp
                            else if(cd.State == CallStates.Dialing ||
                                    cd.State == CallStates.WaitForDial ||
                                    cd.State == CallStates.OnHoldPendConf ||
                                    cd.State == CallStates.Ringback)
                                image = CallImages.Active;
                            else if(cd.State == CallStates.Connected ||
                                    cd.State == CallStates.Conferenced ||
                                    cd.State == CallStates.HiddenJoined)
                                image = CallImages.Active;
                            else if(cd.State == CallStates.OnHold)
                            {if(cte != activeCte || tapi.DestinationActive == false)
                                    image = CallImages.Held;
                                else
                                    image = CallImages.Active;
                            }
                            else if(cd.State == CallStates.ParkHold)
                            {
                                if(cte != activeCte)
                                    image = CallImages.Parked;
                                else
                                    image = CallImages.Active;
                            }
                            else if(cd.State == CallStates.Suspended)
                            {
                                // A suspended call shows as held when no destination is active or
                                // when this entry is not the active one. However, if the entry's
                                // second call is not suspended, the row shows as active instead.
                                if(tapi.DestinationActive == false ||
                                    !cte.Equals(activeCte))
                                {
                                    image = CallImages.Held;
                                    //CallStates.Suspended = held due to queue csvc disconnect,
                                    //so we want to show the call on hold to divert it
                                    if(cte.CallCount > 1)
                                    {
                                        cd = cte.getCallAt(1);
                                        if(cd.State != CallStates.Suspended)
                                            image = CallImages.Active;
                                    }
                                }
                                else
                                    image = CallImages.Active;
                            }
                            else if(cd.State == CallStates.WaitOnHold)
                            {
                                // Unlike the OnHold case, a call waiting on hold shows as held
                                // only when both are true: no destination is active and this entry
                                // is not the active one.
                                if(tapi.DestinationActive == false &&
                                    !cte.Equals(activeCte))
                                    image = CallImages.Held;
                                else
                                    image = CallImages.Active;
                            }
                            else if(cd.State == CallStates.OnHoldPendTransfer)
                                image = CallImages.Active;
                            else if(cd.State == CallStates.PendSetup)
                                image = CallImages.Active;
                            switch(image)
                            {
                                case CallImages.Active:
                                    newBorderColor = Color.Gray;
                                    s = tapi.GetString("Active");
                                    if(cd.State == CallStates.PendSetup)
                                        s = tapi.GetString("Programming"); 
                                    // An active call is drawn on the shared cpActive panel, not on
                                    // its own row panel. The row panel is hidden, cp is switched
                                    // to cpActive for the rest of this row, and the pending clear
                                    // is cancelled.
                                    if(cp.Equals(cpActive) == false)
                                    {   //hide it (for recording, conferences, etc.)
                                        if (cp.Visible == true)
                                            cp.Visible = false;
                                        cp = cpActive;
                                        cpActive.Visible = true;
                                        cpActive.Tag = cte;
                                        clear = false;
                                    }
                                    if(m_client.IsRecording)
                                    {
                                        s += " ";
                                        s += Constants.Strings.GetString("Recording");
                                    }
                                    break;
                                case CallImages.Held: 
                                    newBorderColor = Color.Yellow;
                                    s = tapi.GetString("On_Hold");
                                    // When this row's entry is the one cpActive is showing, the
                                    // held call frees the active panel by clearing its Tag and
                                    // hiding it.
                                    if(cpActive.Tag != null)
                                    {
                                        if(((CallTableEntry)cp.Tag).Equals(cpActive.Tag))
                                        {
                                            cpActive.Tag = null;
                                            cpActive.Visible = false;
                                            tapi.Log("Hiding Active Call Panel from Held call");
                                        }
                                    }
                                    break;
                                case CallImages.Ringing: 
                                    newBorderColor = Color.Red;
                                    // A recall shows "Recalling" when there is no redirecting ID;
                                    // otherwise the redirecting ID is put into the RecallFrom
                                    // text.
                                    if(cd.IsRecalling)
                                    {if(cd.RedirectingID == null || cd.RedirectingID.Length == 0)
                                            s = Constants.Strings.GetString("Recalling");
                                        else
                                            s = Constants.Strings.Format(Constants.Strings.GetString("RecallFrom"),
                                            cd.RedirectingID);    
                                    }
                                    else
                                        s = tapi.GetString("Ringing");
                                    break;
                                case CallImages.Parked: 
                                    newBorderColor = Color.Blue;
                                    s = Constants.Strings.Format(Constants.Strings.GetString("Parked_At"),cd.ParkLocation);
                                    break;
                                default:
                                    // An idle call whose panel is still visible is hidden and its
                                    // entry is removed from the call table. Setting show to false
                                    // stops the panel being made visible again further down.
                                    if(cd.State == CallStates.Idle && cp.Visible == true)
                                    {
                                        cp.Visible = false;
                                        cp.Invalidate();
                                        LogUtil.Log("Form1.UpdateCallTable: Hide call panel for idle call {0}",cd);
                                        tapi.RemoveEntry(cte);
                                        show = false;
                                        break;
                                    }
                                    else
                                        LogUtil.Log("Unexpected call state: " + cd.State.ToString());
                                    break;
                            }
                            // The old border colour is kept so the resize check below can tell
                            // whether a repaint is needed.
                            Color cpBorderColor = cp.BorderColor;
                            if(cpBorderColor.Equals(newBorderColor) == false)
                                cp.BorderColor = newBorderColor;
                            offset = 1;
                            StringBuilder sb = new StringBuilder();
                            // Several address lines are listed only when the shown call is a child
                            // call in an entry with more than one call; otherwise only the first
                            // call's address line is listed.
                            int calls = 1;
                            if(cte.CallCount > 1 && cd.IsChildCall)
                                calls = cte.CallCount;
                            // The first status line is the entry's DisplayName when it has one.
                            // Otherwise it is built from, in order: the called line for an inbound
                            // call whose CalledID is at least as long as the current extension,
                            // the trunk number with its BLF label, or the resolved name. The name
                            // is prefixed "Key" when it only repeats the address, and "Line"
                            // otherwise.
                            if(cte.DisplayName == null || cte.DisplayName.Length == 0)
                            {
                                if(cd.Inbound == true && cd.CalledID != null && cd.CalledID.Length >= 
                                    m_client.CurrentExtension.Length)
                                {
                                    sb.Append(Constants.Strings.GetString("Line")); sb.Append(' '); 
                                    sb.Append(cd.CalledID);
                                }
                                else if(cd.Trunk > 0)
                                {
                                    sb.Append(Constants.Strings.GetString("Trunk")); sb.Append(' ');
                                    sb.Append(cd.Trunk.ToString());
                                    DeviceDescriptor td = m_client.FindTrunkDevice(cd.Trunk);
                                    if(td != null && td.BlfLabel != null && td.BlfLabel.Length > 0)
                                    {sb.Append("/"); sb.Append(td.BlfLabel);}
                                }
                                else
                                {
                                    name = m_client.GetNameForAddress(cd.Address);
                                    if(String.Compare(name,cd.Address.ToString(),true) == 0)
                                        sb.Append(Constants.Strings.GetString("Key"));
                                    else
                                        sb.Append(Constants.Strings.GetString("Line"));
                                    sb.Append(' '); sb.Append(name);
                                }
                            }
                            else
                                sb.Append(cte.DisplayName);
                            if(s != null && s.Length > 0)
                            {sb.Append(" "); sb.Append(s); }
                            addr = String.Empty;
                            name = String.Empty;
                            // Each address line adds one to offset, and offset sets the panel
                            // height. Conference calls themselves add no line.
                            for (int count=0; count<calls; count++)
                            {
                                addr = String.Empty;
                                name = String.Empty;
                                other = String.Empty;
                                cd = cte.getCallAt(count);
                                if(cd == null)
                                    break;
                                if(cd.IsConferenceCall == false)
                                {
                                    if(cd.Outbound)
                                    {
                                        if(cd.CalledID != null && cd.CalledID.Length > 0)
                                        {addr = cd.CalledID; name = cd.CalledName ?? String.Empty; }
                                        else
                                        {
                                            // With no called ID, an outbound call splits its
                                            // DisplayID at the first colon. For example,
                                            // "201:Front Desk" gives the address "201" and the
                                            // name "Front Desk". A DisplayID whose colon is the
                                            // first character is not split.
                                            other = cd.DisplayID;
                                            if(other.IndexOf(':') > 0)
                                            {name = other.Substring(other.IndexOf(':') + 1);
                                                addr = other.Substring(0,other.IndexOf(':'));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if(cd.CallerID != null && cd.CallerID.Length > 0)
                                        {addr = cd.CallerID; }
                                        if(cd.CallerName != null && cd.CallerName.Length > 0)
                                            name = cd.CallerName;
                                    }
                                    // With no number at all, the trunk is shown using the TrunkFmt
                                    // text with a three-digit, zero-padded number, so trunk 7
                                    // becomes "007". The trunk device's BLF label is used as the
                                    // name when it has one.
                                    if(String.IsNullOrEmpty(addr) && cd.Trunk > 0)
                                    {
                                        addr = String.Format(Constants.Strings.GetString("TrunkFmt"),cd.Trunk.ToString("000"));
                                        DeviceDescriptor td = m_client.FindTrunkDevice(cd.Trunk);
                                        if(td != null && String.IsNullOrEmpty(td.BlfLabel) == false)
                                            name = td.BlfLabel;
                                    }
                                    if(addr.Length > 0)
                                    {sb.Append('\n');
                                        sb.Append(addr);    //address
                                        if(name.Length > 0) //name
                                        {sb.Append('/'); sb.Append(name);}
                                        offset++;
                                    }
                                }
                            }
                            // A note adds one more line and one more unit of height.
                            if(cte.Note.Length > 0)
                            {sb.Append("\n"); sb.Append(cte.Note); offset += 1;}
                            secs = 0;
                            try
                            {
                                // Local time is shifted by ServerTimeBias to estimate server time,
                                // so the elapsed time is worked out on the server's clock. Here cd
                                // is the last call descriptor read by the address loop.
                                DateTime estSvrTime = DateTime.Now.Subtract(m_client.ServerTimeBias);
                                // Calls that are held, parked or ringing, or that are suspended or
                                // waiting on hold while no destination is active, time from their
                                // last state change. If that is unset, they fall back to the
                                // connect time, then to the create time. All other calls time from
                                // connect, or from create when there is no connect time.
                                if(cd.State == CallStates.OnHold ||
                                    cd.State == CallStates.ParkHold ||
                                    cd.State == CallStates.Offering ||
                                    (tapi.DestinationActive == false &&
                                    (cd.State == CallStates.Suspended ||
                                    cd.State == CallStates.WaitOnHold)))
                                {
                                    if(cd.LastStateChangeTime.Equals(DateTime.MinValue))
                                    {
                                        if(cd.ConnectTime.Equals(DateTime.MinValue))
                                            elapsed = estSvrTime.Subtract(cd.CreateTime);
                                        else
                                            elapsed = estSvrTime.Subtract(cd.ConnectTime);
                                    }
                                    else
                                        elapsed = estSvrTime.Subtract(cd.LastStateChangeTime);
                                }
                                else
                                {
                                    if(cd.ConnectTime.Equals(DateTime.MinValue))
                                        elapsed = estSvrTime.Subtract(cd.CreateTime);
                                    else
                                        elapsed = estSvrTime.Subtract(cd.ConnectTime);
                                }
                                // If the conversion to int fails, it lands in the catch below,
                                // which shows zero seconds.
                                secs = Convert.ToInt32(elapsed.TotalSeconds);
                            }
                            catch(Exception xx)
                            {   //something either wrong with the server time or our time
                                LogUtil.Log("UpdateCallTable TimeSpan Error for TimeSpan " + 
                                    elapsed.TotalSeconds.ToString() + " : " + xx.Message);
                                secs = 0;
                            }
                            // A negative value comes from a clock skew against the estimated
                            // server time; showing zero avoids a negative timer.
                            if(secs < 0) //timespan running negative, reset to 0
                                secs = 0;
                            cp.Status = sb.ToString();
                            cp.ElapsedTime = convertSecondsToString(secs);
                            // The height is 14 pixels per counted line, raised to the measured
                            // text height if that is taller, plus 20. It is then scaled by 1.2
                            // when dpiGt100 is set, and never allowed below minActHeight for the
                            // active panel. For example, offset 3 gives 42; if the text measures
                            // 50, that becomes 50, then 70, then 84 with scaling.
                            size = callPanelGraphics.MeasureString(cp.Status,cp.Font,cp.StatusWidth - 8);
                            height = 14;
                            height *= offset;
                            if(height < size.Height)
                                height = Convert.ToInt32(size.Height);
                            height += 20;
                            if(dpiGt100)
                                height = Convert.ToInt32(height*1.2);
                            if(cp.Equals(cpActive) && height < minActHeight)
                                height = minActHeight;

                            // The panel is resized and repainted only when its height or border
                            // colour changed, which avoids repainting every row on each update.
                            if(height != cp.Height || cpBorderColor != cp.BorderColor)
                            {
                                if(cp.Equals(cpActive) == false)
                                    cp.Height = height;
                                else
                                {
                                    // The active panel is sized by resizing its group box while
                                    // keeping the group box's extra height. For example, a group
                                    // box of 120 around an 80-pixel panel keeps its 40 extra, so a
                                    // new height of 84 makes the group box 124.
                                    int offy = gbActive.Height - cp.Height;
                                    gbActive.Height = height + offy;
                                }
                                cp.Refresh();
                            }
                            // Visibility is only ever switched on here, and only when show is
                            // still true; a panel hidden as idle stays hidden.
                            if(cp.Visible == false)
                                cp.Visible = show;
                        }
                    }
                    else
                    {
                        // When a message entry's panel is first shown, its border becomes orange
                        // for a quick message and maroon otherwise.
                        if(cp.Visible == false)
                        {cp.Visible = true;
                            if(cte.QMessage != null)
                                cp.BorderColor = Color.Orange;
                            else
                                cp.BorderColor = Color.Maroon;
                        }
                        newBorderColor = cp.BorderColor;
                        int statusWidth = cp.StatusWidth;
                        offset = 0;
                        other = string.Empty;
                        StringBuilder sb = new StringBuilder();
                        // A message panel shows three lines: who the message went to, the message
                        // text in double quotes, and a response line. The response line is empty
                        // until a reply arrives.
                        if(cte.IsQuickMsg)
                            other = Constants.Strings.Format(Constants.Strings.GetString("Quick_Message_to"),cte.Recipient);
                        else
                            other = Constants.Strings.Format(Constants.Strings.GetString("Phone_Message_to"),cte.Recipient);
                        sb.Append(other);
                        sb.Append("\n");
                        char qt = '"';
                        sb.Append(qt.ToString());
                        other = cte.MessageText;
                        sb.Append(other);
                        sb.Append(qt.ToString());
                        sb.Append("\n");
                        // Once a reply has arrived, the timer counts from the reply time, and each
                        // update flips the border between white and the message colour, which
                        // makes the panel blink. Before a reply, the timer counts from the send
                        // time.
                        if(cte.ReplyReceived == true)
                        {  other = qt.ToString() + cte.ResponseText + qt.ToString();   
                            other = Constants.Strings.Format(Constants.Strings.GetString("Response"),other);
                            sb.Append(other);
                            secs = Convert.ToInt32(DateTime.Now.Subtract(cte.ResponseTime).TotalSeconds);
                            offset += 1;
                            if(cp.BorderColor.Equals(Color.Orange) || cp.BorderColor.Equals(Color.Maroon))
                                cp.BorderColor = Color.White;
                            else if(cte.QMessage != null)
                                cp.BorderColor = Color.Orange;
                            else
                                cp.BorderColor = Color.Maroon;
                        }
                        else
                        {
                            other = Constants.Strings.Format(Constants.Strings.GetString("Response"),"");
                            sb.Append(other);
                            secs = Convert.ToInt32(DateTime.Now.Subtract(cte.SendTime).TotalSeconds);
                        }
                        cp.ElapsedTime = convertSecondsToString(secs);
                        other = sb.ToString();
                        if(String.Compare(cp.Status,other,true) != 0)
                            cp.Status = other;
                        // Message panels are measured with TextRenderer and word wrap at the
                        // status width. Padding, the status margins and 20 pixels are then added,
                        // after the same 1.2 DPI scaling used for call panels.
                        Size rs = new Size(cp.StatusWidth, int.MaxValue);
                        rs = TextRenderer.MeasureText(cp.Status, cp.StatusFont, rs, TextFormatFlags.WordBreak);
                        height = rs.Height;
                        if(dpiGt100)
                                height = Convert.ToInt32(height*1.2);
                        height += cp.Padding.Top + cp.Padding.Bottom + cp.StatusMargin.Top + cp.StatusMargin.Bottom + 20;
                        if(cp.Height != height || newBorderColor != cp.BorderColor)
                        {
                            cp.Height = height;
                            cp.Refresh();
                        }
                    }
                }
                // Panels beyond the current number of call entries are kept for reuse but have
                // their Tag cleared and are hidden.
                for(i=tapi.CallEntries.Count; i<m_callPanels.Count; i++)
                {
                    cp = (CallPanel)m_callPanels[i];
                    cp.Tag = null;
                    if(cp.Visible == true)
                        cp.Visible = false;
                }
                // The active panel is hidden and untagged only if no row in this update claimed it
                // as active.
                if(clear == true && cpActive.Visible == true)
                {
                    cpActive.Visible = false;
                    cpActive.Tag = null;
                    pnlCalls.Refresh();
                }

                // The last-seen scrollbar state is tracked so the calls area is repainted only
                // when the scrollbar appears or disappears.
                if(pnlCalls.VerticalScroll.Visible != callsScrollVisible)
                {
                    callsScrollVisible = pnlCalls.VerticalScroll.Visible;
                    pnlCalls.Refresh();
                }
            }
            catch(Exception x)
            {Log("Form1.UpdateCallTable: " + x.Message); }
        }

        public void UpdatePresence(Hashtable items)
        {try
            {
                // Same as the two-argument overload with force set to false.
                UpdatePresence(items,false);
            }
			catch(Exception x)
			{Log("Form1.UpdatePresence: " + x.Message); }
        }

        public void UpdatePresence(Hashtable items, bool force)
        { try
            {  
                // The user's own presence panel is refreshed first. The update then goes only to
                // BLF panels whose Tag is the empty string; a panel with a null Tag or any other
                // string Tag is skipped.
                UpdatePresenceButton();
                foreach(Control p in m_blfPanels)
                {
                    if(p is BLFPanel && (string)((BLFPanel)p).Tag == string.Empty)
                        ((BLFPanel)p).UpdatePresence(items,force);
                }
            }
			catch(Exception x)
			{Log("Form1.UpdatePresence: " + x.Message); }
        }

        public void UpdatePresence(PresenceContactItem item)
        { try
            {   if(item == m_client.PresenceClient.CurrentUser)
                    UpdatePresenceButton();
                //form1 blf panel
                foreach(Control p in m_blfPanels)
                {
                    if(p is BLFPanel && (string)((BLFPanel)p).Tag == string.Empty)
                        ((BLFPanel)p).UpdatePresence(item);
                }
                // The IM status is requested only for contacts whose presence state is known.
                if(item.PresenceStatus != PresenceStates.Unknown)
                    GetIMStatus(item.Number);
            }
			catch(Exception x)
			{Log("Form1.UpdatePresence: " + x.Message); }
        }

        void UpdatePresenceButton()
        { 
            // Like UpdateAgentButton, this method re-posts itself to the UI thread and returns
            // when called from elsewhere.
            if(InvokeRequired)
            {
                BeginInvoke(new VoidEventHandler(UpdatePresenceButton));
                return;
            }
            try
            {   if(m_client != null)
                {
                    // With no presence client, the panel shows the user's name, or the device
                    // number when the name is empty, and clears the presence text. The layout is
                    // redone only when the shown name actually changes.
                    if(m_client.PresenceClient == null)
                    {   pnlPresence.Visible = true;
                        string name = m_client.CurrentDevice.Number;
                        if(string.IsNullOrEmpty(m_client.CurrentUser.Name) == false)
                            name = m_client.CurrentUser.Name;
                        if(!lblName.Text.Equals(name))
                        {
                            lblName.Text = name;
                            lblPresence.Text = string.Empty;
                            Utils.AdjustLabels(pnlPresence);
                            // The comparison uses the labels' widths, but the panel width is taken
                            // from the chosen label's right edge plus a margin: one pixel here and
                            // five in the presence-ready branch. The form's width limits are then
                            // recomputed.
                            if(lblName.Width > lblPresence.Width)
                                pnlPresence.Width = lblName.Right + 1;
                            else
                                pnlPresence.Width = lblPresence.Right + 1;
                            MinimumWidth = GetMinimumWidth();
                            MaximumWidth = GetMaximumWidth();
                        }
                    }
                    else if(m_client.PresenceReady == true)
                    {
                        pnlPresence.Visible = true;
                        // The labels and layout are updated only when the current user's name or
                        // presence text differs from what is shown, so repeated identical updates
                        // do no layout work.
                        if(!lblName.Text.Equals(m_client.PresenceClient.CurrentUser.Name) ||
                            !lblPresence.Text.Equals(
                            m_client.PresenceClient.PresenceStateString(
                            m_client.PresenceClient.CurrentUser.PresenceStatus)))
                        {
                            lblName.Text = m_client.PresenceClient.CurrentUser.Name;
                            PresenceStates pstate = m_client.PresenceClient.CurrentUser.PresenceStatus;
                            lblPresence.Text = m_client.PresenceClient.PresenceStateString(pstate);
                            Utils.AdjustLabels(pnlPresence);
                            if(lblName.Width > lblPresence.Width)
                                pnlPresence.Width = lblName.Right + 5;
                            else
                                pnlPresence.Width = lblPresence.Right + 5;
                            MinimumWidth = GetMinimumWidth();
                            MaximumWidth = GetMaximumWidth();
                        }
                    }
                    else
                        Log("Form1.UpdatePresenceButton: Presence not ready");
                }
                else
                    pnlPresence.Visible = false;
            }
			catch(Exception x)
			{Log("Form1.UpdatePresenceButton: " + x.Message); }
        }
	}
}
