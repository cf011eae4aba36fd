/*
 * Part of the Outlook add-in module: it declares its constants, its run-time state and the
 * designer controls, wires three add-in events in the constructor, and handles a set of Outlook
 * events. Work that arrives through OnSendMessage is sent by message code to the mapper, the
 * client, the status update or the appointment sync, and each branch skips its work while its
 * target is still null. ItemLoad and ExplorerClose connect and disconnect the shared itemEvents
 * and expItemEvents objects, and ExplorerClose calls UninitHandler once no explorer windows
 * remain. ItemContextMenuDisplay sets the context menu items from the version flags and the
 * CanDial, CanTransfer and CanConference properties, and ContextMenuClose clears ignoreClick after
 * each menu closes.
 */
#region Usings
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;
using AddinExpress.MSO;
using TorvoTix.Directory;
using PresenceClient;
using TorvoTix.UdpEvent;
using ElriNia;
using Localization;
using Constants;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

#endregion

#region Configuration Handling
namespace CygnusAddIn
{
    /// <summary>
    /// The main object class for the Outlook add-in.
    /// </summary>
    [ProgId("CygnusAddIn.AddinModule")]
    [Guid("FEB775F4-D134-4BD0-B170-90FAFFA91367")]
    public partial class AddinModule : ADXAddinModule
    {
        #region Constants Section - For Registry Values
        /// <summary>
        /// Win32 call that fills lpPoint with the cursor position in screen coordinates and returns
        /// false if it fails.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref POINT lpPoint);

        private const int CALL_CONTACT_ID = 568;
        /// <summary>
        /// Message codes compared in AddinModule_OnSendMessage. They run from 0x1001 to 0x1005 and
        /// must stay distinct, because the first branch that matches is the only one that runs.
        /// </summary>
        private const int MSG_LOOKUP = 0x1001;
        private const int MSG_STATUS = 0x1002;
        private const int MSG_PRESENCE = 0x1003;
        private const int MSG_OPEN = 0x1004;
        private const int MSG_SYNC = 0x1005;

        internal const string DIAL_PREFIX = "btn:";
        internal const string TRANSFER_PREFIX = "T:";
        internal const string BLIND_PREFIX = "B:";
        internal const string CONF_PREFIX = "C:";

        #region Registry Keys
        /// <summary>
        /// Names of registry values, used with the key paths below.
        /// </summary>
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

        /// <summary>
        /// Verbatim strings, so each backslash is a literal path separator. These are key paths
        /// relative to a hive, not full paths.
        /// </summary>
        internal const string SETTINGS_KEY = @"Software\TorvoTix\OutlookAddIn\Settings";
        internal const string CULTURE_KEY = @"Culture";
        internal const string ASST_KEY = @"TorvoTix\Assistant\Settings";
        internal const string ATTD_KEY = @"TorvoTix\Console\Settings";
        internal const string ASST_EXE = @"TorvoTix.Assistant";
        internal const string ATTD_EXE = @"TorvoTix.Console";
        #endregion

        #region Configuration Constants
        private const string CONFIG_FILE = "Config.ini";
        private const string SUITE_NAME = "CALTETIX-i";
        private const string OLD_SUITE_NAME = "Cygnus Application Suite";
        private const string APP_NAME = "PC Phone";
        #endregion
        #endregion

        #region Variables
        /// <summary>
        /// Paths start as empty strings rather than null, so concatenating or comparing them is
        /// safe before they are set.
        /// </summary>
        private string workPath = string.Empty;
        private string appPath = string.Empty;
        private string commonData = string.Empty;

        private Form popForm = null;
        /// <summary>
        /// Trial mode and the v2 flag both start as true until something changes them.
        /// </summary>
        private bool m_trialMode = true;
        internal bool m_v2 = true;
        internal string m_appName = "CALTETIX";
        internal Outlook.ContactItem curExpItem;
        internal Outlook.ContactItem curInspItem;
        internal Outlook.Explorer curExplorer;
        internal Outlook.Inspector curInspector;
        internal Outlook.AppointmentItem currentAppt;

        /// <summary>
        /// Stays null until a client is created; the MSG_PRESENCE and MSG_OPEN branches do nothing
        /// while it is null.
        /// </summary>
        private AddInClient m_client = null;

        /// <summary>
        /// Must be non-null, together with m_nextLookup, before MSG_LOOKUP does anything.
        /// </summary>
        private OutlookMapper m_mapper = null;
        private System.Collections.Specialized.StringCollection m_tagList = new System.Collections.Specialized.StringCollection();
        private System.Collections.Specialized.StringCollection m_inspTagList = new System.Collections.Specialized.StringCollection();
        internal System.Collections.Hashtable m_apptXref = new System.Collections.Hashtable();
        /// <summary>
        /// Starts at NoSettings, so the module counts as unconfigured until its status changes.
        /// </summary>
        private StatusCodes m_status = StatusCodes.NoSettings;
        /// <summary>
        /// Created unsignaled. As an AutoResetEvent, each Set lets one waiting thread through and
        /// then resets on its own.
        /// </summary>
        private System.Threading.AutoResetEvent m_signal = new System.Threading.AutoResetEvent(false);

        private AddinSettings mySettings = null;

        internal bool m_is2007 = false;
        internal bool m_is2010 = false;
        internal bool m_isJapan = false;
        /// <summary>
        /// Missing.Value is what COM interop calls take for optional parameters that are left out.
        /// </summary>
        internal System.Reflection.Missing missing = System.Reflection.Missing.Value;
        internal ElriNia.CygSettings m_settings = new CygSettings();
        internal clsTrialPeriod m_trial = new clsTrialPeriod(clsTrialPeriod.TrialApps.AddInForCygnus, 60, 999);

        /// <summary>
        /// All feature-enable flags start as true.
        /// </summary>
        private bool m_explorerEnabled = true;
        private bool m_inspEnabled = true;
        private bool m_itemsEnabled = true;
        private bool m_menuEnabled = true;
        private bool m_mainEnabled = true;
        private bool m_popEnabled = true;
        private bool m_connectEnabled = true;
        private bool m_allowPresence = true;
        private bool m_allowSS = true;
        private bool hardStop = false;
        /// <summary>
        /// Thread references stay null until those threads are started.
        /// </summary>
        private System.Threading.Thread connThread = null;
        private System.Threading.Thread stopThread = null;
        private bool initDone = false;
        private bool ignoreChanges = false;
        private bool oldIgnore = false;
        private bool oldProtect = false;
        /// <summary>
        /// Cleared by adxOutlookEvents_ContextMenuClose, so every context menu opens with
        /// ignoreClick false.
        /// </summary>
        private bool ignoreClick = false;
        private int ignoreCount = 0;
        private CallAction m_action = CallAction.Dial;

        #region Office Command Bars
        /// <summary>
        /// Stay null until the popups and the button are created.
        /// </summary>
        private Office.CommandBarPopup m_popDial = null;
        private Office.CommandBarPopup m_popTransfer = null;
        private Office.CommandBarPopup m_popConf = null;
        private Office.CommandBarButton btnSpeed = null;
        #endregion

        private bool first = true;
        /// <summary>
        /// itemEvents is used in ItemLoad with no null check, so it must be assigned before any
        /// item loads. expItemEvents is checked for null in ExplorerClose.
        /// </summary>
        private ItemEventsClass itemEvents;
        private ItemEventsClass expItemEvents;

        internal PresenceCommon.PresenceScheduleItem curScheduleItem;
        /// <summary>
        /// The object given to m_mapper.PerformLookup when MSG_LOOKUP arrives. The handler does not
        /// clear it.
        /// </summary>
        internal object m_nextLookup = null;
        private PbxType m_curPbx;

        #endregion

        #region Designer Controls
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
        /// <summary>
        /// Dial, Conf, Super and Blind each have eight numbered buttons. The explorer ribbon and
        /// the contact ribbon repeat these four sets of eight.
        /// </summary>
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
        private ADXRibbonTab adxRTContact;
        private ADXRibbonGroup adxRGContact;
        private ADXRibbonMenu adxRMContactDial;
        private ADXRibbonMenu adxRMContactTransfer;
        private ADXRibbonMenu adxRMContactConf;
        private ADXRibbonButton adxRBContactDial1;
        private ADXRibbonButton adxRBContactDial2;
        private ADXRibbonButton adxRBContactDial3;
        private ADXRibbonButton adxRBContactDial4;
        private ADXRibbonButton adxRBContactDial5;
        private ADXRibbonButton adxRBContactDial6;
        private ADXRibbonButton adxRBContactDial7;
        private ADXRibbonButton adxRBContactDial8;
        private ADXRibbonMenu adxRMContactSuper;
        private ADXRibbonMenu adxRMContactBlind;
        private ADXRibbonButton adxRBContactSuper1;
        private ADXRibbonButton adxRBContactSuper2;
        private ADXRibbonButton adxRBContactSuper3;
        private ADXRibbonButton adxRBContactSuper4;
        private ADXRibbonButton adxRBContactSuper5;
        private ADXRibbonButton adxRBContactSuper6;
        private ADXRibbonButton adxRBContactSuper7;
        private ADXRibbonButton adxRBContactSuper8;
        private ADXRibbonButton adxRBContactBlind1;
        private ADXRibbonButton adxRBContactBlind2;
        private ADXRibbonButton adxRBContactBlind3;
        private ADXRibbonButton adxRBContactBlind4;
        private ADXRibbonButton adxRBContactBlind5;
        private ADXRibbonButton adxRBContactBlind6;
        private ADXRibbonButton adxRBContactBlind7;
        private ADXRibbonButton adxRBContactBlind8;
        private ADXRibbonButton adxRBContactConf1;
        private ADXRibbonButton adxRBContactConf2;
        private ADXRibbonButton adxRBContactConf3;
        private ADXRibbonButton adxRBContactConf4;
        private ADXRibbonButton adxRBContactConf5;
        private ADXRibbonButton adxRBContactConf6;
        private ADXRibbonButton adxRBContactConf7;
        private ADXRibbonButton adxRBContactConf8;
        private ADXRibbonButton adxRBContactDrop;
        private ADXRibbonContextMenu adxRCMContact;
        private ADXRibbonMenu adxRCMCaltetix;
        private ADXRibbonMenu adxRCMDial;
        private ADXRibbonMenu adxRCMConf;
        private ADXRibbonMenu adxRCMTransfer;
        private ADXRibbonMenu adxRCMSuper;
        private ADXRibbonMenu adxRCMBlind;
        private ADXRibbonButton adxRBSpeed;
        private ADXRibbonButton adxRibbonButton1;
        private ADXRibbonButton adxRibbonButton2;
        private ADXRibbonButton adxRibbonButton3;
        private ADXRibbonButton adxRibbonButton4;
        private ADXRibbonButton adxRibbonButton5;
        private ADXRibbonButton adxRibbonButton6;
        private ADXRibbonButton adxRibbonButton7;
        private ADXRibbonButton adxRibbonButton8;
        private ADXRibbonButton adxRibbonButton9;
        private ADXRibbonButton adxRibbonButton10;
        private ADXRibbonButton adxRibbonButton11;
        private ADXRibbonButton adxRibbonButton12;
        private ADXRibbonButton adxRibbonButton13;
        private ADXRibbonButton adxRibbonButton14;
        private ADXRibbonButton adxRibbonButton15;
        private ADXRibbonButton adxRibbonButton16;
        private ADXRibbonButton adxRibbonButton17;
        private ADXRibbonButton adxRibbonButton18;
        private ADXRibbonButton adxRibbonButton19;
        private ADXRibbonButton adxRibbonButton20;
        private ADXRibbonButton adxRibbonButton21;
        private ADXRibbonButton adxRibbonButton22;
        private ADXRibbonButton adxRibbonButton23;
        private ADXRibbonButton adxRibbonButton24;
        private ADXRibbonButton adxRibbonButton25;
        private ADXRibbonButton adxRibbonButton26;
        private ADXRibbonButton adxRibbonButton27;
        private ADXRibbonButton adxRibbonButton28;
        private ADXRibbonButton adxRibbonButton29;
        private ADXRibbonButton adxRibbonButton30;
        private ADXRibbonButton adxRibbonButton31;
        private ADXRibbonButton adxRibbonButton32;
        /// <summary>
        /// Internal, unlike most designer fields, so other classes in the assembly can reach this
        /// command bar.
        /// </summary>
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

        #region Methods
        /// <summary>
        /// The entry point for add-in construction. Once the designer components are
        /// initialized, the add-in events are hooked up here.
        /// </summary>
        public AddinModule()
        {
            // Runs before any handler is attached, so the designer-built controls already exist by
            // the time a handler could run.
            InitializeComponent();
            // Hook up the addin events - (Recommend you do it here and do not change the method names)
            this.AddinInitialize += new ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            // Shutdown and send-message handlers are attached the same way as the initialize
            // handler, by adding to the event.
            this.AddinBeginShutdown += new ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(this.AddinModule_OnSendMessage);
        }

        /// <summary>
        /// Messages that match none of the five constants are ignored. Each branch checks its
        /// target for null and silently does nothing if the add-in is not yet set up.
        /// </summary>
        private void AddinModule_OnSendMessage(object sender, AddinExpress.MSO.ADXSendMessageEventArgs e)
        {
            // Exact integer comparison against the MSG_ constants. Any other code falls through
            // every branch and is ignored.
            if (e.Message == MSG_LOOKUP)
            {
                // Needs both a pending lookup target and a mapper. Since m_nextLookup stays set,
                // sending MSG_LOOKUP again repeats the same lookup.
                if ((m_nextLookup != null) && (m_mapper != null))
                    m_mapper.PerformLookup(m_nextLookup);
            }
            else if (e.Message == MSG_STATUS)
            {
                UpdateStatus();
            }
            else if (e.Message == MSG_PRESENCE)
            {
                // Asks the existing client to create its presence client. Nothing happens if no
                // client exists yet.
                if (m_client != null)
                    m_client.CreatePresenceClient();
            }
            else if (e.Message == MSG_OPEN)
            {
                if (m_client != null)
                {
                    // The log line is written before StartHighlightDial, so it shows up even if
                    // that call fails.
                    m_client.Log("AddinModule_OnSendMessage: Start highlight dial from main thread");
                    m_client.StartHighlightDial();
                }
            }
            else if (e.Message == MSG_SYNC)
            {
                // Passes null to SyncAppointments as its only argument.
                SyncAppointments(null);
            }
        }

        private void adxOutlookEvents_ItemLoad(object sender, object item)
        {
            try
            {
                // Only appointment items are tracked. Any other item type does nothing.
                if (item is Outlook.AppointmentItem)
                {
                    Outlook.AppointmentItem appItem = item as Outlook.AppointmentItem;
                    // The single itemEvents object is disconnected from the previous appointment
                    // before it connects to the new one, so it only ever watches the most recently
                    // loaded appointment.
                    if (itemEvents.IsConnected)
                        itemEvents.RemoveConnection();
                    itemEvents.ConnectItem(item);
                    // currentAppt always follows the last appointment loaded, whichever window it
                    // came from.
                    this.currentAppt = appItem;
                    // Reads Subject from the COM item. If that read throws, the catch below logs
                    // the error, but itemEvents and currentAppt have already been updated.
                    Log("ItemLoad set current appointment to " + appItem.Subject);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so no exception from this handler reaches
                // Outlook.
                Log("AddInModule.ItemLoad Error: " + ex.Message);
            }
        }

        private void adxOutlookEvents_ExplorerClose(object sender, object explorer)
        {
            try
            {
                Log("ExplorerClose Event");
                // The Explorers collection is read when each window closes. A count of zero is
                // treated as the last window having gone. For example, with two windows open,
                // closing one leaves Count at 1 and close stays false.
                Outlook.Explorers explorers = this.OutlookApp.Explorers;
                Log("Explorer Count = " + explorers.Count);
                bool close = (explorers.Count == 0);
                // expItemEvents is disconnected on every explorer close, not only the last one.
                if (expItemEvents != null)
                {
                    if (expItemEvents.IsConnected)
                        expItemEvents.RemoveConnection();
                }
                // The count was already copied into close, so the collection can be released
                // before UninitHandler runs.
                ReleaseObject(explorers);
                if (close)
                {
                    Log("ExplorerClose:  Call UninitHandler");
                    // Runs only when no explorers remain. The catch below logs any error from it
                    // and swallows it.
                    UninitHandler(false);
                }
            }
            catch (Exception exp)
            {
                Log("ExplorerClose Error: " + exp.Message);
            }
        }

        /// <summary>
        /// Only logs; the view context menu is not changed.
        /// </summary>
        private void adxOutlookEvents_ViewContextMenuDisplay(object sender, object commandBar, object target)
        {
            Log("View menu displayed");
        }

        /// <summary>
        /// Only logs; the shortcut context menu is not changed.
        /// </summary>
        private void adxOutlookEvents_ShortcutContextMenuDisplay(object sender, object commandBar, object target)
        {
            Log("Shortcut menu display");
        }

        /// <summary>
        /// Everything here is gated on m_is2007, so on Outlook 2010 that flag must also be set or
        /// neither context menu is updated. m_is2010 picks the menu: the command-bar popup adxCMCaltetix
        /// is shown only before 2010, and the ribbon menu adxRCMCaltetix only on 2010, so exactly one is
        /// visible.
        /// </summary>
        private void adxOutlookEvents_ItemContextMenuDisplay(object sender, object commandBar, object target)
        {
            Log("Item ContextMenu Display");
            if (this.m_is2007)
            {
                if (curExpItem != null)
                {
                    // Hides the command-bar popup on 2010 so that the ribbon context menu is the
                    // only one shown.
                    adxCMCaltetix.Visible = !m_is2010;
                    // LoadCM runs on the selected item before the items below are enabled, so the
                    // menu contents match curExpItem.
                    LoadCM(curExpItem);
                    // The command-bar popups and the ribbon menus get the same Can* values, so
                    // both menu styles agree.
                    adxCMDial.Enabled = this.CanDial;
                    adxCMTransfer.Enabled = this.CanTransfer;
                    adxCMConf.Enabled = this.CanConference;
                    // Speed dial needs both IsOnline and HasRemote. For example, online with no
                    // remote leaves it disabled.
                    adxBtnSpeed.Enabled = (this.IsOnline && this.HasRemote);
                    adxRCMDial.Enabled = this.CanDial;
                    adxRCMTransfer.Enabled = this.CanTransfer;
                    adxRCMConf.Enabled = this.CanConference;
                    adxRBSpeed.Enabled = (this.IsOnline && this.HasRemote);
                    // The ribbon menu is always enabled when an item is selected, but only shown
                    // on 2010.
                    adxRCMCaltetix.Enabled = true;
                    adxRCMCaltetix.Visible = m_is2010;
                }
                else
                {
                    // With no selected item, the popup is hidden and the ribbon menu is disabled.
                    // The ribbon menu's Visible value is left as it was.
                    adxCMCaltetix.Visible = false;
                    adxRCMCaltetix.Enabled = false;
                }
            }
        }

        private void adxOutlookEvents_ContextMenuClose(object sender, ADXOlContextMenu contextMenu)
        {
            Log("ContextMenu Close");
            // Clearing ignoreClick here keeps a suppressed click from carrying over into the next
            // menu.
            ignoreClick = false;
        }

        /// <summary>
        /// Handles the start of the add-in shutdown.
        /// </summary>
        private void AddinModule_AddinBeginShutdown(object sender, System.EventArgs e)
        {
            // Logged before LogUtil.Close, so this message is written while the log is still open.
            Log("AddinBeginShutdown");
            LogUtil.Close();
        }
        #endregion
    }
    #endregion
}
