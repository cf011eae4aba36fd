/*
 * Handles indirect video member changes, exposes the client's state, routes contact and BLF
 * lookups, drives the destination dialog and loads O&M feature codes. An indirect add is checked
 * against the indirect and ignore lists on the UI thread. It then waits on a one-shot timer and a
 * random sleep before `OnAddIndirectVideo` sends the invite, and only if the partner is still
 * queued. BLF group calls go to the remote manager when one exists, otherwise to the local one.
 * Transfer, conference, dial and unpark requests either open the destination panel or, when it is
 * already active, pass the destination on for processing; `DisableDestination` resets that shared
 * state. O&M loading stores the fetch time in the registry and copies the codes to the remote
 * manager for attendants.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.ServiceProcess;
using Microsoft.Win32;

using ElriNia;
using CAServer = TorvoTix.CtiServer;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using System.Management;

namespace TorvoTix.CtiClient
{ 
	/// <summary>
	/// Signature that `InitiateTransfer` uses to re-post itself to the main form's thread with both
	/// the destination and the blind flag.
	/// </summary>
	public delegate void ProcessDelegate ( string dest, bool blind );

	/// <summary>
	/// Client Library Entry Point
	/// </summary>
	public partial class CtiClient : MarshalByRefObject, 
        CtiClientCommon.ICtiClient, CtiClientCommon.ITelephonyApplication, ElriNia.IPhoneMsgClient,
        ElriNia.IVideoEvent, ElriNia.ICollabEvent, ElriNia.IDataConfEvent,
        IContactManager, IVmPlayer
	{
        #region VIDEO Support

        /// <summary>
        /// Runs on the main form's thread, re-posting itself if needed. An add is skipped when the
        /// partner already matches an entry in `indirectVideo` or `ignoreVideoList`. Otherwise it
        /// is queued, and `OnAddIndirectVideo` is called 4 seconds later. A removal deletes only
        /// the first matching queued entry, which cancels a pending add because
        /// `OnAddIndirectVideo` needs the entry to still be there.
        /// </summary>
        public void OnIndirectMemberListChange( ElriNia.VideoPartnerInfo partner )
        {
            if (mainForm.InvokeRequired)
            {
                // `BeginInvoke` is asynchronous, so the caller returns at once and the list work
                // happens later on the UI thread.
                mainForm.BeginInvoke(new VideoIndirectChange(this.OnIndirectMemberListChange), new object[] { partner });
                return;
            }

            if (partner.Adding)
            {
                bool add = true;

                lock (indirectVideo)
                {
                    for (int j = 0; j < indirectVideo.Count; j++)
                    {
                        // A match on either the extension or the IP address counts as the same
                        // partner. So a partner reusing a known IP under a new extension is also
                        // ignored.
                        if (partner.Extension.Equals(indirectVideo[j].Extension) ||
                            partner.IPAddress.Equals(indirectVideo[j].IPAddress))
                        {
                            Log("Ignore Indirect Member Add for " + partner.Extension);
                            add = false;
                            break;
                        }
                    }
                }

                lock (ignoreVideoList)
                {
                    for (int j = 0; j < ignoreVideoList.Count; j++)
                    {
                        if (partner.Extension.Equals(ignoreVideoList[j].Extension) ||
                            partner.IPAddress.Equals(ignoreVideoList[j].IPAddress))
                        {
                            Log("Ignore Indirect Member Add for " + partner.Extension);
                            add = false;
                            break;
                        }
                    }
                }

                // The queued entry is the token that `OnAddIndirectVideo` consumes. If a remove
                // arrives during the delay, the entry is gone and the invite is skipped.
                if (add)
                {
                    Log("Add Indirect Video Member " + partner.Extension);
                    indirectVideo.Add(partner);
                    // `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, so
                    // `OnAddIndirectVideo` and its sleep run off the UI thread. With `AutoReset`
                    // false it fires exactly once.
                    System.Timers.Timer fourSegTimer = new System.Timers.Timer();
                    fourSegTimer.AutoReset = false;
                    fourSegTimer.Interval = 4000;
                    fourSegTimer.Elapsed += delegate
                    {
                        OnAddIndirectVideo(partner);
                    };
                    fourSegTimer.Start();
                }
                
            }
            else
            {
                lock (indirectVideo)
                {
                    for (int j = 0; j < indirectVideo.Count; j++)
                    {
                        if (partner.Extension.Equals(indirectVideo[j].Extension) ||
                            partner.IPAddress.Equals(indirectVideo[j].IPAddress))
                        {
                            Log(string.Format("OnIndirectMemberListChange:  Remove {0}", partner.Extension));
                            indirectVideo.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Timer callback for a queued indirect add. It first sleeps a random extra delay. It then
        /// drops the add if a pending video answer is already with the same partner. Next it
        /// removes the partner from `indirectVideo`, and only if it was still there does it invite
        /// through `m_vidWindow`, unless the window already has that party. Any other state type
        /// does nothing, and exceptions are only logged.
        /// </summary>
        internal void OnAddIndirectVideo( object state )
        {
            try
            {
                if (state is ElriNia.VideoPartnerInfo)
                {
                    var partner = (ElriNia.VideoPartnerInfo)state;

                    // yield
                    var rand = new Random();
                    // `Random.Next`'s upper bound is exclusive, so the sleep is 1000 to 9999 ms.
                    // Added to the 4000 ms timer, an invite goes out 5 to about 14 seconds after
                    // the list change; for example, 4000 plus 2500 gives 6.5 seconds.
                    int yield = rand.Next(1000, 10000);
                    Thread.Sleep(yield);

                    // The extension check runs only when a pending answer has a non-empty
                    // extension. Then either an extension or an IP match stops the add.
                    if (!string.IsNullOrEmpty(pendingVidAnswer.Extension))
                    {
                        if (partner.Extension.Equals(pendingVidAnswer.Extension) ||
                            partner.IPAddress.Equals(pendingVidAnswer.IPAddress))
                        {
                            Log("OnAddIndirectVideo session exists to " + partner.Extension);
                            return;
                        }
                    }

                    bool add = false;
                    lock (indirectVideo)
                    {
                        for (int j = 0; j < indirectVideo.Count; j++)
                        {
                            if (partner.Extension.Equals(indirectVideo[j].Extension) ||
                                partner.IPAddress.Equals(indirectVideo[j].IPAddress))
                            {
                                // Removing the entry here consumes it, so a second timer for the
                                // same partner finds nothing and logs the ignore branch instead.
                                indirectVideo.RemoveAt(j);
                                add = true;
                                break;
                            }
                        }
                    }

                    if (add)
                    {
                        if (m_vidWindow.HasParty( partner ))
                        {
                            Log("OnAddIndirectVideo:  Ignore Add for duplicate party " + partner.Extension);
                        }
                        else
                        {
                            Log("OnAddIndirectVideo:  Add Indirect Member " + partner.Extension);
                            m_vidWindow.IndirectInvite( partner );
                        }
                    }
                    else
                    {
                        Log("OnAddIndirectVideo:  Ignore Indirect Member " + partner.Extension);
                    } 
                }
            }
            catch (Exception ex)
            {
                Log("OnAddIndirectVideo Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Fits the `WaitCallback`/`TimerCallback` shape. It waits 5 seconds on its own thread,
        /// then empties `ignoreVideoList`, after which partners it was blocking can be added again
        /// by `OnIndirectMemberListChange`.
        /// </summary>
        internal void ResetVideoListCallback( object state )
        {
            try
            {
                Thread.Sleep(5000);

                lock (ignoreVideoList)
                {
                    Log("Clear Video Ignore List");
                    ignoreVideoList.Clear();
                }
            }
            catch (Exception ex)
            {
                Log("ResetVideoListCallback Error: " + ex.Message);
            }
        }

        #endregion Video Support

        /// <summary>
        /// Shows the profiles dialog modally and returns the GUI mode the caller should use. On OK
        /// it re-initializes the active manager, refreshes `vmailEnabled`, and reloads preferences
        /// for the Windows user and device number. If the chosen mode equals the current `m_gui`,
        /// it reloads preferences on whichever form type is showing. Otherwise it returns the new
        /// mode for the caller to switch to. On cancel or an exception, the original `m_gui` is
        /// returned.
        /// </summary>
        public GuiMode HandleProfiles()
        {
            GuiMode save = m_gui;
            
            try
            {
                var pform = new frmProfiles(this);
                if (pform.ShowDialog() == DialogResult.OK)
                {
                    ActiveManager.Initialize();
                    vmailEnabled = ActiveManager.VoiceMailEnabled;
                    LoadPreferences(Environment.UserName, m_devDesc.Number);

                    if (save == pform.uiMode)
                    {
                        // only refresh UI if display hasn't switched
                        if (mainForm is Assistant.frmAssist)
                        {
                            ((Assistant.frmAssist)mainForm).ReloadPreferences(true);
                        } 
                        else if (mainForm is CtiClientCommon.IConsoleForm)
                        {
                            ((CtiClientCommon.IConsoleForm)mainForm).ReloadPreferences(true);
                        }
                    }
                    else 
                    {
                        save = pform.uiMode;
                    }
                }

                pform.Dispose();
            }
            catch (Exception ex)
            {
                LogUtil.Log("HandleProfiles: " + ex.Message);
            }

            return save;
        }

        public SelteLioDevice Provider { get { return m_device; } }
        public ElriNiaManager Manager { get { return m_manager as ElriNiaManager; } }
        public ICtiManager LocalManager { get { return m_localMgr; } set { m_localMgr = value; } }
        public Form MainForm { get { return mainForm; } set { mainForm = value; } }

        public TelephonyFeatures CurMask { get { return m_curMask; } }
        /// <summary>
        /// Recomputes on every read as the device's feature mask ANDed with the license mask, then
        /// caches the result in `m_curMask`. For example, a device offering Pickup|BLF with only
        /// BLF licensed yields BLF. If the device throws, including when `m_device` is null, the
        /// previous cached value is returned. `CurMask` and `InitiatePickup` read only the cache.
        /// </summary>
        public TelephonyFeatures CurrentMask
        {
            get
            {
                try
                {
                    m_curMask = m_device.FeatureMask;
                    m_curMask &= m_licMask;
                }
                catch { }

                return m_curMask;
            }
        }
        public string StrEdge { get { return m_edge; } }

        public TelephonyFeatures SupportedFeatures 
		{
			get
			{
                // When there is no device, or it throws, every feature bit is reported except BLF
                // and Directory.
                TelephonyFeatures feat = ~(TelephonyFeatures.BLF | TelephonyFeatures.Directory);
                try
                {
                    if (m_device != null)
                        feat = m_device.SupportedFeatures;
                }
                catch { }
                return feat;
			}
		}
        public CallDescriptorList Calls { get { return m_calls; } }
        public bool Beep { get { return BeepRecord; } }
        public CtiClientCommon.CallEntryList CallEntries { get { return m_callEntries; } }
        public CallDescriptor ActiveCall { get { return actCall; } }

        /// <summary>
        /// The remote manager is used only when `m_remoteCC` is set and `m_manager` exists;
        /// otherwise the local manager is returned, which may be null.
        /// </summary>
        public ICtiManager ActiveManager
        {
            get
            {
                ICtiManager mgr = m_localMgr;
                if (m_remoteCC && m_manager != null)
                    mgr = m_manager;

                return mgr;
            }
        }

		
		public CallDescriptor CurrentCall
		{
			get
			{
                CallDescriptor currCall = null;
                if (m_device != null)
                    currCall = m_device.CurrentCall;
				return currCall;
			}
		}

        public CtiClientCommon.CallTableEntry ActiveEntry
        {
            get
            {
                // An explicitly set `activeEntry` wins. Otherwise the entry is looked up from
                // `actCall`, and the result is null when neither is set. `DisableDestination`
                // clears `activeEntry`.
                CtiClientCommon.CallTableEntry entry = null;
                if (activeEntry != null)
                    entry = activeEntry;
                else if (actCall != null)
                    entry = FindEntry(actCall);

                return entry;
            }
        }

        public bool MakeTopOnCall { get { return m_makeTop; } set { m_makeTop = value; } }

        public bool PopupOnCall { get { return m_popup; } set { m_popup = value; } }

        public bool EMailEnabled { get { return m_EmailEnabled; } set { m_EmailEnabled = value; } }

        public WaveLib.Compression RecordingCompression { get { return recordCompression; } }

        /// <summary>
        /// Exit asks for confirmation only when it is configured and the connection is neither dead
        /// nor being force-closed.
        /// </summary>
        public bool ConfirmExit { get { return m_confirmExit && !m_connectionDead && !m_forceExit; } set { m_confirmExit = value; } }

        public bool AutoRestart { get { return m_restart; } }

        /// <summary>
        /// The getter always returns true and the setter discards its value.
        /// </summary>
        bool Upgraded { get { return true; } set { } }

        /// <summary>
        /// Setting the size also pushes it to the presence client's icon size when that client
        /// exists.
        /// </summary>
        public int ImageSize { get { return m_imgSize; } set { m_imgSize = value; if (myPresenceClient != null) myPresenceClient.IconSize = m_imgSize; } }

        public bool QMsgMessageAutoRemove { get { return m_autoMsgRemove; } set { m_autoMsgRemove = value; } }
        public bool QMsgResponseAutoRemove { get { return m_autoRespRemove; } set { m_autoRespRemove = value; } }
        public int QMsgMessageRemoveTime { get { return m_msgRemoveTime; } set { m_msgRemoveTime = value; } }
        public int QMsgResponseRemoveTime { get { return m_respRemoveTime; } set { m_respRemoveTime = value; } }

        public bool ChimeOnMessage { get { return m_chimeOnMsg; } set { m_chimeOnMsg = value; } }

        public bool CanRecord { get { return recorderPresent; } }

        public int NightModeKey { get { return nightModeLamp; } set { nightModeLamp = value; } }

        /// <summary>
        /// A null assignment is ignored, so the last non-null display text is kept.
        /// </summary>
        public string Display { get { return lastDisplay; } set 
            { if (value != null)
                lastDisplay = value;
            }
        }

        public bool BlfPrefsChanged
        {
            get { return blfPrefs.UpdatesMade; }
            set { blfPrefs.UpdatesMade = value; }
        }

        public bool AnimatePresenceChanged
        {
            get { return blfPrefs.AnimatePresenceChanged; }
        }

        public bool BlfViewChanged
        {
            get { return blfPrefs.BlfViewChanged; }
        }

        public bool UsePbxNamesChanged 
        {
            get { return blfPrefs.UsePbxNamesChanged; }
            set { blfPrefs.UsePbxNamesChanged = value; }
        }

        public bool ToolPrefsChanged
        {
            get { return toolPrefs.HasChanged; }
            set { toolPrefs.HasChanged = value; }
        }

        // Directories ===================================
        public ContactDirectory CompanyDirectory
        {
            get { return m_companyDir; }
        }

        public ContactDirectory ContactsDirectory
        {
            get { return m_contactDir; }
        }

        public ContactDirectory ContactsPrivate
        {
            get { return m_privateDir; }
        }

        public ContactList Contacts
        {
            get { return m_extensions; }
        }

        /// <summary>
        /// Null while the console form is visible. Otherwise it prefers the list currently shown in
        /// the directory form's contacts panel, and falls back to fetching the shared directory's
        /// entries when no directory form exists.
        /// </summary>
        public ContactList SharedContacts
        {
            get
            {
                ContactList list = null;

                if ((mainForm is CtiConsole.frmConsole) && mainForm.Visible)
                {
                    // do nothing                
                }
                else if (m_dirForm != null)
                {
                    list = m_dirForm.ContactsPanel.CurrentList;
                }
                else if (m_contactDir != null)
                {
                    list = m_contactDir.GetEntries();
                }

                return list;
            }
        }

        /// <summary>
        /// Same precedence as `SharedContacts`, minus the console check: the directory form's
        /// personal panel first, then the private directory's entries.
        /// </summary>
        public ContactList PersonalContacts
        {
            get
            {
                ContactList list = null;

                if (m_dirForm != null)
                {
                    list = m_dirForm.PersonalPanel.CurrentList;
                }
                else if (m_privateDir != null)
                {
                    list = m_privateDir.GetEntries();
                }

                return list;
            }
        }

        /// <summary>
        /// Unlike `ActiveManager`, this and the Update/Add/Remove methods below use `m_manager`
        /// whenever it is non-null, regardless of `m_remoteCC`. With both managers null, the getter
        /// returns null and the setter does nothing.
        /// </summary>
        public BlfGroupList BlfGroups
        {
            get
            {
                BlfGroupList list = null;
                if (m_manager != null)
                {
                    list = m_manager.BlfGroups;
                }
                else if (m_localMgr != null)
                {
                    list = m_localMgr.BlfGroups;
                }

                return list;
            }
            set
            {
                if (m_manager != null)
                {
                    m_manager.BlfGroups = value;
                }
                else if (m_localMgr != null)
                {
                    m_localMgr.BlfGroups = value;
                }
            }
        }

        public void UpdateBlfGroup(BlfGroup group)
        {
            if (m_manager != null)
            {
                m_manager.UpdateBlfGroup(group);
            }
            else if (m_localMgr != null)
            {
                m_localMgr.UpdateBlfGroup(group);
            }
        }

        public void AddBlfGroup(BlfGroup group)
        {
            if (m_manager != null)
            {
                m_manager.AddBlfGroup(group);
            }
            else if (m_localMgr != null)
            {
                m_localMgr.AddBlfGroup(group);
            }
        }

        /// <summary>
        /// Only the group's `UniqueID` is sent, so the group passed in must not be null.
        /// </summary>
        public void RemoveBlfGroup(BlfGroup group)
        {
            if (m_manager != null)
            {
                m_manager.RemoveBlfGroup(group.UniqueID);
            }
            else if (m_localMgr != null)
            {
                m_localMgr.RemoveBlfGroup(group.UniqueID);
            }
        }

        /// <summary>
        /// The first pass returns the first extension whose number matches case-insensitively and
        /// that has BLF. If matches exist but none has BLF, it falls through to `FindByPhone`,
        /// which may return a non-BLF item. Returns null when `m_extensions` is null.
        /// </summary>
        public ContactItem FindContactByPhone( string phone )
        {
            if (m_extensions != null)
            {
                foreach (ContactItem item in m_extensions)
                {
                    if (string.Compare(phone, item.Number, true) == 0)
                    {
                        if (item.HasBlf)
                            return item;
                    }
                }

                return m_extensions.FindByPhone(phone);
            }
            return null;
        }

        /// <summary>
        /// Searches the extensions first, then, only while a directory form exists, its personal
        /// panel and then its contacts panel. The first hit wins. Lookup errors are logged and
        /// return whatever was found so far, usually null.
        /// </summary>
        public ContactItem FindContactById(string id)
        {
            ContactItem item = null;
            ContactList list = null;

            try
            {
                if (m_extensions != null)
                {
                    item = m_extensions.FindById(id);
                }

                if ((item == null) && (m_dirForm != null))
                {
                    list = m_dirForm.PersonalPanel.CurrentList;
                    if (list != null)
                    {
                        item = list.FindById(id);
                    }

                    if (item == null)
                    {
                        list = m_dirForm.ContactsPanel.CurrentList;
                        if (list != null)
                        {
                            item = list.FindById(id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Contact Lookup Error: " + ex.Message);
            }

            return item;
        }

        /// <summary>
        /// Uses the same search order as `FindContactById`, but returns the directory owning the
        /// list where the id was found: company for extensions, private for the personal panel,
        /// contact for the contacts panel. Returns null if the id is not found.
        /// </summary>
        public ContactDirectory FindDirectory(string id)
        {
            ContactDirectory dir = null;
            ContactItem item = null;

            ContactList list = null;

            try
            {
                if (m_extensions != null)
                {
                    item = m_extensions.FindById(id);
                    if (item != null)
                        dir = m_companyDir;
                }

                if ((item == null) && (m_dirForm != null))
                {
                    list = m_dirForm.PersonalPanel.CurrentList;
                    if (list != null)
                    {
                        item = list.FindById(id);
                    }
                    if (item != null)
                    {
                        dir = m_privateDir;
                    }
                    else
                    {
                        list = m_dirForm.ContactsPanel.CurrentList;

                        if (list != null)
                        {
                            item = list.FindById(id);
                            if (item != null)
                                dir = m_contactDir;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("FindDirectory Error: " + ex.Message);
            }

            return dir;
        }

        /// <summary>
        /// The single-argument form always processes the destination as blind.
        /// </summary>
        public void ProcessDestination(string dest)
        {
            ProcessDestination(dest, true);
        }

        /// <summary>
        /// True only while the destination panel is enabled and a destination state other than
        /// `NoDest` is set.
        /// </summary>
        public bool DestinationActive { get { return pnlDest.Enabled && !(destState == CtiClientCommon.DestinationStates.NoDest); } }

        /// <summary>
        /// Marshals synchronously to the destination form's thread. It then resets to `NoDest`,
        /// hides the dialog, disables the panel, clears `activeEntry` and `destCall`, re-enables
        /// commands and activates the main form. Calling it when already idle repeats the reset
        /// without logging.
        /// </summary>
        public void DisableDestination()
        {
            if (fDest.InvokeRequired)
            {
                fDest.Invoke(new DisableDest(DisableDestination));
                return;
            }

            if (destState != CtiClientCommon.DestinationStates.NoDest)
            {
                Log("Disable destination dialog state " + destState.ToString());
            }

            destState = CtiClientCommon.DestinationStates.NoDest;

            if (fDest.Visible)
                fDest.Hide();

            pnlDest.Enabled = false;
            activeEntry = null;
            destCall = null;
            EnableCommands();

            // The main form is activated only when already on its thread; from another thread this
            // step is skipped rather than marshalled.
            if (mainForm != null && !mainForm.InvokeRequired)
            {
                mainForm.Activate();
            }
        }

        public string GetString(string key)
        {
            return Constants.Strings.GetString( key );
        }

        public void BlindTransfer(string dest)
        {
            InitiateTransfer(dest, true);
        }

        /// <summary>
        /// A blind transfer goes straight to the thread pool without touching the UI. A consult
        /// transfer is re-posted to the main form's thread. It opens the transfer panel for `dest`
        /// when no destination dialog is up, or, when one is already active, queues
        /// `ProcessTransfer` with `dest`.
        /// </summary>
        public void InitiateTransfer(string dest, bool blind)
        {
            if (blind)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessBlindTransfer), dest);
                return;
            }

            if ((mainForm != null) && mainForm.InvokeRequired)
            {
                mainForm.BeginInvoke(new ProcessDelegate(InitiateTransfer), new object[] { dest, blind });
                return;
            }
            Log(string.Format("CtiClient.InitiateTransfer from state = {0} to Destination {1}", destState, dest));

            if (!DestinationActive)
            {
                transferPanel.Destination = dest;
                EnableDestination(CtiClientCommon.DestinationStates.Transfer);
                transferPanel.Initiate(dest);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessTransfer), dest);
            }
        }

        public void TransferVoiceMail()
        {
            TransferVoiceMail(string.Empty);
        }

        /// <summary>
        /// Queues the voice-mail transfer on the thread pool, then closes any open destination
        /// dialog. The parameterless overload passes an empty destination.
        /// </summary>
        public void TransferVoiceMail(string dest)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(TransferVMail), dest);

            if (destState != CtiClientCommon.DestinationStates.NoDest)
            {
                DisableDestination();
            }
        }

        /// <summary>
        /// Closes the destination dialog first. If the device still holds a transfer call, it tells
        /// the device to stop the transfer. Errors, including a null device, are logged.
        /// </summary>
        public void StopTransfer()
        {
            try
            {
                DisableDestination();
                CallDescriptor transCall = m_device.TransferCall;

                if (transCall != null)
                {
                    // let server manage stop/restore
                    m_device.stopTransfer();
                }
            }
            catch (Exception ex)
            {
                Log("StopTransfer Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Marshals synchronously to the main form's thread. With a destination dialog already
        /// active, `dest` is processed as a non-blind destination. Otherwise the conference panel
        /// is opened and initiated for it.
        /// </summary>
        public void InitiateConference(string dest)
        {
            // invoke gui control for destination
            if ((mainForm != null) && mainForm.InvokeRequired)
            {
                mainForm.Invoke(new TextDelegate(InitiateConference), dest);
                return;
            }

            if (DestinationActive)
            {
                ProcessDestination(dest, false);
                return;
            }
            confPanel.Destination = dest;
            EnableDestination(CtiClientCommon.DestinationStates.Conference);
            confPanel.Initiate();
        }

        /// <summary>
        /// With a conference call present, it records it in `restoreCall` and drops any consult
        /// call. Without one, it unholds `destCall`. `DisableDestination` runs last, even after an
        /// error, and must follow the unhold because it clears `destCall`.
        /// </summary>
        public void StopConference()
        {
            try
            {
                restoreCall = m_device.ConferenceCall;
                if (restoreCall != null)
                {
                    Log("Conference Child Count: " + restoreCall.ChildCallCount );
                    CallDescriptor consCall = m_device.ConsultCall;
                    if (consCall != null)
                    {
                        m_device.drop(consCall.Handle);
                        Log("Drop Consult Call " + consCall.ToString());
                    }
                }
                else if (destCall != null)
                {
                    Log("Stop Conference Unhold of " + destCall.ToString());
                    m_device.unhold(destCall.Handle);
                }
            }
            catch (Exception ex)
            {
                Log("StopConference Error: " + ex.Message);
            }

            DisableDestination();
        }

        /// <summary>
        /// The blind flag is the inverse of `DestinationActive`: blind when no dialog is up,
        /// non-blind when a dialog is active.
        /// </summary>
        public void InitiateDial(string dest)
        {
            ProcessDestination( dest, !DestinationActive );
        }

        /// <summary>
        /// The mailbox is handed to `VMDial` on a thread pool thread, so the caller does not wait
        /// for the dial.
        /// </summary>
        public void VoiceMailDial(string mailbox)
        {
            string vmailbox = mailbox;
            ThreadPool.QueueUserWorkItem(new WaitCallback(VMDial), vmailbox);
        }

        /// <summary>
        /// Like `VoiceMailDial`, but queues `VMTransfer`.
        /// </summary>
        public void VoiceMailTransfer(string mailbox)
        {
            string vmailbox = mailbox;
            ThreadPool.QueueUserWorkItem(new WaitCallback(VMTransfer), vmailbox);
        }

        /// <summary>
        /// With no dialog open, it opens the unpark panel. If the state is then `Unpark`, either
        /// just set or already active, it fills in the location and processes it blind at once; for
        /// example, location 5 becomes "5". If a different destination dialog is active, nothing
        /// happens.
        /// </summary>
        public void InitiateUnpark(int loc)
        {
            if (destState == CtiClientCommon.DestinationStates.NoDest)
            {
                EnableDestination(CtiClientCommon.DestinationStates.Unpark);
                unparkPanel.Destination = loc.ToString();
            }

            if (destState == CtiClientCommon.DestinationStates.Unpark)
            {
                unparkPanel.Destination = loc.ToString();
                ProcessDestination( unparkPanel.Destination, true );
            }
        }

        public void InitiateCamp(string dest)
        {
            try
            {
                if (m_device != null)
                {
                    m_device.CampOn( dest );
                }
            }
            catch (Exception ex)
            {
                Log("InitiateCampOn Error: " + ex.Message);
            }
        }

        public void InitiateVoiceOver(string dest)
        {
            try
            {
                if (m_device != null)
                {
                    m_device.VoiceOver(dest);
                }
            }
            catch (Exception ex)
            {
                Log("InitiateVoiceOver Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Acts only when the cached `m_curMask` has the Pickup bit, so it depends on an earlier
        /// `CurrentMask` read. It always uses the `CallPickup` feature code. Errors are logged.
        /// </summary>
        public void InitiatePickup(string dest, bool isTrunk)
        {
            try
            {
                if (m_device != null && (m_curMask & TelephonyFeatures.Pickup) != 0)
                {
                    FeatureCodes code = FeatureCodes.CallPickup;

                    m_device.pickup(code, dest);
                }
            }
            catch (Exception ex)
            {
                Log("InitiatePickup Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Redirects the call found by `FindOfferingCall`, if any, to `dest`. Without a device or
        /// an offering call it does nothing.
        /// </summary>
        public void InitiateRedirect(string dest)
        {
            try
            {
                if (m_device != null)
                {
                    CallDescriptor call = FindOfferingCall();
                    if (call != null)
                    {
                        m_device.Redirect(call.Handle, dest);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("InitiateRedirect Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Without a remote manager, device IDs map onto consecutive line keys starting at
        /// `LineKey1`: ID 1 presses `LineKey1`, ID 3 presses `LineKey1` + 2.
        /// </summary>
        public void SeizeTrunk(DeviceDescriptor dev)
        {
            if (m_manager == null)
            {
                ButtonIds btnId = (ButtonIds)((int)ButtonIds.LineKey1 + dev.ID - 1);
                m_device.KeyPress(btnId);
            }
            else
            {
                if (dev.CurrentState == DeviceStates.Busy)
                    return;
            }
        }

        public int CreateEMail(string recip)
        {
            return CreateEMail(recip, null, null, null);
        }

        /// <summary>
        /// The message is kept in `m_msg` and sent. The return value is 0 whether sending succeeded
        /// or was logged as an error.
        /// </summary>
        public int CreateEMail(string recip, string subj, string body, StringCollection attach)
        {
            try
            {
                m_msg = new EMailMsg(recip, subj, body, attach);

                SendEMail(m_msg);
            }
            catch (Exception ex)
            {
                Log("CreateEMail Error: " + ex.Message);
            }

            return 0;
        }

        public void ShowMsgWindow(string dest)
        {
            
        }

        public void SaveDirectory()
        {
        }

        /// <summary>
        /// Loads preferences with an empty device number.
        /// </summary>
        private void LoadPreferences(string userName)
        {
            LoadPreferences(userName, string.Empty);
        }

        // Shared Services Updates ======================================================

        internal void LoadOMProc()
        {
            // Runs a full O&M reload. On success it records the fetch time, gives attendants'
            // remote managers the local feature codes, re-initializes telephony preferences on the
            // UI thread and, when standalone, fetches extension names and DND state from the
            // server class. `omSucceeded` stays false on failure or an exception.
            try
            {
                Log("CtiClient.LoadOMProc");
                omSucceeded = false;

                if (m_localMgr.LoadOMCodes())
                {
                    omSucceeded = true;
                    lastOmFetch = DateTime.Now;

                    // `CreateSubKey` opens or creates the key under HKCU. The time is stored as
                    // `DateTime.ToString()`, so its format follows the current culture.
                    RegistryKey appKey = Registry.CurrentUser.CreateSubKey(APP_KEY);
                    if (appKey != null)
                    {
                        appKey.SetValue("LastOMFetch", lastOmFetch.ToString());
                        appKey.Close();
                    }
                        
                    if (IsAttendant && m_manager != null)
                    {
                        Log("LoadOMProc:  Update DraroTix Feature Codes");
                        m_manager.AllFeatureCodes = m_localMgr.AllFeatureCodes;
                    }

                    if (telePrefs != null)
                    {
                        // `Invoke` blocks until the preferences are re-initialized on the form's
                        // thread, so the standalone fetch below runs after it.
                        if (mainForm.InvokeRequired)
                        {
                            mainForm.Invoke(new PrefInit(telePrefs.Initialize));
                        }
                        else
                        {
                            telePrefs.Initialize();
                        }
                    }

                    // force fetch of extension names, for blf when not connected
                    if (m_standAlone)
                    {
                        // These server-side fetches fill in extension names and DND state for BLF
                        // when no server connection exists.
                        CAServer.CtiManager.FetchExtensionNames();
                        CAServer.CtiManager.CheckForDnd();
                    }
                }
                else
                {
                     Log("CtiClient.LoadOMProc:  Unable to load through O&M");
                }
            }
            catch (Exception ex)
            {
                Log("LoadOMProc Exception: " + ex.Message);
            }
        }

        public bool OMFetched { get { return omSucceeded; } }
        public DateTime OMLastFetch { get { return lastOmFetch; } }
        public bool OMAvailable
        {
            get
            {
                // O&M counts as available whenever an O&M user name is configured, without
                // checking that a fetch would succeed.
                return !string.IsNullOrEmpty(m_cygSettings.OMUser);
            }
        }

        /// <summary>
        /// Returns false when there is no local manager. Unlike `LoadOMProc`, it skips the
        /// preference re-initialization and the standalone fetches. A failure while pushing codes
        /// to the remote manager is logged separately and does not change the true result.
        /// </summary>
        public bool LoadOMCodes()
        {
            omSucceeded = false;
            if (m_localMgr != null)
            {
                Log("CtiClient: LoadOMCodes");
                omSucceeded = m_localMgr.LoadOMCodes();
                if (omSucceeded)
                {
                    lastOmFetch = DateTime.Now;

                    RegistryKey appKey = Registry.CurrentUser.CreateSubKey(APP_KEY);
                    if (appKey != null)
                    {
                        appKey.SetValue("LastOMFetch", lastOmFetch.ToString());
                        appKey.Close();
                    }

                    // shared services - pull o&m codes locally and push down to server
                    if (IsAttendant && m_manager != null)
                    {
                        try
                        {
                            Log("LoadOMCodes:  Set Feature Codes for Shared Services");
                            m_manager.AllFeatureCodes = m_localMgr.AllFeatureCodes;
                        }
                        catch (Exception ex)
                        {
                            Log("LoadOMCodes Error:  " + ex.Message);
                        }
                    }
                }
            }

            return omSucceeded;
        }

        /// <summary>
        /// Appends eight prompt strings from the resources, then four message templates. Each
        /// template pairs a message string with a subset of those same prompt strings, so its
        /// choices match prompt entries. Nothing is cleared first, so calling it twice on the same
        /// templates duplicates every entry.
        /// </summary>
        internal void LoadPhMsgDefaults(PhoneMsgTemplates templates)
        {            
            // prefix commands
            string sPre = Constants.Strings.GetString("PmSend");
            templates.Prompts.Add(sPre);

            string sPark = Constants.Strings.GetString("PmPark");
            templates.Prompts.Add(sPark);

            string sVmail = Constants.Strings.GetString("PmVm");
            templates.Prompts.Add(sVmail);

            string sMsg = Constants.Strings.GetString("PmMsg");
            templates.Prompts.Add(sMsg);

            string sWait = Constants.Strings.GetString("PmWait");
            templates.Prompts.Add(sWait);

            string sDecline = Constants.Strings.GetString("PmDecline");
            templates.Prompts.Add(sDecline);

            string sOK = Constants.Strings.GetString("PmOK");
            templates.Prompts.Add(sOK);

            string sNoShow = Constants.Strings.GetString("PmNoShow");
            templates.Prompts.Add(sNoShow);

            // messages
            string sCaller = Constants.Strings.GetString("PmCaller");
            PhoneMsg msg = new PhoneMsg(sCaller, sPre, sPark, sVmail, sMsg);
            templates.Messages.Add(msg);

            string sVisitor = Constants.Strings.GetString("PmVisitor");
            msg = new PhoneMsg(sVisitor, sPre, sWait, sDecline);
            templates.Messages.Add(msg);

            string sParkedAt = Constants.Strings.GetString("PmParkedAt");
            msg = new PhoneMsg(sParkedAt, sOK, sVmail, sMsg);
            templates.Messages.Add(msg);

            string sLate = Constants.Strings.GetString("PmLate");
            msg = new PhoneMsg(sLate, sOK, sNoShow);
            templates.Messages.Add(msg);            
        }
    }
}
