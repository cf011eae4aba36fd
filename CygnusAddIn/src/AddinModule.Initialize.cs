/*
 * Sets up an Outlook add-in when its initialize event fires and then services its Outlook, ribbon
 * and appointment events. Initialization finds the assembly folder and creates the per-user data
 * folders. It starts logging, loads flags and subscribes handlers according to the m_*Enabled
 * flags, then locates or seeds Settings.xml and hands the loaded settings to m_client. Finally it
 * localizes captions and adjusts buttons for the PBX type. Ribbon click handlers read a phone
 * number from the clicked button's Description and pass it to m_client only when the matching Can*
 * check passes. Appointment save and delete handlers keep m_client's presence schedule items in
 * step with Outlook appointments, and ExplorerActivate refreshes client, command bar and button
 * state on each activation.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;


using Localization;
using Constants;
using ElriNia;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.Remoting.Messaging;
using PresenceClient;
using PresenceCommon;
using TorvoTix.UdpEvent;
using System.Text;

namespace CygnusAddIn {
    /// <summary>
    ///   Represents an Add-in Express add-in module.
    /// </summary>
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule {

        /// <summary>
        /// Runs the whole setup once, guarded by initDone. Every step sits inside one try, so an
        /// exception partway through leaves the later steps undone, such as handler wiring,
        /// captions and ribbon clicks. initDone is still set after the catch, so a failed run is
        /// not retried by this handler.
        /// </summary>
        private void AddinModule_AddinInitialize(object sender, System.EventArgs e)
        {
            try
            {
                // A repeat initialize event only logs and returns, so handlers are never
                // subscribed twice.
                if (initDone)
                {
                    Log("AddinInitialize:  Already initialized...");
                    return;
                }

                string culture = string.Empty;
                
                Assembly asm = Assembly.GetExecutingAssembly();
                string codeBase = asm.CodeBase;
                if (!string.IsNullOrEmpty(codeBase) && codeBase.StartsWith("file:") && codeBase.Length > 8) {
                    codeBase = new Uri(codeBase).LocalPath;
                }

                string assemblyVersion = asm.GetName().Version.ToString();
                FileInfo info = new FileInfo(codeBase);
                appPath = info.Directory.FullName;

                // make sure data directory exists
                commonData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                // Both roots get ManufacturerName and then ProductName appended, but only workPath
                // is created on disk. If combining or creating throws, the empty catch keeps
                // whatever workPath had been built so far and setup continues with it.
                workPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                try
                {
                    workPath = System.IO.Path.Combine(workPath, ManufacturerName);
                    commonData = Path.Combine(commonData, ManufacturerName);
                    if (!System.IO.Directory.Exists(workPath))
                    {
                        System.IO.Directory.CreateDirectory(workPath);
                    }

                    workPath = System.IO.Path.Combine(workPath, ProductName);
                    commonData = Path.Combine(commonData, ProductName);
                    if (!System.IO.Directory.Exists(workPath))
                    {
                        System.IO.Directory.CreateDirectory(workPath);
                    }
                }
                catch { }
                // setup logging
                LogUtil.WorkingFolder = workPath;
                // Log files go to an AddInLogs subfolder of workPath, so logging depends on the
                // folder step above.
                LogUtil.LogPath = System.IO.Path.Combine(workPath, "AddInLogs");
                LogUtil.Initialize();

                // load flags
                LoadFlags();

                // set up event handlers
                if (m_mainEnabled)
                {
                    // The m_*Enabled flags are read here, so LoadFlags must run before this point.
                    // A handler group whose flag is off is never subscribed, and its events are
                    // simply not handled.
                    adxOutlookEvents.Startup += new EventHandler(adxOutlookEvents_Startup);
                    adxOutlookEvents.Quit += new EventHandler(adxOutlookEvents_Quit);
                }
                if (m_inspEnabled)
                {
                    adxOutlookEvents.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(adxOutlookEvents_InspectorActivate);
                    adxOutlookEvents.InspectorClose += new AddinExpress.MSO.ADXOlInspector_EventHandler(adxOutlookEvents_InspectorClose);
                }
                if (m_explorerEnabled)
                {
                    adxOutlookEvents.ExplorerClose += new AddinExpress.MSO.ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerClose);
                    adxOutlookEvents.ExplorerBeforeFolderSwitch += new AddinExpress.MSO.ADXOlExplorerBeforeFolderSwitch_EventHandler(adxOutlookEvents_ExplorerBeforeFolderSwitch);
                    adxOutlookEvents.ExplorerSelectionChange += new AddinExpress.MSO.ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerSelectionChange);
                    adxOutlookEvents.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerActivate);
                }
                if (m_menuEnabled)
                {
                    adxOutlookEvents.ItemContextMenuDisplay += new AddinExpress.MSO.ADXOlContextMenu_EventHandler(adxOutlookEvents_ItemContextMenuDisplay);
                    adxOutlookEvents.ContextMenuClose += new AddinExpress.MSO.ADXOlContextMenuClose_EventHandler(adxOutlookEvents_ContextMenuClose);
                    adxOutlookEvents.CommandBarsUpdate += new EventHandler(adxOutlookEvents_CommandBarsUpdate);
                }
                if (m_itemsEnabled)
                {
                    // Two separate item-event objects both route to the same pair of handlers. A
                    // save or delete is therefore handled identically whichever object raises it.
                    itemEvents = new ItemEventsClass(this);
                    itemEvents.AppointmentDeleted += new AppointmentEvent(AppointmentDeleted);
                    itemEvents.AppointmentSaved += new AppointmentEvent(AppointmentSaved);

                    expItemEvents = new ItemEventsClass(this);
                    expItemEvents.AppointmentDeleted += new AppointmentEvent(AppointmentDeleted);
                    expItemEvents.AppointmentSaved += new AppointmentEvent(AppointmentSaved);
                }

                AppDomain dm = AppDomain.CurrentDomain;
                // Assemblies the runtime cannot locate by itself are handed to ResolveAssembly for
                // the rest of the process's life.
                dm.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

                Log("AddinInitialize on thread " + System.Threading.Thread.CurrentThread.ManagedThreadId);
                LogUtil.Log("Using Code Base: {0}", codeBase);
                LogUtil.Log("AddIn Version {0}", assemblyVersion);
                Log("AddinModule.CurrentPBx = " + PbxType);

                // The per-user Settings.xml under workPath takes priority. The copy beside the
                // assembly in appPath is used only to seed it when it is missing, so an existing
                // user file is never overwritten.
                string setPath = Path.Combine(workPath, "Settings.xml");

                if (!File.Exists(setPath))
                {
                    Log("AddInInitialize:  Data Settings file not found.  Look for master");
               
                    string masterSet = Path.Combine(appPath, "Settings.xml");

                    if (File.Exists(masterSet))
                    {
                        Log("AddInInitialize:  Copy master settings to data folder");
                        try
                        {
                            // File.Copy does not overwrite. On any failure the reason is logged,
                            // and the load below then reports the settings file as missing.
                            File.Copy(masterSet, setPath);
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("Unable to copy master settings from {0} to {1}", masterSet, setPath);
                            LogUtil.Log(ex.Message);
                        }
                    }
                    else
                    {
                        Log("AddInInitialize:  Master settings file not found");
                        // With no master to copy, only an already existing m_settings is adjusted,
                        // and only for PBX types other than CALTETIX. Nothing is written to disk
                        // in this case.
                        if (m_settings != null && m_curPbx != ElriNia.PbxType.CALTETIX)
                        {
                            m_settings.PhoneType = "A-24";
                        }
                    }
                }

                if (File.Exists(setPath))
                {
                    // Load replaces m_settings with a new object, so the client must be given the
                    // new reference, or it would keep the old one.
                    m_settings = CygSettings.Load(setPath);
                    LogUtil.Log("Loaded Settings from {0}", setPath);
                    if (m_client != null)
                    {
                        m_client.CygnusSettings = m_settings;
                    }
                }
                else
                {
                    LogUtil.Log("Unable to locate settings file {0}", setPath);
                }

                if (m_client != null)
                {
                    // The module's UseSoap value wins over whatever the client had, and it is
                    // applied even when no settings file loaded.
                    m_client.UseSoap = this.UseSoap;    // override client setting
                }

                // The popup must contain the screen pop button and that button must be visible.
                // Both are repaired here instead of trusting the designer state.
                if (adxCmdBarCygnus.Controls.Count == 0)
                {
                    Log("AddinModule Cygnus popup missing screen pop button");
                    adxCmdBarCygnus.Controls.Add(adxBtnPops);
                }
                if (!adxBtnPops.Visible)
                {
                    Log("AddinModule Screen Pop menu item is not visible");
                    adxBtnPops.Visible = true;
                }

                Log("AddinModule 'CALTETIX Desktop' controls count = " + adxCmdBarCygnus.Controls.Count);
                Log("AddinModule 'Screen Pop' button visible = " + adxBtnPops.Visible);

                // Initialize the Strings subsystem
                // first, set the culture
                culture = Constants.Strings.SetCulture(appPath);
                // An empty culture string from SetCulture means the neutral resources are used.
                if (string.IsNullOrEmpty(culture))
                {
                    LogUtil.Log("Using neutral culture");
                }
                else
                {
                    LogUtil.Log("Using culture {0}", culture);
                }

                // then initialize the resource manager
                Constants.Strings.Initialize("Strings", appPath);

                // set keys
                adxBtnMainConf.Enabled = false;
                // Call actions start disabled. ExplorerActivate later enables them from the
                // client's online, transfer and conference state.
                adxBtnMainDial.Enabled = false;
                adxBtnMainTransfer.Enabled = false;

                adxBtnMainTransfer.Visible = m_v2;
                adxBtnMainConf.Visible = m_v2;

                adxRMDial.Enabled = false;
                adxRMConf.Enabled = false;
                adxRMTransfer.Enabled = false;

                // Captions are looked up once from the string resources for the context menu. The
                // ribbon menus copy those captions, so a single resource change updates both
                // menus.
                adxCMCaltetix.Caption = adxCmdBarCygnus.Caption;
                adxCMDial.Caption = Constants.Strings.GetString("OutlookCall");
                adxCMConf.Caption = Constants.Strings.GetString("OutlookConference");
                adxCMTransfer.Caption = Constants.Strings.GetString("OutlookTransfer");
                adxCMSuper.Caption = Constants.Strings.GetString("Supervised");
                adxCMBlind.Caption = Constants.Strings.GetString("Blind");

                adxRMContactSuper.Caption = adxCMSuper.Caption;
                adxRMContactBlind.Caption = adxCMBlind.Caption;
                adxRMContactSuper.ShowCaption = true;
                adxRMContactBlind.ShowCaption = true;

                adxRCMCaltetix.Caption = adxCMCaltetix.Caption;
                adxRCMDial.Caption = adxCMDial.Caption;
                adxRCMTransfer.Caption = adxCMTransfer.Caption;
                adxRCMSuper.Caption = adxCMSuper.Caption;
                adxRCMBlind.Caption = adxCMBlind.Caption;
                adxRCMConf.Caption = adxCMConf.Caption;
                adxRBSpeed.Caption = adxBtnSpeed.Caption;

                adxRMContactTransfer.ShowCaption = true;

                // The comparison relies on enum ordering, so it applies to SV9100 and every
                // PbxType declared after it. It also starts a trial period, switches button images
                // to indices 10 to 12, hides presence UI and clears m_allowSS.
                if (m_curPbx >= ElriNia.PbxType.SV9100)
                {
                    m_trial = new clsTrialPeriod(clsTrialPeriod.TrialApps.GenDragon, 90, 999);
                    adxBtnMainDial.Image = 10;
                    adxBtnMainConf.Image = 11;
                    adxBtnMainTransfer.Image = 12;
                    adxBtnInspectorDial.Image = 10;
                    adxBtnInspectorConf.Image = 11;
                    adxBtnInspectorTransfer.Image = 12;
                    adxInspBarPresence.Visible = false;
                    adxRTPresence.Visible = false;
                    m_allowSS = false;
                }

                // Every child of each ribbon menu is read as a ribbon button and given that menu's
                // click handler. The handlers rely on each button's Description holding the number
                // to act on.
                for (int ix = 0; ix < adxRCMDial.Controls.Count; ++ix)
                {
                    AddinExpress.MSO.ADXRibbonButton b = adxRCMDial.Controls[ix].AsRibbonButton;
                    b.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(RibbonDialOnClick);
                }
                for (int ix = 0; ix < adxRCMConf.Controls.Count; ++ix)
                {
                    AddinExpress.MSO.ADXRibbonButton b = adxRCMConf.Controls[ix].AsRibbonButton;
                    b.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(RibbonConfOnClick);
                }
                for (int ix = 0; ix < adxRCMBlind.Controls.Count; ++ix)
                {
                    AddinExpress.MSO.ADXRibbonButton b = adxRCMBlind.Controls[ix].AsRibbonButton;
                    b.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(RibbonBlindOnClick);
                }
                for (int ix = 0; ix < adxRCMSuper.Controls.Count; ++ix)
                {
                    AddinExpress.MSO.ADXRibbonButton b = adxRCMSuper.Controls[ix].AsRibbonButton;
                    b.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(RibbonSuperOnClick);
                }
                adxRBSpeed.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(adxRBSpeed_OnClick);

                // The ribbon menu is enabled only if every step above completed without an
                // exception.
                adxRCMCaltetix.Enabled = true;
            }
            catch (Exception ex)
            {
                Log("AddInInitialize Error: " + ex.Message);
                Log(ex.StackTrace);
            }

            initDone = true;
        }

        /// <summary>
        /// Speed dial acts only when the client is online and has a remote. Otherwise the click is
        /// ignored silently.
        /// </summary>
        private void adxRBSpeed_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            if (IsOnline && HasRemote)
            {
                DoSpeedClick(sender);
            }
        }

        /// <summary>
        /// Blind transfer passes true as InitiateTransfer's second argument, and the supervised
        /// handler below passes false. A sender that is not a ribbon button is ignored.
        /// </summary>
        private void RibbonBlindOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            AddinExpress.MSO.ADXRibbonButton rb = sender as AddinExpress.MSO.ADXRibbonButton;
            if (rb != null)
            {
                string number = rb.Description;
                if (CanTransfer)
                {
                    Log("RibbonBlindOnClick blind transfer to " + number);
                    m_client.InitiateTransfer(number, true);
                }
                else
                {
                    Log("RibbonSuperOnClick Cannot Transfer to " + number);
                }
            }
        }

        /// <summary>
        /// The conference target number is read from the clicked button's Description. When
        /// CanConference is false, the attempt is only logged.
        /// </summary>
        private void RibbonConfOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            AddinExpress.MSO.ADXRibbonButton rb = sender as AddinExpress.MSO.ADXRibbonButton;
            if (rb != null)
            {
                string number = rb.Description;
                if (CanConference)
                {
                    Log("RibbonConfOnClick conference " + number);
                    m_client.InitiateConference(number);
                }
                else
                {
                    Log("RibbonConfOnClick Cannot Conference " + number);
                }
            }
        }

        /// <summary>
        /// The dial target number is read from the clicked button's Description. When CanDial is
        /// false, the attempt is only logged.
        /// </summary>
        private void RibbonDialOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            AddinExpress.MSO.ADXRibbonButton rb = sender as AddinExpress.MSO.ADXRibbonButton;
            if (rb != null)
            {
                string number = rb.Description;
                if (CanDial)
                {
                    Log("RibbonDialOnClick dial " + number);
                    m_client.Dial(number);
                }
                else
                {
                    Log("RibbonDialOnClick Cannot Dial " + number);
                }
            }
        }

        /// <summary>
        /// Supervised transfer uses the same Description-held number as blind transfer. It passes
        /// false, and CanTransfer gates it the same way.
        /// </summary>
        private void RibbonSuperOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            AddinExpress.MSO.ADXRibbonButton rb = sender as AddinExpress.MSO.ADXRibbonButton;
            if (rb != null)
            {
                string number = rb.Description;
                if (CanTransfer)
                {
                    Log("RibbonSuperOnClick start transfer to " + number);
                    m_client.InitiateTransfer(number, false);
                }
                else
                {
                    Log("RibbonSuperOnClick Cannot Transfer to " + number);
                }
            }
        }

        /// <summary>
        /// Chooses which schedule item the appointment maps to. An item with a null EntryID has
        /// never been saved and uses curScheduleItem. An item that matches currentAppt uses
        /// curScheduleItem, which gains the new EntryID as its ForeignID, or is looked up when
        /// curScheduleItem is null. Any other item is looked up by EntryID. The appointment's
        /// fields are then pushed to m_client.
        /// </summary>
        private void AppointmentSaved(Outlook.AppointmentItem item)
        {
            try
            {
                Log("AppointmentSaved " + item.Subject);
                if (m_client != null)
                {
                    PresenceScheduleItem schedule = null;
                    if (item.EntryID == null)
                    {
                        schedule = curScheduleItem;
                    }
                    else if (currentAppt != null && item.EntryID.Equals(currentAppt.EntryID))
                    {
                        if (curScheduleItem == null)
                        {
                            schedule = m_client.FindScheduledItem(item.EntryID);
                        }
                        else
                        {
                            schedule = curScheduleItem;
                            schedule.ForeignID = item.EntryID;
                        }
                    }
                    else
                    {
                        schedule = m_client.FindScheduledItem(item.EntryID);
                    }

                    // Items with no match, or with Unknown status, are not synced. A save of an
                    // unrelated appointment therefore does nothing.
                    if (schedule != null && schedule.Status != PresenceStates.Unknown)
                    {
                        if (string.IsNullOrEmpty(item.EntryID))
                        {
                            Log("AppointmentSaved:  No EntryID.  Wait for save");
                            ApptWaitArgs args = new ApptWaitArgs(item, schedule);
                            // With no EntryID yet, the update is handed to a thread-pool thread so
                            // this handler can return. AppointmentWait then retries once the item
                            // has had time to get an identifier.
                            System.Threading.ThreadPool.QueueUserWorkItem(AppointmentWait, args);                            
                        }
                        else
                        {
                            Log("AppointmentSaved:  Update Scheduled item " + item.Subject);
                            // Start maps to StartTime, End to ReturnTime, Subject to Title, and
                            // Body to Note. AppointmentWait uses the same mapping.
                            schedule.StartTime = item.Start;
                            schedule.ReturnTime = item.End;
                            schedule.Title = item.Subject;
                            schedule.Note = item.Body;
                            schedule.Location = item.Location;
                            m_client.UpdateScheduledItem(schedule);
                        }
                    }
                }
                else
                {
                    Log("AppointmentSaved:  No AddInClient");
                }
            }
            catch (Exception ex)
            {
                Log("AppointmentSaved Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void AppointmentDeleted(Outlook.AppointmentItem item)
        {
            try
            {
                Log("AppointmentDeleted " + item.Subject);
                // An unsaved appointment has no EntryID, so it can have no schedule item to delete
                // and the lookup is skipped.
                if (m_client != null && !string.IsNullOrEmpty(item.EntryID))
                {
                    PresenceScheduleItem schedule = m_client.FindScheduledItem(item.EntryID);
                    if (schedule != null)
                    {
                        Log("AppointmentDeleted:  Delete scheduled item " + schedule.Title);
                        m_client.DeleteScheduledItem(schedule);
                    }
                }
                // Clears the tracked appointment when it is the one deleted, so later saves cannot
                // match against a deleted item.
                if (currentAppt != null && currentAppt.EntryID.Equals(item.EntryID))
                {
                    currentAppt = null;
                }
            }
            catch (Exception ex)
            {
                Log("AppointmentDeleted Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It waits 500 ms, then forces a Save if the item still has
        /// no EntryID. If an EntryID now exists, the schedule item's ForeignID and fields are
        /// filled and sent to m_client. If not, the update is dropped, and any exception is only
        /// logged.
        /// </summary>
        private void AppointmentWait(object state)
        {
            try
            {
                System.Threading.Thread.Sleep(500);

                ApptWaitArgs args = state as ApptWaitArgs;
                Outlook.AppointmentItem item = args.Appointment;
                if (string.IsNullOrEmpty(item.EntryID))
                {
                    item.Save();
                }

                if (!string.IsNullOrEmpty(item.EntryID))
                {
                    PresenceScheduleItem schedule = args.Schedule;
                    schedule.ForeignID = item.EntryID;
                    schedule.StartTime = item.Start;
                    schedule.ReturnTime = item.End;
                    schedule.Title = item.Subject;
                    schedule.Note = item.Body;
                    schedule.Location = item.Location;
                    Log("AppointmentWait:  Update Scheduled item " + schedule.Title);
                    m_client.UpdateScheduledItem(schedule);
                }
            }
            catch (Exception ex)
            {
                Log("AppointmentWait Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Releases the designer components before the base module disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on each explorer activation. It retries client creation, re-tracks the active
        /// explorer and reconnects the Tools command bar if needed. It then re-checks menus until
        /// they connect and refreshes the enabled state of the call buttons.
        /// </summary>
        private void adxOutlookEvents_ExplorerActivate(object sender, object explorer) {
            Log("ExplorerActivate");
            try {
                if ((m_client == null)) {
                    Log("ExplorerActivate -- attempt to initialize client");
                    // A client that failed to start earlier gets another attempt on every
                    // activation until it exists.
                    InitHandler();
                }
                // The previous explorer is released only when m_is2007 is false. The new reference
                // comes from ActiveExplorer, not from the explorer argument.
                if ((curExplorer != explorer)) {
                    if (((m_is2007 == false) 
                                && (curExplorer != null))) {
                        { ReleaseObject(curExplorer); }
                    }
                    curExplorer = this.OutlookApp.ActiveExplorer();
                    Log("ExplorerActivate:  Set current Explorer");
                }
                if ((adxCmdBarTools.IsConnected == false)) {
                    Log("Tools Command Bar is not connected");
                    if ((curExplorer == null)) {
                        return;
                    }
                    // FindCommandBarObj searches whatever CommandBarsObj holds, so it is pointed
                    // at this explorer's bars for the lookup and reset to null afterwards. If
                    // there is no explorer, the method returns early and skips the button refresh
                    // below.
                    this.CommandBarsObj = curExplorer.CommandBars;
                    object toolsObj = this.FindCommandBarObj("Tools");
                    if ((toolsObj != null)) {
                        adxCmdBarTools.CommandBarObj = toolsObj;
                        if (adxCmdBarTools.IsConnected) {
                            Log("Tools Command Bar now connected");
                        }
                        else {
                            Log("Unable to connect Tools Command Bar");
                        }
                    }
                    else {
                        Log("Unable to locate Tools Command Bar");
                    }
                    this.CommandBarsObj = null;
                }
                if ((first || (m_client == null))) {
                    Log("Verify commands are connected...");
                    // DumpMenus returns true on success, so first stays true and the check repeats
                    // on later activations until the menus connect.
                    first = !DumpMenus();
                    if (first) {
                        Log("AddinModule Unable to connect Configure menu to Tools Command Bar");
                    }
                }
                if ((m_client == null)) {
                    // adxBtnMainDial is not touched here when there is no client, so it keeps
                    // whatever state it last had.
                    adxBtnMainTransfer.Enabled = false;
                    adxBtnMainConf.Enabled = false;
                    adxRMDial.Enabled = false;
                    adxRMConf.Enabled = false;
                    adxRMTransfer.Enabled = false;
                }
                else {
                    // Dialing needs only IsOnline. Transfer and conference follow the client's own
                    // capability flags.
                    adxBtnMainDial.Enabled = IsOnline;
                    adxBtnMainTransfer.Enabled = m_client.CanTransfer;
                    adxBtnMainConf.Enabled = m_client.CanConference;

                    adxRMTransfer.Enabled = m_client.CanTransfer;
                    adxRMConf.Enabled = m_client.CanConference;
                    adxRMDial.Enabled = IsOnline;
                }

                // Applies only when m_is2010 is false. The configure button shows except when
                // m_isJapan is set, while the Cygnus command bar shows only when m_isJapan is set.
                if ((m_is2010 == false)) {
                    adxBtnMainCaltetix.Enabled = true;
                    adxBtnMainCaltetix.Visible = true;
                    adxBtnMainTransfer.Visible = m_v2;
                    adxBtnMainConf.Visible = m_v2;

                    adxBtnConfig.Visible = (m_isJapan == false);
                    adxCmdBarCygnus.Visible = (m_isJapan == true);
                }
            }
            catch (Exception ex) {
                Log(("ExplorerActivate Error: " 
                                + ex.Message));
            }
            Log("ExplorerActivate Exit");
        }
    }
}
