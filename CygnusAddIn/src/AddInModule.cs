/*
 * Hosts the add-in inside Outlook and connects Outlook's windows, menus and appointments to a
 * phone and presence client. On first initialization it resolves an install folder and a shared
 * data folder, moving a legacy data folder into place if one exists, starts logging there and
 * reads the feature flags. It then wires only the Outlook events those flags allow, loads
 * Settings.xml (copying a master copy from the install folder when needed), loads culture-specific
 * strings into menu captions, and applies PBX-specific changes. Appointment save and delete events
 * from two ItemEventsClass instances feed AppointmentSaved and AppointmentDeleted, which keep
 * presence schedule items on the client in step. These handlers share currentAppt and
 * curScheduleItem, and a new, unsaved appointment is finished later on a pool thread.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace CygnusAddIn
{
    [ProgId("CygnusAddIn.AddinModule")]
    [Guid("FEB775F4-D134-4BD0-B170-90FAFFA91367")]
    public partial class AddinModule : ADXAddinModule
    {
        private const int CALL_CONTACT_ID = 0x238;
        internal const string DIAL_PREFIX = "btn:";
        internal const string TRANSFER_PREFIX = "T:";
        internal const string BLIND_PREFIX = "B:";
        internal const string CONF_PREFIX = "C:";
        internal const string SERVER = "Server";
        internal const string PORT = "Port";
        internal const string DEFAULT_PBX = "SV8100";
        internal const string CTI_ENABLE = "CtiEnabled";
        internal const string EXTENSION = "Extension";
        internal const string USER_NAME = "UserName";
        internal const string PASSWORD = "Password";
        internal const string POP_RINGING = "PopRinging";
        internal const string POP_ANSWER = "PopAnswer";
        internal const string POP_ALL = "PopAllCalls";
        internal const string POP_EXTERNAL = "PopExternalCalls";
        internal const string FOLDER_TAG = "ContactFolder";
        internal const string ONLINE = "Online";
        internal const string SETTINGS_KEY = @"Software\TorvoTix\OutlookAddIn\Settings";
        internal const string CULTURE_KEY = "Culture";
        internal const string ASST_KEY = @"TorvoTix\Assistant\Settings";
        internal const string ATTD_KEY = @"TorvoTix\Console\Settings";
        internal const string ASST_EXE = "TorvoTix.Assistant";
        internal const string ATTD_EXE = "TorvoTix.Console";
        private const string CONFIG_FILE = "Config.ini";
        private const string SUITE_NAME = "CALTETIX-i";
        /// <summary>
        /// Together with APP_NAME this names the legacy data folder,
        /// CommonApplicationData\OLD_SUITE_NAME\APP_NAME, which initialization moves into the new
        /// data folder the first time that folder is missing.
        /// </summary>
        private const string OLD_SUITE_NAME = "Cygnus Application Suite";
        private const string APP_NAME = "PC Phone";
        internal Hashtable m_apptXref = new Hashtable();

        /// <summary>
        /// Contact selected in the explorer. The item context menu reads it on Outlook 2007, and
        /// while it is null the whole suite submenu is hidden.
        /// </summary>
        internal Outlook.ContactItem curExpItem;
        internal Outlook.ContactItem curInspItem;
        internal Outlook.Explorer curExplorer;
        internal Outlook.Inspector curInspector;

        /// <summary>
        /// The appointment last opened through ItemLoad. AppointmentSaved compares its EntryID to
        /// pick the stored schedule item, and AppointmentDeleted clears it when that same
        /// appointment is deleted.
        /// </summary>
        internal Outlook.AppointmentItem currentAppt;

        /// <summary>
        /// Becomes CommonApplicationData\ManufacturerName\ProductName during initialization; the
        /// log folder and the working Settings.xml live under it.
        /// </summary>
        private string workPath = string.Empty;
        /// <summary>
        /// Directory that holds the executing assembly; the master Settings.xml and the culture
        /// string resources are read from here.
        /// </summary>
        private string appPath = string.Empty;

        private Form popForm;
        private AddInClient m_client;
        private OutlookMapper m_mapper;
        private AddinSettings mySettings;

        /// <summary>
        /// Gates the item context menu handler, which only changes the suite submenu when this is
        /// set.
        /// </summary>
        internal bool m_is2007;
        internal bool m_is2010;
		internal bool m_isJapan;
        private bool m_trialMode = true;
        /// <summary>
        /// Controls whether the main transfer and conference buttons are visible at all; they start
        /// disabled either way.
        /// </summary>
        internal bool m_v2 = true;

        private bool hardStop;

        internal string m_appName = "CALTETIX";
        private StringCollection m_tagList = new StringCollection();
        private StatusCodes m_status = StatusCodes.NoSettings;

        private Thread connThread;
        private Thread stopThread;
        private AutoResetEvent m_signal = new AutoResetEvent(false);

        internal Missing missing = Missing.Value;
        /// <summary>
        /// Default settings object that stays in use when no Settings.xml can be found; a
        /// successful load replaces the whole instance.
        /// </summary>
        internal ElriNia.CygSettings m_settings = new ElriNia.CygSettings();
        /// <summary>
        /// Trial tracker for the add-in. For a CS150 PBX, initialization replaces it with a 90-day
        /// tracker for a different trial app.
        /// </summary>
        internal ElriNia.clsTrialPeriod m_trial = new ElriNia.clsTrialPeriod(ElriNia.clsTrialPeriod.TrialApps.OutlookAddin, 60, 999);

        /// <summary>
        /// Feature switches, all true by default. AddinInitialize reads them right after LoadFlags,
        /// and each one decides whether a group of Outlook event handlers is wired.
        /// </summary>
        private bool m_explorerEnabled = true;
        private bool m_inspEnabled = true;
        private bool m_itemsEnabled = true;
        private bool m_menuEnabled = true;
        private bool m_mainEnabled = true;
        private bool m_popEnabled = true;
        private bool m_connectEnabled = true;
        private bool first = true;

        /// <summary>
        /// Stops AddinInitialize from running its setup twice. It is set even when setup throws, so
        /// a failed initialization is not retried.
        /// </summary>
        private bool initDone;
        private bool ignoreChanges;
        private bool oldIgnore;
        private bool oldProtect;

        /// <summary>
        /// Cleared whenever a context menu closes, so no state carried over from one menu survives
        /// into the next.
        /// </summary>
        private bool ignoreClick;
        private int ignoreCount;

        private CallAction m_action;

        private Office.CommandBarPopup m_popDial;
        private Office.CommandBarPopup m_popTransfer;
        private Office.CommandBarPopup m_popConf;
        private Office.CommandBarButton btnSpeed;

        /// <summary>
        /// Tracks the appointment opened through ItemLoad, while expItemEvents is the instance
        /// disconnected when an explorer closes. Both send saves and deletes to the same two
        /// handlers, and both exist only when m_itemsEnabled is set.
        /// </summary>
        private ItemEventsClass itemEvents;
        private ItemEventsClass expItemEvents;

        /// <summary>
        /// Schedule item paired with the appointment being edited. AppointmentSaved uses it when
        /// the saved item has no EntryID yet or when the saved item is currentAppt.
        /// </summary>
        internal PresenceCommon.PresenceScheduleItem curScheduleItem;
        private ElriNia.PbxType m_curPbx;

        #region IDE generated items

        private ADXOlInspectorCommandBar adxOlInspectorStandard;
        private ADXCommandBarButton adxBtnInspectorDial;
        private ADXCommandBarButton adxBtnConfig;
        private ADXCommandBarButton adxBtnMainTransfer;
        private ADXCommandBarButton adxBtnInspectorTransfer;
        private ADXCommandBarButton adxBtnInspectorConf;
        private ADXCommandBarButton adxBtnMainConf;
        private ADXOlInspectorCommandBar adxInspBarPresence;
        private ADXCommandBarButton btnPresenceCaltetix;
        private ADXCommandBarButton btnSetPresence;
        private ADXCommandBarButton btnPresenceState;
        private ImageList ilPresence;
        private ADXRibbonTab adxRTPresence;
        private ADXRibbonGroup adxRGPresence;
        private ADXRibbonBox adxRBPresence;
        private ADXRibbonButton RBtnCaltetix;
        private ADXRibbonButton RBtnSetPresence;
        private ADXRibbonButton RBtnPresenceState;
        private ImageList ilLarge;
        private ADXContextMenu adxExpContext;
        private ADXCommandBarPopup adxCMCaltetix;
        private ADXCommandBarPopup adxCMDial;
        private ADXCommandBarPopup adxCMTransfer;
        private ADXCommandBarPopup adxCMConf;
        private ADXCommandBarPopup adxCMSuper;
        private ADXCommandBarButton adxBtnSpeed;
        private ADXCommandBarButton adxBtnDial1;
        private ADXCommandBarButton adxBtnDial2;
        private ADXCommandBarButton adxBtnDial3;
        private ADXCommandBarButton adxBtnDial4;
        private ADXCommandBarButton adxBtnDial5;
        private ADXCommandBarButton adxBtnDial6;
        private ADXCommandBarButton adxBtnDial7;
        private ADXCommandBarButton adxBtnDial8;
        private ADXCommandBarPopup adxCMBlind;
        private ADXCommandBarButton adxBtnConf1;
        private ADXCommandBarButton adxBtnConf2;
        private ADXCommandBarButton adxBtnConf3;
        private ADXCommandBarButton adxBtnConf4;
        private ADXCommandBarButton adxBtnConf5;
        private ADXCommandBarButton adxBtnConf6;
        private ADXCommandBarButton adxBtnConf7;
        private ADXCommandBarButton adxBtnConf8;
        private ADXCommandBarButton adxBtnSuper1;
        private ADXCommandBarButton adxBtnSuper2;
        private ADXCommandBarButton adxBtnSuper3;
        private ADXCommandBarButton adxBtnSuper4;
        private ADXCommandBarButton adxBtnSuper5;
        private ADXCommandBarButton adxBtnSuper6;
        private ADXCommandBarButton adxBtnSuper7;
        private ADXCommandBarButton adxBtnSuper8;
        private ADXCommandBarButton adxBtnBlind1;
        private ADXCommandBarButton adxBtnBlind2;
        private ADXCommandBarButton adxBtnBlind3;
        private ADXCommandBarButton adxBtnBlind4;
        private ADXCommandBarButton adxBtnBlind5;
        private ADXCommandBarButton adxBtnBlind6;
        private ADXCommandBarButton adxBtnBlind7;
        private ADXCommandBarButton adxBtnBlind8;
        private ADXRibbonTab adxRTCaltetix;
        private ADXRibbonGroup adxRGCaltetix;
        private ADXRibbonMenu adxRMDial;
        private ADXRibbonButton adxRBDial1;
        private ADXRibbonButton adxRBDial2;
        private ADXRibbonButton adxRBDial3;
        private ADXRibbonButton adxRBDial4;
        private ADXRibbonButton adxRBDial5;
        private ADXRibbonButton adxRBDial6;
        private ADXRibbonButton adxRBDial7;
        private ADXRibbonButton adxRBDial8;
        private ADXRibbonMenu adxRMTransfer;
        private ADXRibbonMenu adxRMSuper;
        private ADXRibbonMenu adxRMBlind;
        private ADXRibbonMenu adxRMConf;
        private ADXRibbonButton adxRBSuper1;
        private ADXRibbonButton adxRBSuper2;
        private ADXRibbonButton adxRBSuper3;
        private ADXRibbonButton adxRBSuper4;
        private ADXRibbonButton adxRBSuper5;
        private ADXRibbonButton adxRBSuper6;
        private ADXRibbonButton adxRBSuper7;
        private ADXRibbonButton adxRBSuper8;
        private ADXRibbonButton adxRBBlind1;
        private ADXRibbonButton adxRBBlind2;
        private ADXRibbonButton adxRBBlind3;
        private ADXRibbonButton adxRBBlind4;
        private ADXRibbonButton adxRBBlind5;
        private ADXRibbonButton adxRBBlind6;
        private ADXRibbonButton adxRBBlind7;
        private ADXRibbonButton adxRBBlind8;
        private ADXRibbonButton adxRBConf1;
        private ADXRibbonButton adxRBConf2;
        private ADXRibbonButton adxRBConf3;
        private ADXRibbonButton adxRBConf4;
        private ADXRibbonButton adxRBConf5;
        private ADXRibbonButton adxRBConf6;
        private ADXRibbonButton adxRBConf7;
        private ADXRibbonButton adxRBConf8;
        private ADXRibbonButton adxRBDrop;
        private ADXRibbonButton adxRBAbout;
        private ADXRibbonButton adxRBSettings;
        private ADXCommandBarButton adxBtnMainCaltetix;
        internal ADXCommandBar m_menu;
        private ADXOlExplorerCommandBar adxOlExplorerStandard;
        private ADXOutlookAppEvents adxOutlookEvents;
        private ADXCommandBar adxCmdBarTools;
        private ADXCommandBarPopup adxCmdBarCygnus;
        private ADXCommandBarButton adxBtnPops;
        private ImageList imageList1;
        private ADXCommandBarButton adxBtnMainDial;
        private IContainer components;

        #endregion

        /// <summary>
        /// Win32 call that fills the POINT with the current screen cursor position.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref POINT lpPoint);

        /// <summary>
        /// InitializeComponent builds the command bars, ribbon controls and event component first,
        /// so everything AddinInitialize touches already exists when it runs.
        /// </summary>
        public AddinModule()
        {
            InitializeComponent();
            this.AddinInitialize += new ADXEvents_EventHandler(AddinModule_AddinInitialize);
            this.AddinBeginShutdown += new ADXEvents_EventHandler(AddinModule_AddinBeginShutdown);
        }

        /// <summary>
        /// Only appointments are tracked. itemEvents follows one appointment at a time and
        /// currentAppt is moved to it, and any failure is logged rather than thrown into Outlook.
        /// </summary>
        private void adxOutlookEvents_ItemLoad(object sender, object item)
        {
            try
            {
                if (item is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem appt = item as Outlook.AppointmentItem;
                    // Disconnect the previous appointment first so its save and delete events stop
                    // reaching the handlers before the new item is connected.
                    if (itemEvents.IsConnected)
                    {
                        itemEvents.RemoveConnection();
                    }
                    itemEvents.ConnectItem(item);
                    currentAppt = appt;
                    Log("ItemLoad set current appointment to " + appt.Subject);
                }
            }
            catch (Exception exc)
            {
                Log("AddInModule.ItemLoad Error: " + exc.Message);
            }
        }
        /// <summary>
        /// Outlook raises this as a window closes, so the explorer count read here already leaves
        /// that window out. A count of zero means the last main window is gone, and the add-in is
        /// torn down through UninitHandler.
        /// </summary>
        private void adxOutlookEvents_ExplorerClose(object sender, object explorer)
        {
            try
            {
                Log("ExplorerClose Event");
                Outlook.Explorers exps = this.OutlookApp.Explorers;
                Log("Explorer Count = " + exps.Count);
                // The count is captured before the collection is handed to ReleaseObject, because
                // the shutdown decision is made afterwards.
                bool shutdown = exps.Count == 0;

                // Explorer item events are disconnected on every explorer close, not only on the
                // last one.
                if (expItemEvents != null && expItemEvents.IsConnected)
                {
                    expItemEvents.RemoveConnection();
                }

                ReleaseObject(exps);
                if (shutdown)
                {
                    Log("ExplorerClose:  Call UninitHandler");
                    UninitHandler(false);
                }
            }
            catch (Exception exc)
            {
                Log("ExplorerClose Error: " + exc.Message);
            }
        }

        private void adxOutlookEvents_ViewContextMenuDisplay(object sender, object commandBar, object target)
        {
           Log("View menu displayed");
        }

        private void adxOutlookEvents_ShortcutContextMenuDisplay(object sender, object commandBar, object target)
        {
            Log("Shortcut menu display");
        }

        private void adxOutlookEvents_ItemContextMenuDisplay(object sender, object commandBar, object target)
        {
            Log("Item ContextMenu Display");

            // The Caltetix item menu is managed only on Outlook 2007. With no contact selected the
            // whole submenu is hidden rather than shown disabled.
            if (m_is2007)
            {
                if (curExpItem == null)
                {
                    adxCMCaltetix.Visible = false;
                }
                else
                {
                    adxCMCaltetix.Visible = true;
                    // LoadCM runs for the selected contact before the submenus are enabled, so the
                    // menu entries match the contact the menu was opened on.
                    LoadCM(curExpItem);
                    adxCMDial.Enabled = CanDial;
                    adxCMTransfer.Enabled = CanTransfer;
                    adxCMConf.Enabled = CanConference;
                    adxBtnSpeed.Enabled = IsOnline;
                }
            }
        }

        private void adxOutlookEvents_ContextMenuClose(object sender, ADXOlContextMenu contextMenu)
        {
            Log("ContextMenu Close");
            ignoreClick = false;
        }
        /// <summary>
        /// Closes the shared log before Outlook finishes shutting down.
        /// </summary>
        private void AddinModule_AddinBeginShutdown(object sender, System.EventArgs e)
        {
            Log("AddinBeginShutdown");
            TorvoTix.UdpEvent.LogUtil.Close();
        }

        private void AddinModule_AddinInitialize(object sender, System.EventArgs e)
        {
            try
            {
                // A second initialization only logs, so handlers are never subscribed twice.
                if (initDone)
                {
                    Log("AddinInitialize:  Already initialized...");
                }
                else
                {
                    string cult = string.Empty;
                    System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    string filePath = myAssembly.CodeBase;
                    if (!string.IsNullOrEmpty(filePath) && filePath.StartsWith("file:") && filePath.Length > 8)
                    {
                        filePath = filePath.Substring(8);
                    }
                    string vers = myAssembly.GetName().Version.ToString();
                    FileInfo fi = new FileInfo(filePath);
                    appPath = fi.Directory.FullName;
                    workPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    string oldPath;
                    try
                    {
                        workPath = System.IO.Path.Combine(workPath, ManufacturerName);
                        if (!System.IO.Directory.Exists(workPath))
                        {
                            System.IO.Directory.CreateDirectory(workPath);
                        }
                        workPath = System.IO.Path.Combine(workPath, ProductName);
                        // Migration runs only when the new data folder does not exist: the legacy
                        // folder is moved so its logs and settings carry over, and otherwise an
                        // empty folder is created. The surrounding empty catch lets initialization
                        // continue even if this fails.
                        if (!System.IO.Directory.Exists(workPath))
                        {
                            // see if the old directory exists
                            oldPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OLD_SUITE_NAME);
                            oldPath = System.IO.Path.Combine(oldPath, APP_NAME);
                            if (System.IO.Directory.Exists(oldPath))
                            {
                                System.IO.Directory.Move(oldPath, workPath);
                            }
                            else
                            {
                                System.IO.Directory.CreateDirectory(workPath);
                            }
                        }
                    }
                    catch { }

                    // Logging is pointed at workPath\AddInLogs before LoadFlags and every later
                    // Log call, so all initialization messages land in the data folder.
                    TorvoTix.UdpEvent.LogUtil.WorkingFolder = workPath;
                    TorvoTix.UdpEvent.LogUtil.LogPath = System.IO.Path.Combine(workPath, "AddInLogs");
                    TorvoTix.UdpEvent.LogUtil.Initialize();
                    LoadFlags();

                    // Clears the set of ribbon types the tab is shown in.
                    adxRTCaltetix.Ribbons = 0;
                    // Each block below subscribes a group of handlers only when its feature flag
                    // is set, so a disabled feature never receives Outlook events.
                    if (m_mainEnabled)
                    {
                        adxOutlookEvents.Startup += new EventHandler(adxOutlookEvents_Startup);
                        adxOutlookEvents.Quit += new EventHandler(adxOutlookEvents_Quit);
                    }
                    if (m_inspEnabled)
                    {
                        adxOutlookEvents.InspectorActivate += new ADXOlInspector_EventHandler(adxOutlookEvents_InspectorActivate);
                        adxOutlookEvents.InspectorClose += new ADXOlInspector_EventHandler(adxOutlookEvents_InspectorClose);
                    }
                    if (m_explorerEnabled)
                    {
                        adxOutlookEvents.ExplorerClose += new ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerClose);
                        adxOutlookEvents.ExplorerBeforeFolderSwitch += new ADXOlExplorerBeforeFolderSwitch_EventHandler(adxOutlookEvents_ExplorerBeforeFolderSwitch);
                        adxOutlookEvents.ExplorerSelectionChange += new ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerSelectionChange);
                        adxOutlookEvents.ExplorerActivate += new ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerActivate);
                    }
                    if (m_menuEnabled)
                    {
                        adxOutlookEvents.ItemContextMenuDisplay += new ADXOlContextMenu_EventHandler(adxOutlookEvents_ItemContextMenuDisplay);
                        adxOutlookEvents.ContextMenuClose += new ADXOlContextMenuClose_EventHandler(adxOutlookEvents_ContextMenuClose);
                        adxOutlookEvents.CommandBarsUpdate += new EventHandler(adxOutlookEvents_CommandBarsUpdate);
                    }
                    // Two separate trackers are created so the opened appointment and the explorer
                    // each keep their own connection while sharing the save and delete handlers.
                    if (m_itemsEnabled)
                    {
                        itemEvents = new ItemEventsClass(this);
                        itemEvents.AppointmentDeleted += new AppointmentEvent(AppointmentDeleted);
                        itemEvents.AppointmentSaved += new AppointmentEvent(AppointmentSaved);

                        expItemEvents = new ItemEventsClass(this);
                        expItemEvents.AppointmentDeleted += new AppointmentEvent(AppointmentDeleted);
                        expItemEvents.AppointmentSaved += new AppointmentEvent(AppointmentSaved);
                    }

                    // The runtime raises AssemblyResolve when normal probing cannot find a
                    // dependency, which gives ResolveAssembly the chance to load it from
                    // elsewhere.
                    AppDomain domain = AppDomain.CurrentDomain;
                    domain.AssemblyResolve += new ResolveEventHandler(this.ResolveAssembly);

                    TorvoTix.UdpEvent.LogUtil.Log("Using Code Base: {0}", filePath);
                    TorvoTix.UdpEvent.LogUtil.Log("AddIn Version {0}", vers);
                    Log("AddinModule.CurrentPBx = " + PbxType);
                    // Settings are found in this order: the copy in the data folder, then a master
                    // copy from the install folder copied over, and otherwise the defaults, with
                    // PhoneType forced to "A-24" unless the PBX is CS1000. A failed copy is only
                    // logged.
                    string dataLoc = System.IO.Path.Combine(workPath, "Settings.xml");

                    if (!System.IO.File.Exists(dataLoc))
                    {
                        Log("AddInInitialize:  Data Settings file not found.  Look for master");
                        string masterLoc = System.IO.Path.Combine(appPath, "Settings.xml");
                        if (System.IO.File.Exists(masterLoc))
                        {
                            Log("AddInInitialize:  Copy master settings to data folder");
                            try
                            {
                                System.IO.File.Copy(masterLoc, dataLoc);
                            }
                            catch (Exception exc)
                            {
                                TorvoTix.UdpEvent.LogUtil.Log("Unable to copy master settings from {0} to {1}", masterLoc, dataLoc);
                                TorvoTix.UdpEvent.LogUtil.Log(exc.Message);
                            }
                        }
                        else
                        {
                            Log("AddInInitialize:  Master settings file not found");
                            if (m_settings != null && m_curPbx != ElriNia.PbxType.CS1000)
                            {
                                m_settings.PhoneType = "A-24";
                            }
                        }
                    }

                    // This is checked again because the copy above may have just created the file.
                    // Load replaces m_settings, and a client that already exists is handed the new
                    // object.
                    if (System.IO.File.Exists(dataLoc))
                    {
                        m_settings = ElriNia.CygSettings.Load(dataLoc);

                        TorvoTix.UdpEvent.LogUtil.Log("Loaded Settings from {0}", dataLoc);
                        if (m_client != null)
                        {
                            m_client.CygnusSettings = m_settings;
                        }
                    }
                    else
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("Unable to locate settings file {0}", dataLoc);
                    }
                    if (m_client != null)
                    {
                        m_client.UseSoap = this.UseSoap;
                    }
                    // The screen pop button is put back, and made visible, if the popup arrived
                    // empty or the button hidden, so the screen pop entry is always reachable.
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

                    // The culture must be chosen before Strings.Initialize loads the resources,
                    // and the captions below are read only after both, so they come out in the
                    // chosen language.
                    cult = Constants.Strings.SetCulture(appPath);
                    if (string.IsNullOrEmpty(cult))
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("Using neutral culture");
                    }
                    else
                    {
                        TorvoTix.UdpEvent.LogUtil.Log("Using culture {0}", cult);
                    }
                    Constants.Strings.Initialize("Strings", appPath);
                    // Main call buttons start disabled here; the transfer and conference buttons
                    // are shown only when m_v2 is set.
                    adxBtnMainConf.Enabled = false;
                    adxBtnMainDial.Enabled = false;
                    adxBtnMainTransfer.Enabled = false;
                    adxBtnMainTransfer.Visible = m_v2;
                    adxBtnMainConf.Visible = m_v2;

                    // The context menu popup takes the command bar popup's caption so both menus
                    // show the same name.
                    adxCMCaltetix.Caption = adxCmdBarCygnus.Caption;
                    adxCMDial.Caption = Constants.Strings.GetString("OutlookCall");
                    adxCMConf.Caption = Constants.Strings.GetString("OutlookConference");
                    adxCMTransfer.Caption = Constants.Strings.GetString("OutlookTransfer");
                    adxCMSuper.Caption = Constants.Strings.GetString("Supervised");
                    adxCMBlind.Caption = Constants.Strings.GetString("Blind");

                    // For a CS150 PBX the trial becomes 90 days, the main and inspector buttons
                    // switch to image indexes 10 to 12 of their image list, and the presence bar
                    // and both ribbon tabs are hidden.
                    if (m_curPbx == ElriNia.PbxType.CS150)
                    {
                        // Only allow a 90 day trial
                        m_trial = new ElriNia.clsTrialPeriod(ElriNia.clsTrialPeriod.TrialApps.OutlookV7, 90, 999);

                        // Set the image indexes different
                        adxBtnMainDial.Image = 10;
                        adxBtnMainConf.Image = 11;
                        adxBtnMainTransfer.Image = 12;
                        adxBtnInspectorDial.Image = 10;
                        adxBtnInspectorConf.Image = 11;
                        adxBtnInspectorTransfer.Image = 12;
                        adxInspBarPresence.Visible = false;
                        adxRTPresence.Visible = false;
                        adxRTCaltetix.Visible = false;
                    }
                }
            }
            catch (Exception exc)
            {
                Log("AddInInitialize Error: " + exc.Message);
                Log(exc.StackTrace);
            }
            // Placed outside the try so the guard is set whether or not setup succeeded.
            initDone = true;
        }

        //-----------------------------------------------------------------------
        private void AppointmentSaved(Outlook.AppointmentItem item)
        {
            try
            {
                Log("AppointmentSaved " + item.Subject);
                if (m_client != null)
                {
                    PresenceCommon.PresenceScheduleItem pItem = null;
                    // A new appointment has no EntryID until Outlook has stored it, so it cannot
                    // be looked up and the stored item is used instead.
                    if (item.EntryID == null)
                    {
                        // Scheduled date appointment has no unique id according to the server
                        pItem = curScheduleItem;
                    }
                    else if (currentAppt != null && item.EntryID.Equals(currentAppt.EntryID))
                    {
                        // Use the stored schedule item
                        if (curScheduleItem == null)
                        {
                            pItem = m_client.FindScheduledItem(item.EntryID);
                        }
                        else
                        {
                            pItem = curScheduleItem;
                            pItem.ForeignID = item.EntryID;
                        }
                    }
                    else
                    {
                        // Find the stored schedule item
                        pItem = m_client.FindScheduledItem(item.EntryID);
                    }
                    if (pItem != null && pItem.Status != PresenceCommon.PresenceStates.OutOfService)
                    {
                        // The test covers both null and empty. Without an id there is no ForeignID
                        // to link the schedule item to, so the update is handed to AppointmentWait
                        // on the thread pool instead of blocking Outlook's event.
                        if (string.IsNullOrEmpty(item.EntryID))
                        {
                            // new item
                            Log("AppointmentSaved:  No EntryID.  Wait for save");
                            ThreadPool.QueueUserWorkItem(AppointmentWait, new ApptWaitArgs(item, pItem));
                        }
                        else
                        {
                            Log("AppointmentSaved:  Update Scheduled item " + item.Subject);
                            // The appointment maps onto the schedule item as Start to StartTime,
                            // End to ReturnTime, Subject to Title, Body to Note and Location to
                            // Location, and the result is pushed to the server.
                            pItem.StartTime = item.Start;
                            pItem.ReturnTime = item.End;
                            pItem.Title = item.Subject;
                            pItem.Note = item.Body;
                            pItem.Location = item.Location;
                            m_client.UpdateScheduledItem(pItem);
                        }
                    }
                }
                else
                {
                    Log("AppointmentSaved:  No AddInClient");
                }
            }
            catch (Exception exc)
            {
                Log("AppointmentSaved Error: " + exc.Message);
                Log(exc.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the server schedule item whose foreign id matches the appointment, then forgets
        /// currentAppt if it was the deleted item. An appointment with no EntryID was never linked,
        /// so the server lookup is skipped for it.
        /// </summary>
        private void AppointmentDeleted(Outlook.AppointmentItem item)
        {
            try
            {
                Log("AppointmentDeleted " + item.Subject);
                if (m_client != null && !string.IsNullOrEmpty(item.EntryID))
                {
                    // find the appointment on the server
                    PresenceCommon.PresenceScheduleItem pItem = m_client.FindScheduledItem(item.EntryID);
                    if (pItem != null)
                    {
                        Log("AppointmentDeleted:  Delete scheduled item " + pItem.Title);
                        m_client.DeleteScheduledItem(pItem);
                    }
                }

                if (currentAppt != null && currentAppt.EntryID.Equals(item.EntryID))
                {
                    currentAppt = null;
                }
            }
            catch (Exception exc)
            {
                Log("AppointmentDeleted Error: " + exc.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread with an ApptWaitArgs. After a 500 ms pause it saves the
        /// appointment if it still has no EntryID, then links the captured schedule item through
        /// ForeignID and copies the same fields AppointmentSaved uses. If there is still no id
        /// after the save, nothing is sent.
        /// </summary>
        private void AppointmentWait(object state)
        {
            try
            {
                Thread.Sleep(500);
                ApptWaitArgs args = state as ApptWaitArgs;
                Outlook.AppointmentItem appt = args.Appointment;
                if (string.IsNullOrEmpty(appt.EntryID))
                {
                    appt.Save();
                }
                if (!string.IsNullOrEmpty(appt.EntryID))
                {
                    // get the saved item
                    PresenceCommon.PresenceScheduleItem pItem = args.Schedule;
                    pItem.ForeignID = appt.EntryID;
                    pItem.StartTime = appt.Start;
                    pItem.ReturnTime = appt.End;
                    pItem.Title = appt.Subject;
                    pItem.Note = appt.Body;
                    pItem.Location = appt.Location;
                    Log("AppointmentWait:  Update Scheduled item " + pItem.Title);
                    m_client.UpdateScheduledItem(pItem);
                }
            }
            catch (Exception exc)
            {
                Log("AppointmentWait Error: " + exc.Message);
            }
        }

        /// <summary>
        /// Disposes the designer component container, which holds the module's designer-created
        /// components, before the base module cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
