/*
 * Turns finished calls into call-log entries and raises or clears popup alerts for missed calls,
 * abandoned calls and voicemail, always doing the popup work on the main form's UI thread. A
 * periodic keep-alive pass runs under svrLock and works in three steps: it tries to recover a
 * connection marked dead, it renews remoting leases and pushes device states while alive, and it
 * tears down the remote objects once the connection is judged dead. The shared state is
 * m_connectionDead, the single popup m_notify with one cached item per alert type, and the device
 * list m_devList that the BLF refresh and clear methods compare and reset. A connection-loss popup
 * is queued once for each alive-to-dead change. MAPI helpers log on lazily and send queued e-mail
 * messages.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Management;
using Microsoft.Win32;
using ElriNia;
using Constants;
using TorvoTix.UdpEvent;
using CtiClientCommon;
using Directory;
using TorvoTix.Directory;
using TorvoTix.Controls;
using TorvoTix.QuickMessage;
using ChatDB;

namespace TorvoTix.CtiClient
{
    public partial class CtiClient : MarshalByRefObject, ICtiClient, ITelephonyApplication, IPhoneMsgClient, IVideoEvent, ICollabEvent, IDataConfEvent, IContactManager, IVmPlayer
    {
        /// <summary>
        /// Builds one call-log entry from a finished call and stores it unless it is an ignored
        /// missed virtual call. The missed-call alert is raised after the try block, so it still
        /// fires when logging throws after alertCandidate was set.
        /// </summary>
        private void LogCall(CallDescriptor theCall, string recordFile, string note)
        {            
            string strNumber;
            bool alertCandidate = false;
            bool ignoreMissed = false;
            try
            {
                // Only valid primary calls are logged. Consult legs, conference legs and invalid
                // calls produce only a log line.
                if (theCall.IsValid
                    && !theCall.IsConsultCall
                    && !theCall.IsConferenceCall)
                {
                    // A call in Unknown state counts only if it was connected at some point; one
                    // that never connected is dropped before any entry is created.
                    if (theCall.State == CallStates.Unknown)
                    {
                        if (!theCall.HasBeenConnected)
                        {
                            LogUtil.Log("LogCall:  Ignore call {0} due to unknown state", theCall);
                            return;
                        }
                        else
                        {
                            LogUtil.Log("LogCall:  Don't ignore {0} due to previous connection", theCall);
                        }
                    }
                    // The entry becomes part of the log only through addEntry further down. For an
                    // ignored missed virtual call it is built and then discarded.
                    ElriNia.LogEntry entry = m_callLog.newEntry();
                    // The entry is dated by the call's creation time, not its connect time, so
                    // missed calls still get a date.
                    entry.Date = theCall.CreateTime;
                    if (m_user != null)
                        entry.User = m_user;
                    if (theCall.Inbound)
                    {
                        entry.Outbound = false;
                        // A null caller ID is turned into an empty string so the length checks
                        // below don't throw. An empty number leaves entry.Number unset.
                        strNumber = theCall.CallerID;
                        if (strNumber == null)
                            strNumber = string.Empty;
                        if (strNumber.Length > 0)
                            entry.Number = strNumber;
                        // The name comes from the caller name when it has non-blank text.
                        // Otherwise it comes from a contact lookup, which is tried only when a
                        // number is known.
                        if (theCall.CallerName != null && theCall.CallerName.Trim().Length > 0)
                            entry.Name = theCall.CallerName;
                        else if (!String.IsNullOrEmpty(strNumber))
                        {
                            ContactItem con = LookupContact(theCall);
                            if (con != null)
                                entry.Name = con.Name.ToString();
                        }
                        // An inbound call that never connected and is no longer Offering is
                        // treated as missed. For example, a caller who hangs up while the phone
                        // rings leaves HasBeenConnected false and the state past Offering, so the
                        // call becomes an alert candidate.
                        if (!theCall.HasBeenConnected && theCall.State != CallStates.Offering)
                        {
                            //alert user of missed call as this call is a candidate for alert
                            alertCandidate = true;

                            //Check if NOT to be alerted of missed virtual calls
                            if (currentSettings.NotifySettings.IgnoreMissedVirtuals)
                            {
                                //Check if call is a Virtual Call
                                ignoreMissed = IsVirtual(theCall);
                            }
                        }
                    }
                    else
                    {
                        entry.Outbound = true;
                        strNumber = theCall.CalledID;
                        if (!string.IsNullOrEmpty(strNumber))
                        {
                            entry.Number = strNumber;
                            // The comparison ignores case. Only a number that differs from
                            // m_lastNumber is added to the dialed MRU, so redialing the last
                            // number doesn't add it again.
                            if (String.Compare(strNumber, m_lastNumber, true) != 0)
                                AddToDialedMRU(strNumber);
                        }
                        if (!string.IsNullOrEmpty(theCall.CalledName))
                            entry.Name = theCall.CalledName;
                        else if (!String.IsNullOrEmpty(strNumber))
                        {
                            // The name lookup runs in a fixed order and stops at the first hit.
                            // First comes an exact extension match, tried only for short
                            // internal-looking numbers with no trunk. Then come a full extension
                            // search, the personal list and finally the contacts panel. With
                            // m_dialPlanLength 4, "1234" on trunk 0 tries FindByPhone first, while
                            // "5551234" goes straight to SearchAllPhoneNumbers.
                            ContactItem clist = null;
                            if (theCall.Trunk <= 0 && strNumber.Length <= m_dialPlanLength && m_extensions != null)
                                clist = m_extensions.FindByPhone(strNumber);
                            if (clist == null)
                            {
                                if (m_extensions != null)
                                    clist = m_extensions.SearchAllPhoneNumbers(strNumber);
                                // The personal and contacts lists are consulted only when the
                                // directory form exists, and the contacts panel only when the
                                // personal list found nothing.
                                if (clist == null && m_dirForm != null)
                                {
                                    ContactList pList = m_dirForm.PersonalPanel.CurrentList;
                                    if (pList != null)
                                        clist = pList.SearchAllPhoneNumbers(strNumber);
                                    if (clist == null)
                                    {
                                        ContactList curList = m_dirForm.ContactsPanel.CurrentList;
                                        if (curList != null)
                                            clist = curList.SearchAllPhoneNumbers(strNumber);
                                    }
                                }
                            }
                            if (clist != null)
                                entry.Name = clist.Name.ToString();
                        }
                    }
                    // Line is filled only for a positive trunk number; internal calls leave it
                    // unset.
                    if (theCall.Trunk > 0)
                        entry.Line = System.Convert.ToString(theCall.Trunk);
                    else if (theCall.Trunk > 0)
                        entry.Line = System.Convert.ToString(theCall.Trunk);

                    // Duration runs from the connect time to now. A ConnectTime earlier than
                    // CreateTime leaves it at 0, which is how a call that never connected gets
                    // zero seconds.
                    int duration = 0;
                    if (theCall.ConnectTime >= theCall.CreateTime)
                    {
                        // Subtracting ServerTimeBias moves the local clock onto the server time
                        // base used by the call timestamps. With a bias of 30 s, a local time of
                        // 10:00:30 becomes 10:00:00, and a call connected at 09:58:00 gets 120
                        // seconds. Convert.ToInt32 rounds the fractional seconds, and clock skew
                        // that gives a negative result is clamped to 0.
                        DateTime locTimeNow = DateTime.Now.Subtract(ServerTimeBias);
                        TimeSpan durTime = locTimeNow.Subtract(theCall.ConnectTime);
                        duration = System.Convert.ToInt32(durTime.TotalSeconds);
                        if (duration < 0)
                            duration = 0;
                    }
                    entry.Duration = duration;
                    // A recording is attached only if it is larger than 4095 bytes. A file of 4096
                    // bytes is kept, while one of 4095 bytes or less is deleted, and a failed
                    // delete is ignored.
                    if (recordFile != null && File.Exists(recordFile))
                    {
                        FileInfo info = new FileInfo(recordFile);
                        if (info.Length > 4095)
                            entry.AudioFile = recordFile;
                        else
                        {
                            try
                            {
                                File.Delete(recordFile);
                            }
                            catch { }
                        }
                    }
                    if (note != null && note.Length > 0)
                        entry.Notes = note;

                    // ignoreMissed can only be true for an inbound missed virtual call, so every
                    // other valid call reaches addEntry.
                    if (ignoreMissed)
                        TorvoTix.UdpEvent.LogUtil.Log("CtiClient.LogCall:  Ignore missed call {0}", theCall);
                    else
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("CtiClient.LogCall {0}", theCall);
                        m_callLog.addEntry(entry);
                    }
                }
                else
                    LogUtil.Log("CtiClient.LogCall: Ignore invalid call {0}", theCall);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so callers never see a logging failure.
                LogUtil.Log("LogCall Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
            // The popup is requested only when the AlertMissing setting is on. ShowAlert marshals
            // itself onto the UI thread, so this can run from any thread.
            if (alertCandidate && currentSettings.NotifySettings.AlertMissing && !ignoreMissed)
                ShowAlert(NotifyType.MISSED_CALL);
        }

        /// <summary>
        /// This method is a public interface which then calls a thread safe method for showing alerts (i.e. missed calls, abandoned calls, vmail)
        /// </summary>
        /// <param name="_type"></param>
        public void ShowAlert(NotifyType _type)
        {
            // Works on any thread: it waits for the main form, re-posts itself to the UI thread,
            // and only there creates or updates the popup.
            try
            {
                int waitCount = 0;
                // Blocks the caller for up to 101 sleeps of 100 ms (about 10 s) while mainForm is
                // still null, then gives up with a log line.
                while (mainForm == null)
                {
                    Thread.Sleep(100);
                    waitCount++;
                    if (waitCount > 100)
                    {
                        Log("ShowAlert:  No main form");
                        return;
                    }
                }

                //if calling thread is different from owning thread then call this method thread safely
                if (mainForm.InvokeRequired)
                {
                    //Thead safe
                    mainForm.BeginInvoke(new AlertEvent(ShowAlert), new object[] { _type });
                    // After BeginInvoke the call returns at once. The real work happens when the
                    // UI thread runs the posted ShowAlert, so callers don't wait for the popup.
                    return;
                }

                // If our toast has been disposed then create a new instance
                if (m_notify != null && m_notify.IsDisposed)
                    m_notify = null;

                // The popup is created lazily and reused, and a disposed one is replaced. Icons,
                // colors, fonts and the click and close handlers are set only at creation, so the
                // handlers are attached once per popup instance.
                if (m_notify == null)
                {
                    m_notify = new PopupNotify();

                    // Set Icon List
                    Icon[] iconList = new Icon[2];
                    iconList[0] = TorvoTix.CtiClient.Properties.Resources.Alert1;
                    iconList[1] = TorvoTix.CtiClient.Properties.Resources.Alert2;
                    m_notify.IconList = iconList;
                    m_notify.TooltipText = Constants.Strings.GetString("CallAlert");
                    // Clicking an item goes to NotifyItemClick, which opens the matching view and
                    // then removes that alert.
                    m_notify.ItemClick += new PopupNotify.ItemClickEvent(NotifyItemClick);
                    m_notify.BodyColor = Color.SteelBlue;
                    m_notify.BorderColor = Color.Navy;
                    m_notify.ButtonHoverColor = Color.Orange;
                    m_notify.ContentColor = Color.White;
                    m_notify.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
                    m_notify.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    m_notify.HeaderColor = Color.Navy;
                    m_notify.ShowCloseButton = true;
                    m_notify.CloseClick += new EventHandler(NotifyCloseClick);
                }

                //if calling thread is the owning thread then call this method synchornously
                if (_type == NotifyType.MISSED_CALL)
                {
                    // Each alert type keeps one cached item, created once with its Tag constant.
                    // Later alerts re-add the same item, including to a popup that was rebuilt
                    // after RemoveAlert closed the old one.
                    if (m_mcNotify == null)
                    {
                        // Create Icon
                        Bitmap bm = new Bitmap(TorvoTix.CtiClient.Properties.Resources.MissedCall32);
                        // Magenta in the resource bitmap becomes transparent.
                        bm.MakeTransparent(System.Drawing.Color.Magenta);
                        // The MISSED_CALL tag given here is what NotifyItemClick matches to route
                        // the click.
                        m_mcNotify = m_notify.AddItem(Constants.Strings.GetString("YouMissedACall"), Constants.Strings.GetString("ViewCallHistory"), bm, MISSED_CALL);
                    }
                    else
                    {
                        m_notify.AddItem(m_mcNotify);
                    }
                }
                else if (_type == NotifyType.VOICEMAIL)
                {
                    if (m_vmNotify == null)
                    {
                        // Create Icon
                        Bitmap bm = new Bitmap(TorvoTix.CtiClient.Properties.Resources.VMWait32);
                        bm.MakeTransparent(System.Drawing.Color.Magenta);
                        m_vmNotify = m_notify.AddItem(Constants.Strings.GetString("YouHaveVMail"), Constants.Strings.GetString("CallVoiceMail"), bm, VMAIL);
                    }
                    else
                    {
                        m_notify.AddItem(m_vmNotify);
                    }
                }
                else if (_type == NotifyType.ABANDONED_CALL)
                {
                    if (m_abandonedNotify == null)
                    {
                        // Create Icon
                        Bitmap bm = new Bitmap(TorvoTix.CtiClient.Properties.Resources.MissedCall32);
                        bm.MakeTransparent(System.Drawing.Color.Magenta);
                        m_abandonedNotify = m_notify.AddItem(Constants.Strings.GetString("AbandonedCallAlert"), Constants.Strings.GetString("ViewAbandonedCallList"), bm, ABANDONED_CALL);
                    }
                    else
                    {
                        m_notify.AddItem(m_abandonedNotify);
                    }
                }
                // An already visible popup just keeps the added item. Otherwise AutoShow decides
                // between a full popup, auto-hidden after a delay of 10000 when AutoFade is on,
                // and QuickShow, which the log line calls icon only.
                if (!m_notify.Visible)
                {
                    if (currentSettings.NotifySettings.AutoShow)
                    {
                        m_notify.AutoHide = currentSettings.NotifySettings.AutoFade;
                        m_notify.AutoHideDelay = 10000;
                        LogUtil.Log("CtiClient.ShowAlert with AutoFade = {0}", m_notify.AutoHide);
                        m_notify.Popup(0);
                    }
                    else
                    {
                        LogUtil.Log("CtiClient.ShowAlert Icon Only");
                        m_notify.QuickShow();
                    }
                }
                else
                    LogUtil.Log("CtiClient.ShowAlert:  Popup already visible");
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so an alert error never reaches call
                // handling.
                Log("ShowAlert Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// This method is a public interface which then calls a thread safe method to remove an alert(i.e. missed calls, abandoned calls, vmail)
        /// </summary>
        /// <param name="_type"></param>
        public void RemoveAlert(NotifyType _type)
        {
            // Uses the same wait-for-form and re-post-to-UI-thread steps as ShowAlert, so removals
            // are also asynchronous when called off the UI thread.
            try
            {
                int waitCount = 0;
                while (mainForm == null)
                {
                    Thread.Sleep(100);
                    waitCount++;
                    if (waitCount > 100)
                    {
                        Log("RemoveAlert:  No main form");
                        return;
                    }
                }
                if (mainForm != null && mainForm.InvokeRequired)
                {
                    mainForm.BeginInvoke(new AlertEvent(RemoveAlert), new object[] { _type });
                    return;
                }

                // With no popup there is nothing to remove; the cached items are left as they are.
                if (m_notify == null)
                {
                    Log("CtiClient.RemoveAlert:  m_notify (PopupNotify) is null");
                    return;
                }
                else
                {
                    // An item is removed only if its cached instance exists and is still in the
                    // popup, so removing an alert that was never shown does nothing.
                    if (_type == NotifyType.MISSED_CALL && m_mcNotify != null)
                    {
                        if (m_notify.HasItem(m_mcNotify))
                            m_notify.RemoveItem(m_mcNotify);
                    }
                    else if (_type == NotifyType.VOICEMAIL && m_vmNotify != null)
                    {
                        if (m_notify.HasItem(m_vmNotify))
                            m_notify.RemoveItem(m_vmNotify);
                    }
                    else if (_type == NotifyType.ABANDONED_CALL && m_abandonedNotify != null)
                    {
                        if (m_notify.HasItem(m_abandonedNotify))
                            m_notify.RemoveItem(m_abandonedNotify);
                    }
                    // Removing the last item closes the popup and clears m_notify. The next
                    // ShowAlert builds a fresh popup and re-adds the cached items to it.
                    if (m_notify != null && m_notify.ItemCount == 0)
                    {
                        m_notify.Close();
                        m_notify = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("RemoveAlert Error: " + ex.Message);
            }
        }

        /// <summary>
        /// type starts as VOICEMAIL, so a voicemail click, and also any tag that matches nothing,
        /// ends up removing the voicemail alert.
        /// </summary>
        private void NotifyItemClick(PopupNotify.NotifyItem item)
        {
            NotifyType type = NotifyType.VOICEMAIL;
            try
            {
                // Tags are compared with Equals against the constants passed to AddItem in
                // ShowAlert.
                if (item.Tag.Equals(MISSED_CALL))
                {
                    ShowMissedCalls();
                    type = NotifyType.MISSED_CALL;
                }
                else if (item.Tag.Equals(ABANDONED_CALL))
                {
                    // A main form that implements IConsoleForm shows its own abandoned-call list;
                    // otherwise this client's list is shown.
                    if (mainForm is CtiClientCommon.IConsoleForm)
                        ((CtiClientCommon.IConsoleForm)mainForm).ShowAbandonedCallsList();
                    else
                        ShowAbandonedCallsList();
                    type = NotifyType.ABANDONED_CALL;
                }
                else if (item.Tag.Equals(VMAIL))
                    m_device.CheckVoiceMail();
            }
            catch (System.Exception es)
            {
                LogUtil.Log("NotifyItemClick Error: {0}", es.Message);
            }
            // Called outside the try, so the clicked alert is cleared even when opening its view
            // failed.
            RemoveAlert(type);

        }

        /// <summary>
        /// The close button calls Disolve on the shared popup but doesn't clear m_notify. ShowAlert
        /// replaces the popup only once it reports IsDisposed.
        /// </summary>
        private void NotifyCloseClick(object sender, EventArgs e)
        {
            m_notify.Disolve();
        }


        /// <summary>
        /// Re-reads the device list from the manager and raises BlfChange for each previously known
        /// number whose state differs in the new list. Numbers present only in the new list raise
        /// nothing. After ClearBlfs has set every old entry to Unknown, every device that now
        /// reports a known state fires an event.
        /// </summary>
        internal void RefreshBlfs()
        {
            try
            {
                Log("CtiClient.RefreshBlfs from Connection Restore");

                if (m_manager != null)
                {
                    // The old list is kept so it can be compared; m_devList is replaced before the
                    // loop.
                    DeviceDescriptorList prevDevs = m_devList;
                    m_devList = m_manager.ListDevices();
                    DeviceDescriptor newMatch = null;
                    for (int i = 0; i < prevDevs.Count; i++)
                    {
                        newMatch = m_devList.FindByNumber(prevDevs[i].Number);
                        if (newMatch != null && newMatch.CurrentState != prevDevs[i].CurrentState)
                        {
                            if (this.BlfChange != null)
                                this.BlfChange(newMatch, newMatch.CurrentState, string.Empty);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("CtiClient.RefreshBlfs Error: " + e.Message);
            }
        }

        /// <summary>
        /// Marks every device Unknown when the connection is lost. BlfChange fires only for devices
        /// not already Unknown, so a repeated call raises nothing new.
        /// </summary>
        internal void ClearBlfs()
        {
            Log("CtiClient.ClearBlfs from Connection Loss");
            try
            {
                if (m_devList != null)
                {
                    for (int i = 0; i < m_devList.Count; i++)
                    {
                        DeviceDescriptor dev = m_devList[i];
                        // The entry is changed in place, so the next RefreshBlfs compares against
                        // Unknown.
                        if (dev.CurrentState != DeviceStates.Unknown)
                        {
                            dev.CurrentState = DeviceStates.Unknown;
                            if (this.BlfChange != null)
                                this.BlfChange(dev, dev.CurrentState, string.Empty);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("CtiClient.ClearBlfs Error: " + e.Message);
            }
        }

        /// <summary>
        /// Runs one keep-alive pass under svrLock. A dead connection gets a recovery attempt. A
        /// live one has its user refreshed, device states pushed and remote leases renewed. Finally
        /// the connection's health is judged, and the remote objects are torn down if it is dead.
        /// </summary>
        internal void KeepAliveProc(object state)
        {
            // This snapshot of the state before the pass is used to queue the loss popup only on
            // an alive-to-dead change and to log only when the state changed.
            bool initDead = m_connectionDead;
            lock (svrLock)
            {
                try
                {
                    if (m_connectionDead)
                    {
                        // Recovery is tried only when CompleteStartup(false) returns 0, a manager
                        // exists and the client isn't standalone.
                        if (CompleteStartup(false) == 0 && m_manager != null && !m_standAlone)
                        {
                            Log("CtiClient.KeepAlive:  Recover Shared Services Connection");
                            Resume(false);
                            // When the device couldn't be opened, the listener is released and the
                            // connection stays marked dead, so the rest of this pass still runs.
                            if (m_device == null)
                            {
                                Log("CtiClient.KeepAlive:  Failed to open device " + m_devDesc.Number);
                                if (m_listener != null)
                                {
                                    m_listener.ReleaseSurrogate();
                                    m_listener.Release();
                                    m_listener = null;
                                }
                            }
                            else
                            {
                                // On success the user is re-fetched, the connection is marked
                                // alive, commands are re-enabled, BLF states are re-reported and
                                // presence is recreated. The return skips the rest of this pass,
                                // including lease renewal.
                                m_curUser = m_manager.GetUser(m_devDesc.Number, m_cygSettings.License);
                                if (m_dirForm != null)
                                    m_dirForm.CurrentUser = m_curUser;
                                m_connectionDead = false;
                                EnableCommands();
                                RefreshBlfs();
                                CreatePresenceClient();
                                return;
                            }
                        }
                    }
                    else if (m_manager != null)
                    {
                        try
                        {
                            // On a live connection the user is re-fetched and replaced only when
                            // it differs. Errors here are ignored and do not mark the connection
                            // dead.
                            CtiUser newUser = m_manager.GetUser(m_curUser.Name, m_license);
                            if (newUser != null && !newUser.Equals(m_curUser))
                                m_curUser = newUser;
                        }
                        catch { }
                    }
                    DateTime current = ServerTime;

                    #region  keep remoting objects alive
                    if (m_manager != null && !m_standAlone)
                    {
                        // Every device from the manager is fed through DeviceChange under
                        // _BlfLock. A failure of this remote call reaches the outer catch and
                        // marks the connection dead.
                        lock (_BlfLock)
                        {
                            DeviceDescriptorList devList = m_manager.ListDevices();
                            foreach (DeviceDescriptor d in devList)
                            {
                                DeviceChange(new DeviceChangeArgs(d, string.Empty));
                            }
                        }
                        try
                        {
                            // Each remote object's lease is renewed for five minutes in its own
                            // try, so one failed renewal doesn't stop the others or mark the
                            // connection dead.
                            ILease lease = (ILease)((MarshalByRefObject)m_manager).GetLifetimeService();
                            lease.Renew(TimeSpan.FromMinutes(5));
                        }
                        catch { }

                        if (m_localMgr != null)
                        {
                            try
                            {
                                ILease lease = (ILease)((MarshalByRefObject)m_localMgr).GetLifetimeService();
                                if (lease != null)
                                    lease.Renew(TimeSpan.FromMinutes(5));
                            }
                            catch { }
                        }
                        if (m_device != null)
                        {
                            // Reading FeatureMask calls the remote device outside the inner try.
                            // An exception there reaches the outer catch and marks the connection
                            // dead.
                            TelephonyFeatures mask = m_device.FeatureMask;
                            try
                            {
                                ILease lease = (ILease)((MarshalByRefObject)m_device).GetLifetimeService();
                                if (lease != null)
                                    lease.Renew(TimeSpan.FromMinutes(5));
                            }
                            catch { }
                        }
                        if (m_peerDevice != null)
                        {
                            TelephonyFeatures mask = m_peerDevice.FeatureMask;
                            try
                            {
                                ILease lease = (ILease)((MarshalByRefObject)m_peerDevice).GetLifetimeService();
                                if (lease != null)
                                    lease.Renew(TimeSpan.FromMinutes(5));
                            }
                            catch { }
                        }
                        if (m_companyDir != null)
                        {
                            ILease lease = null;
                            try
                            {
                                // A DirectoryProxy supplies its lease through its own
                                // GetLifetimeService; any other directory is treated as a
                                // MarshalByRefObject. A failure to get the lease is ignored, while
                                // a failed renewal is logged with the directory's Identifier.
                                if (m_companyDir is DirectoryProxy)
                                    lease = (ILease)((DirectoryProxy)m_companyDir).GetLifetimeService();
                                else
                                    lease = (ILease)((MarshalByRefObject)m_companyDir).GetLifetimeService();
                            }
                            catch { }
                            if (lease != null)
                            {
                                try
                                {
                                    lease.Renew(TimeSpan.FromMinutes(5));
                                }
                                catch (System.Exception ie)
                                {
                                    LogUtil.Log("KeepAliveProc:  Error renewing Company Dir {0} lease: {1}",
                                        m_companyDir.Identifier, ie.Message);
                                }
                            }
                        }
                        if (m_contactDir != null)
                        {
                            ILease lease = null;
                            try
                            {
                                if (m_contactDir is DirectoryProxy)
                                    lease = (ILease)((DirectoryProxy)m_contactDir).GetLifetimeService();
                                else
                                    lease = (ILease)((MarshalByRefObject)m_contactDir).GetLifetimeService();
                            }
                            catch { }
                            if (lease != null)
                            {
                                try
                                {
                                    lease.Renew(TimeSpan.FromMinutes(5));
                                }
                                catch (System.Exception ie)
                                {
                                    LogUtil.Log("KeepAliveProc:  Error renewing contact Dir {0} lease: {1}",
                                        m_contactDir.Identifier, ie.Message);
                                }
                            }
                        }
                        if (m_privateDir != null)
                        {
                            try
                            {
                                ILease lease = (ILease)((MarshalByRefObject)m_privateDir).GetLifetimeService();
                                if (lease != null)
                                    lease.Renew(TimeSpan.FromMinutes(5));
                            }
                            catch { }
                        }
                        // Reading Responses and calling Ping contact the quick-message server and
                        // client; an exception from either marks the connection dead through the
                        // outer catch.
                        if (m_qmserver != null)
                        {
                            System.Collections.Specialized.StringCollection resp = m_qmserver.Responses;
                        }
                        if (m_qmclient != null)
                        {
                            m_qmclient.Ping();
                        }
                    }
                    #endregion
                    // A device that reports itself offline forces the connection dead even when
                    // every remote call succeeded.
                    if (!m_device.IsOnline)
                    {
                        Log("KeepAliveProc:  Force Connection Dead with device offline");
                        m_connectionDead = true;
                    }
                }
                catch (Exception e)
                {
                    // Any unhandled error in the pass is logged and treated as a lost connection.
                    Log("KeepAliveProc Error: " + e.Message);
                    Log(e.StackTrace);
                    if (!m_connectionDead)
                        m_connectionDead = true;

                }

                // A listener with pending events that hasn't fetched for more than 300 s is
                // treated as dead. With LastFetchTime 10:00:00 and a current time of 10:05:01 the
                // span is 301 s, so the connection is marked dead.
                if (m_listener != null && !m_connectionDead && m_listener.IsEventPending)
                {
                    //check to see if listener was last to poll
                    TimeSpan span = DateTime.Now.Subtract(m_listener.LastFetchTime);
                    if (!m_connectionDead && span.TotalSeconds > 300.0)
                        m_connectionDead = true;
                }
                // Teardown drops or releases every remote object, shuts down directory proxies,
                // suspends quick-message and chat processing, revokes edit rights, refreshes
                // commands, clears BLFs and removes presence. Because m_manager is set to null
                // here, this block runs again only after something assigns a manager.
                if (m_connectionDead && m_manager != null)
                {
                    try
                    {
                        if (m_listener != null)
                        {
                            m_listener.ReleaseSurrogate();
                            EvtReceiver.RemoveSource(m_listener);
                        }
                        m_listener = null;
                        m_manager = null;
                        m_peerDevice = null;
                        // The device is closed only when m_remoteCC is set; otherwise m_device is
                        // left as it is.
                        if (m_remoteCC)
                            CloseDevice();
                        m_qmserver = null;
                        m_dirProvider = null;
                        if (m_dirListener != null)
                            m_dirListener.Release();
                        if (m_companyDir != null && m_companyDir is DirectoryProxy)
                            ((DirectoryProxy)m_companyDir).Shutdown();
                        if (m_conListener != null)
                            m_conListener.Release();  //actually release parent dir
                        if (m_contactDir != null && m_contactDir is DirectoryProxy)
                            ((DirectoryProxy)m_contactDir).Shutdown();
                        if (m_qmProcCls != null)
                            m_qmProcCls.Suspend();
                        if (m_chatClient != null)
                            m_chatClient.Suspend();
                        this.m_curUser.CanEditContacts = false;
                        this.m_curUser.CanEditDirectory = false;
                        EnableCommands();
                        ClearBlfs();
                        DestroyPresenceClient();
                        // The loss popup is queued only on the alive-to-dead change, so it shows
                        // once per outage. Queuing it to the thread pool keeps this pass from
                        // waiting on LostConnProc's synchronous Invoke while svrLock is held.
                        if (!initDead)
                            ThreadPool.QueueUserWorkItem(new WaitCallback(LostConnProc), string.Empty);
                    }
                    catch (Exception e)
                    {
                        Log("KeepAliveProc cleanup error: " + e.Message);
                        Log(e.StackTrace);
                    }
                }
            }
            // Logs only when the pass changed the connection state.
            if (initDead != m_connectionDead)
                Log(string.Format("KeepAliveProc exiting with offline changed from {0} to {1} ",
                    initDead, m_connectionDead));
        }


        /// <summary>
        /// Shows a connection-loss popup on the UI thread. Invoke makes a caller on another thread
        /// wait until the popup is built. Each call creates a new popup that isn't stored anywhere;
        /// the VisibleChanged handler cleans it up.
        /// </summary>
        internal void LostConnProc(object state)
        {
            if (mainForm != null && mainForm.InvokeRequired)
            {
                mainForm.Invoke(new WaitCallback(LostConnProc), new object[] { state });
                return;
            }
            PopupNotify pnDead = new PopupNotify();
            pnDead.BodyColor = Color.SteelBlue;
            pnDead.BorderColor = Color.Navy;
            pnDead.ButtonHoverColor = Color.Orange;
            pnDead.ContentColor = Color.White;
            pnDead.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
            pnDead.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            pnDead.HeaderColor = Color.Navy;
            pnDead.ShowCloseButton = true;
            pnDead.TooltipText = Constants.Strings.GetString("Connection_Loss");
            pnDead.VisibleChanged += new EventHandler(pnDead_VisibleChanged);

            Bitmap bm = new Bitmap(TorvoTix.CtiClient.Properties.Resources.warning);
            // The color of the top-left pixel becomes transparent, rather than a fixed color as in
            // ShowAlert.
            bm.MakeTransparent(bm.GetPixel(0, 0));

            pnDead.AddItem(Constants.Strings.GetString("CtiClient_MsgBox23"), Constants.Strings.GetString("Connection_Loss"), bm, "COMM_ERR");
            // AutoHide is on, so the popup hides by itself, which triggers the cleanup in
            // pnDead_VisibleChanged.
            pnDead.AutoHide = true;
            pnDead.Popup(0);

        }

        /// <summary>
        /// Closes and disposes the loss popup once it becomes hidden, so each popup frees itself.
        /// </summary>
        private void pnDead_VisibleChanged(object sender, EventArgs e)
        {
            if (!((PopupNotify)sender).Visible)
            {
                ((PopupNotify)sender).Close();
                ((PopupNotify)sender).Dispose();
            }
        }
        /// <summary>
        /// Shows the text passed in state in a Yes/No box owned by the main form; answering Yes
        /// sets m_mapiTried.
        /// </summary>
        void EMailFailedProc(object state)
        {
            DialogResult dr = System.Windows.Forms.MessageBox.Show(
                this.mainForm, state.ToString(), Constants.Strings.GetString("EMailSend"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (dr == DialogResult.Yes)
                m_mapiTried = true;
        }
        /// <summary>
        /// Acts only when there is no active provider, and creates a new Mapi object each time. It
        /// logs on with no parent window. A failed logon, or MAPI not being present, is reported
        /// through EMailFailedProc.
        /// </summary>
        internal void InitMapi()
        {
            if (m_mapiProvider == null || !m_mapiProvider.Active)
            {
                m_mapiProvider = new Win32Mapi.Mapi();
                if (m_mapiProvider.MapiExists())
                {
                    // Logon without UI
                    IntPtr parentWnd = IntPtr.Zero;
                    if (m_mapiProvider.Logon(parentWnd, string.Empty))
                    {
                        Log("Mapi Logon Succeeded");
                        return;
                    }
                    else
                    {
                        LogUtil.Log("Mapi Logon Failed: {0}", m_mapiProvider.Error());
                        // Invoke runs the dialog on the UI thread and blocks until the user
                        // answers. Without a main form the dialog runs directly on the calling
                        // thread.
                        if (mainForm != null)
                            mainForm.Invoke(new WaitCallback(EMailFailedProc), new object[] { Constants.Strings.GetString("EMailFailed") });
                        else
                        {
                            Log("Mapi Logon Failed without main form");
                            EMailFailedProc(Constants.Strings.GetString("EMailFailed"));
                        }
                    }
                }
                else
                {
                    Log("Mapi provider not present");
                    if (mainForm != null)
                        mainForm.Invoke(new WaitCallback(EMailFailedProc), new object[] { Constants.Strings.GetString("EMailNotPresent") });
                    else
                    {
                        Log("Mapi not present without main form");
                        EMailFailedProc(Constants.Strings.GetString("EMailNotPresent"));
                    }
                }
            }
        }

        /// <summary>
        /// state must be an EMailMsg, because the cast throws before the try otherwise. MAPI is
        /// initialized if needed. The recipient is added when it isn't null, each attachment is
        /// attached in order, and the message is sent. Errors inside the try are swallowed.
        /// </summary>
        private void SendEMail(object state)
        {
            EMailMsg emailMsg = (EMailMsg)state;
            string recip = emailMsg.Recipient;
            string subj = emailMsg.Subject;
            string msg = emailMsg.Body;
            StringCollection atts = emailMsg.Attachments;
            try
            {
                if (m_mapiProvider == null || !m_mapiProvider.Active)
                    InitMapi();
                // When InitMapi could not activate the provider, nothing is sent and only a log
                // line is written.
                if (m_mapiProvider.Active)
                {
                    if (recip != null)
                        m_mapiProvider.AddRecip(recip, null, false);
                    if (atts != null && atts.Count > 0)
                    {
                        for (int i = 0; i < atts.Count; i++)
                            m_mapiProvider.Attach(atts[i]);
                    }
                    // Send mail
                    bool sent = m_mapiProvider.Send(subj, msg, false);
                    // The result of Send is logged, together with the provider's error text on
                    // failure; nothing is reported to the user.
                    if (sent)
                        Log("Send EMail succeeded");
                    else
                        LogUtil.Log("Send EMail failed: {0}", m_mapiProvider.Error());
                }
                else
                    Log("Mapi Provider not active");
            }
            catch { }
        }
    }
}
