/*
 * Connects an Outlook add-in's ribbon and command bar buttons to a telephony client held in
 * m_client, and keeps that client connected from a background monitor loop. Settings are read from
 * an XML file, or from the registry when the file is missing or unreadable, into mySettings. The
 * options dialog and the connection loop both act on mySettings, and the loop's wait on m_signal
 * can be cut short. ConnectMonitor, StartClient and UpdateStatus share m_status, which the dialogs
 * read to report online, offline or expired-trial state. LoadSettings must run before
 * ConnectMonitor, because the loop reads mySettings.CtiEnabled on entry and on every pass.
 */
using System;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using Constants;
using Localization;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.IO;
using Outlook = Microsoft.Office.Interop.Outlook;

using PresenceCommon;

using TorvoTix.UdpEvent;
using ElriNia;

namespace CygnusAddIn
{
    public partial class AddinModule : ADXAddinModule
    {
        #region Ribbon Event Callbacks

        private void adxRBSettings_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The ribbon settings button reuses the command bar options handler, passing the pops
            // command bar button as the control.
            Log("RBSettings_OnClick");
            ShowPopupOptions(this.adxBtnPops);
        }

        private void OnAboutClick(object sender, IRibbonControl control, bool pressed)
        {
            // The ribbon About button shows the same About dialog as the command bar presence
            // button.
            btnPresenceCaltetix_Click(this.btnPresenceCaltetix);
        }

        private void adxRBDrop_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                // Drop is attempted only when a client exists and reports that a call can be
                // dropped. Any exception from the client is logged and not rethrown, so a failed
                // drop leaves the ribbon usable.
                if (m_client != null)
                {
                    if (m_client.CanDrop)
                    {
                        m_client.Drop();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("RBDrop_OnClick Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the OnClick event for the Ribbon Buttons.
        /// </summary>
        /// <param name="sender">An object that represents the source of this event.
        /// You can use the Tag property of the sender to identify the related Ribbon Group control.</param>
        /// <param name="control">An object that represents the Ribbon control interface. Use this interface to work with Ribbon UI objects.</param>
        /// <param name="pressed">The state of the control.</param>
        private void OnRBtnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Toggle-style callbacks also fire on release; only the pressed transition runs an
            // action.
            if (pressed)
            {
                if (sender is ADXRibbonButton)
                {
                    ADXRibbonButton b = sender as ADXRibbonButton;
                    int index = 0;
                    // The button's Tag is used as an index into m_tagList, which holds the action
                    // string for that button. Only the upper bound is checked here, so a Tag of 3
                    // with a list of three entries is ignored.
                    if (b.Tag < m_tagList.Count)
                    {
                        index = b.Tag;
                        string actionString = m_tagList[index];
                        Log(String.Format("OnRBtnClick {0}: {1}", b.Caption, actionString));
                        // ProcessClick interprets the action string looked up for this button.
                        ProcessClick(actionString);
                    }
                }
                else
                {
                    Log("OnRBtnClick: Unexpected control " + sender.GetType().ToString());
                }
            }
        }

        private void adxBtnSpeed_Click(object sender)
        {
            // Speed-dial clicks pass the raw sender on to DoSpeedClick, which decides what to
            // dial.
            DoSpeedClick(sender);
        }

        private void RBtnCaltetix_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            btnPresenceCaltetix_Click(sender);
        }

        private void RBtnSetPresence_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            btnSetPresence_Click(sender);
        }
        #endregion Ribbon Event Callbacks

        #region Auto Generated Methods

        public override System.ComponentModel.IContainer GetContainer()
        {
            // Creates the component container on first request, so every later call returns the
            // same instance.
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        /// <summary>
        /// Run by COM registration (for example regasm) so the add-in framework can write its
        /// Office registration entries for this type.
        /// </summary>
        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        /// <summary>
        /// Counterpart to AddinRegister, run when the assembly is unregistered from COM.
        /// </summary>
        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        #endregion Auto Generated Methods

        #region Properties
        public Outlook._Application OutlookApp
        {
            // Returns null when the host is not an Outlook application object, so callers that
            // dereference it assume an Outlook host.
            get { return HostApplication as Outlook._Application; }
        }
        #endregion Properties

        #region Command Bar Events

        private void adxBtnMainConf_Click(object sender)
        {
            // curExpItem is the contact currently selected in the explorer; without a selection no
            // dial menu is shown.
            if (null != curExpItem)
            {
                ShowPopup(adxBtnMainConf, curExpItem);
            }
        }

        private void adxBtnMainTransfer_Click(object sender)
        {
            if (null != curExpItem)
            {
                ShowPopup(adxBtnMainTransfer, curExpItem);
            }
        }

        private void adxBtnMainDial_Click(object sender)
        {
            if (null != curExpItem)
            {
                ShowPopup(adxBtnMainDial, curExpItem);
            }
        }

        private void adxBtnInspectorDial_Click(object sender)
        {
            // The active inspector's current item is fetched fresh on each click. The dial menu
            // only appears when that item is a contact.
            Outlook.Inspector insp = OutlookApp.ActiveInspector();
            object item = insp.CurrentItem;

            if (item is Outlook.ContactItem)
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)item;

                ShowPopup(adxBtnInspectorDial, contact);
            }

            if (null != item)
            {
                // Both the item and the inspector are released whether or not a popup was shown,
                // so COM references are not held after the click.
                ReleaseObject(item);
            }
            ReleaseObject(insp);
        }

        private void adxBtnInspectorConf_Click(object sender)
        {
            // Same flow as the inspector dial button. The button passed to ShowPopup carries the
            // Tag that selects the conference action.
            Outlook.Inspector insp = OutlookApp.ActiveInspector();
            object item = insp.CurrentItem;

            if (item is Outlook.ContactItem)
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)item;
                ShowPopup(adxBtnInspectorConf, contact);
            }

            if (null != item)
            {
                ReleaseObject(item);
            }
            ReleaseObject(insp);
        }

        private void adxBtnInspectorTransfer_Click(object sender)
        {
            // Same flow as the inspector dial button. The button's Tag makes ShowPopup select the
            // transfer action.
            Outlook.Inspector insp = OutlookApp.ActiveInspector();
            object item = insp.CurrentItem;

            if (item is Outlook.ContactItem)
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)item;

                ShowPopup(adxBtnInspectorTransfer, contact);
            }

            if (null != item)
            {
                ReleaseObject(item);
            }
            ReleaseObject(insp);
        }

        private void adxBtnMainCaltetix_Click(object sender)
        {
            // Both command bar option buttons open the same preferences dialog.
            ShowPopupOptions(adxBtnMainCaltetix);
        }

        private void adxBtnPops_Click(object sender)
        {
            ShowPopupOptions(adxBtnPops);
        }

        private void btnPresenceCaltetix_Click(object sender)
        {
            try
            {
                // Builds and shows the About dialog from the client's license string, a regional
                // application name and the assembly version.
                string licenseString = string.Empty;

                licenseString = m_client.GetLicenseString();
                string appName = Strings.GetString("AppName_US");
                // Japan takes precedence over type B; when neither flag is set, the US name is
                // used.
                if (m_client.IsJapan)
                {
                    appName = Strings.GetString("AppName_JP");
                }
                else if (m_client.IsTypeB)
                {
                    appName = Strings.GetString("AppName_B");
                }

                System.Reflection.Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                string version = thisExe.GetName().Version.ToString();

                System.Drawing.Icon cygnusIcon = null;
                
                try
                {
                    // Every embedded resource name is written to the console before the icon
                    // lookup.
                    string[] resources = thisExe.GetManifestResourceNames();
                    for (int i = 0; i < resources.Length; i++)
                    {
                        System.Console.WriteLine("Resource: {0}", resources[i]);
                    }
                    
                    // If the icon resource cannot be loaded, the error is logged and the About
                    // form receives a null icon instead of the dialog being abandoned.
                    System.IO.Stream imageStream = thisExe.GetManifestResourceStream("CygnusAddIn.Phone.ico");
                    cygnusIcon = new System.Drawing.Icon(imageStream);
                }
                catch (Exception exin)
                {
                    Log("Load Icon Error: " + exin.Message);
                }

                frmAbout frmAbout = new frmAbout(cygnusIcon, appName, version, licenseString);
                // The current-extension line is added only when the client reports a non-empty
                // extension.
                if ( m_client.CurrentExtension.Length > 0 )
                {
                    frmAbout.ExtraString = string.Format(Strings.GetString("CurrentExtension"), m_client.CurrentExtension);
                }
                frmAbout.ShowDialog();
            }
            catch (Exception ex)
            {
                Log("Form1.mnuHlpAbout_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the appointment editor
        /// </summary>
        /// <param name="sender"></param>
        private void btnSetPresence_Click(object sender)
        {

            try
            {
                // The cached inspector is filled from the active inspector only when none is set
                // yet.
                if (null == curInspector)
                {
                    curInspector = OutlookApp.ActiveInspector();
                }

                // The "as" cast yields null for non-appointment items, which skips the whole
                // update below.
                Outlook.AppointmentItem item = curInspector.CurrentItem as Outlook.AppointmentItem;
                currentAppt = item;

                if (null != currentAppt)
                {
                    if (null == curScheduleItem)
                    {
                        // A new schedule item is created once per edit session, and the
                        // inspector-to-item map is updated so the item can be found again through
                        // its inspector.
                        curScheduleItem = new PresenceCommon.PresenceScheduleItem();
                        if (m_apptXref.ContainsKey(curInspector))
                        {
                            m_apptXref[curInspector] = curScheduleItem;
                        }
                        else
                        {
                            Log("btnSetPresence_Click:  Add schedule item XRef for Inspector hashcode " + Convert.ToString(curInspector.GetHashCode(), 16));
                            m_apptXref.Add(curInspector, curScheduleItem);
                            Log("  Inspector item count = " + m_apptXref.Count.ToString());
                        }
                    }
                    
                    // Copy Appointment to Schedule Item
                    if (null != curScheduleItem)
                    {
                        // The appointment's start, end, subject and location are copied into the
                        // schedule item. The client then edits it, and the edited values are
                        // written back to the appointment further down.
                        PresenceScheduleItem schedItem = curScheduleItem;
                        schedItem.StartTime = currentAppt.Start;
                        schedItem.ReturnTime = currentAppt.End;
                        schedItem.Title = currentAppt.Subject;
                        schedItem.Location = currentAppt.Location;

                        m_client.EditScheduledItem(schedItem);

                        if (null == curScheduleItem)
                        {
                            curScheduleItem = schedItem;
                        }
                        // The button image index is taken directly from the numeric value of the
                        // presence status enum.
                        btnPresenceState.Image = (int)curScheduleItem.Status;
                        btnPresenceState.Caption = this.m_client.GetPresenceStateString(curScheduleItem.Status);
                        // The tooltip is cleared first so that a non-forwarding, non-DND state
                        // shows no leftover text.
                        btnPresenceState.TooltipText = string.Empty;

                        if (schedItem.ForwardMode == PresenceForwardMode.Forwarding)
                        {
                            if ((schedItem.ContactMethod != null) &&
                                !string.IsNullOrEmpty(schedItem.ContactMethod.Number))
                            {

                                // When the contact has a name different from its number, the
                                // tooltip uses the contact method's full text; otherwise it shows
                                // just the number.
                                if (!string.IsNullOrEmpty(schedItem.ContactMethod.Name) && !schedItem.ContactMethod.Name.Equals(schedItem.ContactMethod.Number))
                                {
                                    btnPresenceState.TooltipText = Strings.Format(Strings.GetString("PresenceFwdTo"), schedItem.ContactMethod.ToString());
                                }
                                else
                                {
                                    btnPresenceState.TooltipText = Strings.Format(Strings.GetString("PresenceFwdTo"), schedItem.ContactMethod.Number);
                                }
                            }
                        }
                        else if (schedItem.ForwardMode == PresenceForwardMode.DoNotDisturb)
                        {
                            btnPresenceState.TooltipText = Strings.GetString("DoNotDisturb");
                        }


                        // The possibly edited schedule values are copied back so the open
                        // appointment reflects the changes.
                        currentAppt.Start = schedItem.StartTime;
                        currentAppt.End = schedItem.ReturnTime;
                        currentAppt.Subject = schedItem.Title;
                        currentAppt.Location = schedItem.Location;

                        // The ribbon presence button mirrors the command bar button so both UIs
                        // show the same state.
                        RBtnPresenceState.Image = btnPresenceState.Image;
                        RBtnPresenceState.Caption = btnPresenceState.Caption;
                        RBtnPresenceState.ScreenTip = btnPresenceState.TooltipText;
                    }


                }
            }
            catch (Exception ex)
            {
                Log("btnSetPresence_Click Error: " + ex.Message);
            }


        }
        #endregion Command Bar Events

        #region Public Methods

        public static void Log(string msg)
        {
            // Static, so it can be called from any thread or class without an add-in instance.
            LogUtil.Log(msg);
        }
        #endregion Public Methods

        #region Private Methods

        internal bool CanDial
        {
            get
            {
                // False whenever no client exists, so UI checks can call this before connection
                // without a null check.
                return (m_client != null && m_client.CanDial);
            }
        }

        internal bool CanTransfer
        {
            get
            {
                return (m_client != null && m_client.CanTransfer);
            }
        }

        /// <summary>
        /// Check if CTI Client can currently Conference a call.
        /// </summary>
        internal bool CanConference
        {
            get
            {
                return (m_client != null && m_client.CanConference);
            }
        }           

        internal bool IsTrialMode
        {
            get
            {
                // Reads trial mode from m_settings, which is separate from the XML or registry
                // settings held in mySettings.
                return m_settings.TrialMode;
            }
        }


        internal bool IsOnline
        {
            get
            {
                // Only the Online status counts; NoLicense, NoDevice and the other codes all read
                // as not online.
                return (m_status == StatusCodes.Online);
            }
        }

        /// <summary>
        /// Load Diagnostic flags fro INI file
        /// </summary>
        internal void LoadFlags()
        {
            try
            {
                // The flags file is optional. Without it the current flag values stay in place,
                // and any key missing from the file reads as true.
                string flagsPath = Path.Combine(this.workPath, "AddinFlags.ini");
                if (File.Exists(flagsPath))
                {
                    IniFile cfgFile = new IniFile(flagsPath);

                    m_explorerEnabled = cfgFile.ReadBoolean("Flags", "ExplorerEvents", true);
                    m_inspEnabled = cfgFile.ReadBoolean("Flags", "InspectorEvents", true);
                    m_menuEnabled = cfgFile.ReadBoolean("Flags", "ContextMenu", true);
                    m_itemsEnabled = cfgFile.ReadBoolean("Flags", "ItemEvents", true);
                    m_mainEnabled = cfgFile.ReadBoolean("Flags", "MainEvents", true);
                    m_popEnabled = cfgFile.ReadBoolean("Flags", "PopEnabled", true);
                    m_connectEnabled = cfgFile.ReadBoolean("Flags", "ConnectEnabled", true);
                }
            }
            catch (Exception ex)
            {
                // Read errors are logged only, so a malformed file leaves whichever flags were
                // already assigned.
                Log("LoadFlags Error: " + ex.Message);
            }

        }

        internal string ManufacturerName
        {
            get
            {
                // The config file is reread on every access. SUITE_NAME is used when the file or
                // the key is absent.
                string cfgPath = Path.Combine(appPath, CONFIG_FILE);
                string manufact = SUITE_NAME;
                if ( File.Exists(cfgPath))
                {
                    IniFile cfgFile = new IniFile(cfgPath);
                    manufact = cfgFile.ReadString("Settings", "Manufacturer", SUITE_NAME);
                }
                return manufact;
            }
        }

        internal string ProductName
        {
            get
            {
                // Like ManufacturerName, this reads the config file on each access and falls back
                // to APP_NAME.
                string cfgPath = Path.Combine(appPath, CONFIG_FILE);
                string prodName = APP_NAME;
                if (File.Exists(cfgPath))
                {
                    IniFile cfgFile = new IniFile(cfgPath);
                    prodName = cfgFile.ReadString("Settings", "Product", APP_NAME);
                }
                return prodName;
            }
        }

        /// <summary>
        /// Check the INI file to determine the PBX Type
        /// </summary>
        internal string PbxType
        {
            get
            {
                // Reading this property also sets m_curPbx as a side effect, so CurrentPbx is only
                // meaningful after PbxType has been read at least once.
                string cfgPath = Path.Combine(appPath, CONFIG_FILE);
                string pbxType = DEFAULT_PBX;
                if (File.Exists(cfgPath))
                {
                    IniFile cfgFile = new IniFile(cfgPath);
                    pbxType = cfgFile.ReadString("Connection", "PbxType", DEFAULT_PBX);
                }
                else
                {
                    Log("AddinModule Unable to locate Config file " + cfgPath);
                }
                try
                {
                    // A value that does not match an enum name throws and is swallowed, leaving
                    // m_curPbx at its previous value while the raw string is still returned.
                    m_curPbx = (ElriNia.PbxType)Enum.Parse( typeof(ElriNia.PbxType), pbxType);
                }
                catch
                {

                }
                return pbxType;
            }
        }

        /// <summary>
        /// Check the INI file to determine whether to use SOAP
        /// </summary>
        internal bool UseSoap
        {
            get
            {
                bool retVal = false;
                string cfgPath = Path.Combine(appPath, CONFIG_FILE);
                if (File.Exists(cfgPath))
                {
                    IniFile cfgFile = new IniFile(cfgPath);
                    // False when the config file or the key is missing.
                    retVal = cfgFile.ReadBoolean("Connection", "UseSoap", false);
                }
                return retVal;
            }
        }

        internal ElriNia.PbxType CurrentPbx
        {
            get
            {
                // Holds the value parsed by the last read of PbxType; it is not reloaded here.
                return m_curPbx;
            }
        }

        /// <summary>
        /// Load connection settings from XML config file in local folder structure.
        /// </summary>
        internal void LoadSettings()
        {
            try
            {
                string xmlSettingsPath = System.IO.Path.Combine(workPath, "AddinSettings.xml");

                // mySettings is cleared first so that a missing or unreadable XML file leads to
                // the registry fallback below.
                mySettings = null;
                if (System.IO.File.Exists(xmlSettingsPath))
                {
                    try
                    {
                        XmlSerializer deSerializer = new XmlSerializer(typeof(AddinSettings));
                        System.IO.StreamReader reader = System.IO.File.OpenText(xmlSettingsPath);
                        mySettings = deSerializer.Deserialize(reader) as AddinSettings;
                        reader.Close();
                        reader.Dispose();
                    }
                    catch (Exception exIn)
                    {
                        // A deserialize failure is logged with its stack trace and leaves
                        // mySettings null, which triggers the registry path.
                        Log("AddInModule.LoadSettings XML Error: " + exIn.Message);
                        Log(exIn.StackTrace);
                    }
                }

                // Fall back to the registry settings
                if (mySettings == null)
                {
                    mySettings = new AddinSettings();
                    RegistryKey key = null;

                    key = Registry.CurrentUser.OpenSubKey("Software\\TorvoTix\\RemoteManager");

                    // Only the SETTINGS_KEY subkey is read; if it is absent, the defaults of a new
                    // AddinSettings object stay in effect.
                    key = Registry.CurrentUser.OpenSubKey(SETTINGS_KEY);
                    if (null != key)
                    {
                        string value = key.GetValue(CTI_ENABLE, bool.FalseString) as String;
                        // Each registry value is stored as text. TryParse sets the target to false
                        // when the text is not "True" or "False", so a value of "yes" disables the
                        // option.
                        bool.TryParse(value, out mySettings.CtiEnabled);
                        Log(String.Format("LoadSettings CtiEnabled = {0}", mySettings.CtiEnabled));

                        value = key.GetValue(POP_RINGING, bool.FalseString) as string;
                        bool.TryParse(value, out mySettings.PopRinging);

                        value = key.GetValue(POP_ANSWER, bool.FalseString) as string;
                        bool.TryParse(value, out mySettings.PopAnswer);

                        value = key.GetValue(POP_EXTERNAL, bool.FalseString) as string;
                        bool.TryParse(value, out mySettings.PopExternal);

                        value = key.GetValue("HardStop", bool.FalseString) as string;
                        // HardStop is read into a module field, not into mySettings, so it is
                        // never written to the XML file.
                        bool.TryParse(value, out hardStop);

                        value = key.GetValue(FOLDER_TAG, string.Empty) as string;
                        if (value != null)
                        {
                            mySettings.ContactFolder = value;
                        }

                        key.Close();
                    }
                }

                if (m_client != null)
                {
                    // The loaded settings are pushed to the client if it already exists.
                    // PopAllCalls is the inverse of PopExternal, so the two can never both be true
                    // here.
                    m_client.FirstSpawn = mySettings.AutoStart;

                    m_client.PopRinging = mySettings.PopRinging;
                    m_client.PopAnswer = mySettings.PopAnswer;
                    m_client.PopAllCalls = !mySettings.PopExternal;
                    m_client.PopExternal = mySettings.PopExternal;
                }

            }
            catch (System.Exception ex)
            {
                Log("AddInModule.LoadSettings Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Save connection settings in XML config file in local settings file
        /// </summary>
        internal void SaveSettings()
        {
            try
            {
                Log("Save AddinSettings.xml");

                XmlSerializer serializer = new XmlSerializer(typeof(AddinSettings));
                string xmlSettingsPath = Path.Combine(this.workPath, "AddinSettings.xml");
                // CreateText overwrites any existing file. Because errors are only logged, a
                // failed save leaves the previous file contents or a partial file.
                StreamWriter stream = File.CreateText(xmlSettingsPath);
                serializer.Serialize(stream, mySettings);
                stream.Close();
                stream.Dispose();
            }
            catch (System.Exception exs)
            {
                Log("SaveSettings Error: " + exs.Message);
            }
        }

        /// <summary>
        /// Monitors connection to CygNET API ADPI Server as a thread.  
        /// Establishes and monitors state of connection
        /// </summary>
        internal void ConnectMonitor()
        {
            bool retVal;
            int counter = 0;
            // Wait time in milliseconds between passes. It can be raised to 20 seconds below.
            int interval = 5000;    // 5 seconds between server checks default.

            Log(String.Format("ConnectMonitor Starting with CTI Enabled = {0}",
                mySettings.CtiEnabled));

            // The loop starts offline, so its first pass attempts a connection when CTI is
            // enabled.
            m_status = StatusCodes.Offline;

            while (true)
            {
                try
                {
                    retVal = true;

                    // retVal ends up true only when the status is Online and the client still has
                    // call control and a live application; losing either drops the status to
                    // Offline.
                    if (m_status != StatusCodes.Online)
                    {
                        retVal = false;
                    }
                    else if (m_client == null || !m_client.HasCallControl || !m_client.ApplicationActive())
                    {
                        retVal = false;
                        m_status = StatusCodes.Offline;
                    }

                    if (!retVal && mySettings.CtiEnabled)
                    {
                        // counter throttles logging. For example, the first failed pass logs and
                        // sets counter to 100, then decrements it to 99. The next 99 failures
                        // count down to 0, so the 101st attempt logs again.
                        if (counter == 0)
                        {
                            Log("Attempting Server Connection");
                        }

                        if (m_client != null)
                        {
                            // A connection is attempted only if the telephony application is
                            // running, or if the client is marked for first spawn.
                            if (m_client.ApplicationActive() || (m_client.FirstSpawn == true))
                            {
                                if (StartClient())
                                {
                                    Log("StartClient succeeded for Extension " + m_client.CurrentDevice.Number);
                                    retVal = true;
                                    counter = 0;
                                    // A successful connection resets the log throttle and saves
                                    // the current settings.
                                    SaveSettings();
                                }
                                else
                                {
                                    if (counter == 0)
                                    {
                                        Log("StartClient Failed with status = " + m_status.ToString());
                                        counter = 100;
                                    }

                                    counter = counter - 1;
                                }
                            }
                            else
                            {
                                // While the telephony application is not running, the wait becomes
                                // 20 seconds. interval is not reset later in this loop, so later
                                // passes also wait 20 seconds.
                                interval = 20000; 
                                if (counter == 0)
                                {
                                    counter = 100;
                                }
                                counter = counter - 1;
                            }
                        }
                    }
                    else if (retVal && !mySettings.CtiEnabled)
                    {
                        Log("ConnectMonitor disconnect due to CTI disable");
                        m_status = StatusCodes.Offline;
                        m_client.Shutdown();
                        retVal = false;
                    }

                    if (retVal)
                    {
                        // Check for trial mode expiration
                        if (m_settings.TrialMode)
                        {
                            // Even a connected session is marked NoLicense once the trial has
                            // expired, which the options dialog then reports.
                            if (m_trial.TrialPeriodExpired)
                            {
                                m_status = StatusCodes.NoLicense;
                            }
                        }
                    }


                    UpdateStatus();
                    // The wait ends early when m_signal is set, for example after the options
                    // dialog is closed with OK, so setting changes take effect without waiting the
                    // full interval.
                    m_signal.WaitOne(interval, false);
                    // Pumps pending Windows messages on this thread between passes.
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (System.Threading.ThreadAbortException tx)
                {
                    // Aborting the monitor thread is the only way out of the loop; any other
                    // exception is logged and the loop waits one interval before retrying.
                    Log("ConnectMonitor Thread Aborted " + tx.Message);
                    break;
                }
                catch (System.Exception ex)
                {
                    Log("ConnectMonitor Error: " + ex.Message);
                    Log(ex.StackTrace);

                    m_signal.WaitOne(interval, false);

                }
            }
            Log("ConnectMonitor Exiting");
        }

        /// <summary>
        /// Connect to the CygNET API running on an ADPI Server
        /// </summary>
        /// <returns>Result code</returns>
        internal bool StartClient()
        {
            // The status starts as UnknownError, so an exception or a null client makes this
            // return false with that code.
            m_status = StatusCodes.UnknownError;

            try
            {
                if (m_client != null)
                {
                    if (m_client.IsConnected == false)
                    {
                        // Initialize runs only when not yet connected. On success, the client's
                        // country code is handed to the number mapper.
                        if (m_client.Initialize())
                        {
                            Log("StartClient:  Initialize OK");
                            m_mapper.CountryCode = m_client.CountryCode;

                            Log("StartClient:  Country Code = " + m_mapper.CountryCode.ToString());
                        }
                        else
                        {
                            Log("StartClient:  Initialize Failed");
                        }
                    }

                    if (m_client.IsConnected)
                    {
                        Log("StartClient:  IsConnected.  Checking license mode");

                        // Check trail mode to see if it has expired now that we are connected to fetch the time
                        m_trialMode = m_settings.TrialMode;
                        if (m_trialMode)
                        {
                            if (m_trial.TrialPeriodExpired)
                            {
                                Log("StartClient:  Trial period expired");
                                return false;
                            }
                        }

                        // The device is opened under the name "Outlook"; only a successful open
                        // sets the status to Online.
                        if (m_client.OpenDevice("Outlook"))
                        {
                            Log("StartClient: Open Succeeded");
                            m_status = StatusCodes.Online;
                        }
                        else
                        {
                            m_status = StatusCodes.NoDevice;
                            Log("StartClient: Device Open Failed");
                        }
                    }
                    else
                    {
                        m_status = StatusCodes.ServerUnavailable;
                        Log("StartClient:  Not Connected");
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("Error starting CTI Client connection: " + ex.Message);
            }

            Log("StartClient:  Status result = " + m_status.ToString());

            // The result is derived from m_status, so callers and the monitor loop see the same
            // outcome.
            return (m_status == StatusCodes.Online);
        }

        /// <summary>
        /// Disconnect the application from the CygNET API Server
        /// </summary>
        internal void StopClient()
        {

            if (m_client != null)
            {
                // Does nothing when no client exists; m_status is not changed here.
                m_client.Shutdown();
            }

        }

        /// <summary>
        /// Update user interface to reflect the current state of the CTI connection
        /// </summary>
        internal void UpdateStatus()
        {
            try
            {
                if (mySettings.CtiEnabled)
                {
                    // Refreshes the selection-dependent UI first. The button mask is then None
                    // when no client exists, so EnableButtons receives no features.
                    SelectionChange(this, null);
                    TelephonyFeatures mask = TelephonyFeatures.None;

                    if (m_client != null)
                    {
                        mask = m_client.CurrentMask;
                    }

                    EnableButtons(mask);
                }
            }
            catch (System.Exception ex)
            {
                Log("Exception updating status: " + ex.Message);
            }

        }

        /// <summary>
        /// Get the User Extension number from the CygNET Telephony API
        /// </summary>
        /// <returns></returns>
        internal string GetCtiExtension(bool checkAsst)
        {
            // Returns the extension from the registry only if the matching telephony process is
            // running; otherwise it returns the empty string.
            string extension = string.Empty;
            try
            {
                string exeName = null;
                string keyName = string.Empty;
                RegistryKey extKey = null;
                bool found = false;

                // checkAsst selects the assistant program and key; otherwise the attendant pair is
                // used.
                if (checkAsst)
                {
                    keyName = ASST_KEY;
                    exeName = ASST_EXE;
                }
                else
                {
                    exeName = ATTD_EXE;
                    keyName = ATTD_KEY;
                }

                // Check if the telephony application is running
                try
                {
                    System.Diagnostics.Process[] plist = System.Diagnostics.Process.GetProcesses();

                    foreach (System.Diagnostics.Process p in plist)
                    {
                        // Process names are compared without case and without an extension.
                        if (string.Compare(p.ProcessName, exeName, true) == 0)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    Log("GetProcesses Exception.  May be security issue. " + ex.Message);
                    // When processes cannot be listed, the application is assumed to be running so
                    // the registry is still consulted.
                    found = true;
                }


                if (found)
                {
                    // The key is looked up under Software first and then directly under the
                    // current-user root.
                    extKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\" + keyName);
                    if (extKey == null)
                    {
                        extKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName);
                    }

                    if (extKey != null)
                    {
                        // A missing value yields the empty-string default.
                        extension = Convert.ToString(extKey.GetValue(EXTENSION, string.Empty));
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("GetCtiExtension Error: " + ex.Message);
            }
            return extension;
        }

        /// <summary>
        /// Show the screen pop preferences dialog and apply the chosen settings
        /// </summary>
        /// <param name="Ctrl">The command bar button that opened the dialog</param>
        internal void ShowPopupOptions(ADXCommandBarButton Ctrl)
        {
            try
            {
                frmPopPrefs frmPrefs = new frmPopPrefs();
                // The dialog is filled from mySettings and, when a client exists, from the
                // client's live pop flags.
                frmPrefs.CtiEnabled = mySettings.CtiEnabled;
                frmPrefs.AutoStartApplication = mySettings.AutoStart;

                if (m_client != null)
                {
                    frmPrefs.PopRinging = m_client.PopRinging;
                    frmPrefs.PopAnswer = m_client.PopAnswer;
                    // Pops count as disabled when neither ringing nor answer pops are set.
                    frmPrefs.PopDisabled = !m_client.PopRinging && !m_client.PopAnswer;
                    frmPrefs.PopAllCalls = m_client.PopAllCalls;
                    frmPrefs.PopExternal = m_client.PopExternal;

                    // The status text follows m_status: NoLicense also marks the trial as expired,
                    // Online shows on-line, and every other code shows offline.
                    if (m_status == StatusCodes.NoLicense)
                    {
                        frmPrefs.SetTrialExpired(true);
                        frmPrefs.SetStatus(Strings.GetString("OutlookTrialExpired"));
                    }
                    else if (m_status == StatusCodes.Online)
                    {
                        frmPrefs.SetStatus(Strings.GetString("OutlookOnLine"));
                    }
                    else
                    {
                        frmPrefs.SetStatus(Strings.GetString("OutlookOffline"));
                    }
                }

                frmPrefs.Text = Strings.Format(Strings.GetString("PopPrefsTitle"), m_appName);
                frmPrefs.ScreenPop = m_mapper;

                System.Windows.Forms.DialogResult result = frmPrefs.ShowDialog(null);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    if (mySettings.CtiEnabled != frmPrefs.CtiEnabled)
                    {
                        Log(String.Format("Show Popup Options:  Changed CtiEnabled from {0} to {1}", mySettings.CtiEnabled, frmPrefs.CtiEnabled));
                    }
                    mySettings.CtiEnabled = frmPrefs.CtiEnabled;
                    mySettings.AutoStart = frmPrefs.AutoStartApplication;

                    // FirstSpawn is only changed while it is still false, and becomes true only
                    // when the user asked to reinitialize and auto start is on.
                    if (m_client != null && !m_client.FirstSpawn)
                    {
                        m_client.FirstSpawn = frmPrefs.Reinitialize && mySettings.AutoStart;
                    }

                    mySettings.PopRinging = frmPrefs.PopRinging;
                    mySettings.PopAnswer = frmPrefs.PopAnswer;
                    mySettings.PopExternal = frmPrefs.PopExternal;

                    if (m_client != null)
                    {
                        m_client.PopRinging = frmPrefs.PopRinging;
                        m_client.PopAnswer = frmPrefs.PopAnswer;
                        m_client.PopAllCalls = frmPrefs.PopAllCalls;
                        m_client.PopExternal = frmPrefs.PopExternal;
                    }

                    // An empty or null folder from the dialog keeps the previously configured
                    // contact folder.
                    if ((frmPrefs.ContactFolder != null) && (frmPrefs.ContactFolder.Length > 0))
                    {
                        mySettings.ContactFolder = frmPrefs.ContactFolder;
                        m_mapper.SetFolder(mySettings.ContactFolder);
                    }

                    SaveSettings();
                    // Wakes the connection monitor so a changed CTI setting is acted on at once
                    // rather than after the current wait.
                    m_signal.Set();
                }
            }
            catch (System.Exception ex)
            {
                Log("Pop Preference Error: " + ex.Message);
            }
        }

        #endregion Private Methods
        #region Dialing Code
        /// <summary>
        /// Build and display the popup dialing context menu
        /// </summary>
        /// <param name="ctrl">The command bar button to trigger a dial</param>
        /// <param name="item">The contact item to present if present</param>
        internal void ShowPopup(ADXCommandBarButton ctrl, Outlook.ContactItem item)
        {
            try
            {
                // Either a null button or a null contact ends the call quietly after a log entry.
                if (ctrl == null)
                {
                    Log("ShowPopup:  Control is null");
                    return;
                }
                if (item == null)
                {
                    Log("ShowPopup:  Contact Item is null");
                    return;
                }

                if (curExplorer != null)
                {
                    LogUtil.Log("ShowPopup:  Current Window Pos = ({0}, {1})", curExplorer.Left, curExplorer.Top);
                }

                // The button's own position is the fallback location for the popup.
                System.Drawing.Point popupPoint = new System.Drawing.Point(ctrl.Left, ctrl.Top);

                try
                {
                    POINT cursorPoint = new POINT();
                    GetCursorPos(ref cursorPoint);
                    // A cursor position of (0, 0) is treated as a failed lookup, so the button
                    // position is kept.
                    if ((cursorPoint.X != 0) || (cursorPoint.Y != 0))
                    {
                        popupPoint.X = cursorPoint.X;
                        popupPoint.Y = cursorPoint.Y;
                    }
                }
                catch (System.Exception exCur)
                {
                    LogUtil.Log("ShowPopup GetCursorPos Error: {0}", exCur.Message);
                }

                LogUtil.Log("Show Popup At ({0}, {1}) for {2})", popupPoint.X, popupPoint.Y,
                    item.FullNameAndCompany);

                System.Windows.Forms.ContextMenu popupMenu = new System.Windows.Forms.ContextMenu();

                System.Windows.Forms.MenuItem menuItem;
                // A menu entry is added only for each non-empty number on the contact. The Tag
                // holds DIAL_PREFIX followed by the number for mnuItem_Click, and each entry is
                // enabled only while the client can dial.
                if ((item.PrimaryTelephoneNumber != null) && (item.PrimaryTelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.PrimaryTelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }

                if ((item.BusinessTelephoneNumber != null) && (item.BusinessTelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.BusinessTelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }

                if ((item.HomeTelephoneNumber != null) && (item.HomeTelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.HomeTelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }


                if ((item.MobileTelephoneNumber != null) && (item.MobileTelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.MobileTelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }

                if ((item.Business2TelephoneNumber != null) && (item.Business2TelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.Business2TelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }


                if ((item.Home2TelephoneNumber != null) && (item.Home2TelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.Home2TelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }

                
                if ((item.CarTelephoneNumber != null) && (item.CarTelephoneNumber.Length > 0))
                {
                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.CarTelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }


                if ((item.OtherTelephoneNumber != null) && (item.OtherTelephoneNumber.Length > 0))
                {

                    menuItem = popupMenu.MenuItems.Add(Constants.Strings.Format(Constants.Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
                    menuItem.Click += new EventHandler(mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.OtherTelephoneNumber;
                    menuItem.Enabled = m_client.CanDial;
                }


                // A separator and an End Call entry follow the numbers; End Call is enabled only
                // while a call can be dropped.
                menuItem = popupMenu.MenuItems.Add("-");

                menuItem = popupMenu.MenuItems.Add(Strings.GetString("EndCall"));
                menuItem.Click += new EventHandler(EndCall_Click);
                menuItem.Enabled = m_client.CanDrop;

                // The button Tag picks the action for the chosen number: "2" conferences, "1"
                // transfers, and any other number dials. A non-numeric Tag makes Convert throw,
                // and that error is logged with no menu shown.
                if (String.IsNullOrEmpty(ctrl.Tag) == false)
                {
                    int ctrlTag = Convert.ToInt32(ctrl.Tag);
                    if (ctrlTag == 2)
                    {
                        m_action = CallAction.Conference;
                    }
                    else if (ctrlTag == 1)
                    {
                        m_action = CallAction.Transfer;
                    }
                    else
                    {
                        m_action = CallAction.Dial;
                    }
                }
                else
                {
					m_action = CallAction.Dial;
                }


                if (popupMenu.MenuItems.Count > 0)
                {
                    // popForm is moved to the target point and the menu is shown at its origin,
                    // which places the menu at the cursor or button location.
                    popForm.Show();
                    popForm.Left = popupPoint.X;
                    popForm.Top = popupPoint.Y;
                    popupMenu.Show(popForm, new System.Drawing.Point(0, 0));
                }
            }
            catch (System.Exception exSh)
            {
                Log("Error Creating Popup: " + exSh.Message);
            }
        }

        #endregion Dialing Code
    }
}
