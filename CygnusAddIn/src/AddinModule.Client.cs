/*
 * Links Outlook ribbon and command-bar clicks to the CTI client and runs the connection monitor
 * that keeps that client online. Ribbon buttons turn their Tag into an action string taken from
 * m_tagList or m_inspTagList and pass it to ProcessClick. Dial, transfer and conference buttons
 * open a popup for the selected explorer item or the open contact. Flags and product details are
 * read from INI files, and user settings from AddinSettings.xml, so LoadSettings must run before
 * ConnectMonitor, which reads mySettings straight away. ConnectMonitor and ShowPopupOptions share
 * m_status, mySettings, m_client and m_signal; saving options sets m_signal so the monitor
 * reconnects without waiting out its timeout.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using AddinExpress.MSO;

using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Win32;
using WinUtils;
using ElriNia;

using PresenceCommon;
using Localization;
using TorvoTix.UdpEvent;

namespace CygnusAddIn
{
	public partial class AddinModule : ADXAddinModule
	{
    #region Events
    #region Ribbon Events
    // Main Tab
    private void adxRBSettings_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      Log("RBSettings_OnClick");
      // ShowPopupOptions never reads its argument, so this ribbon button opens the same options
      // dialog as the Pops toolbar button.
      ShowPopupOptions(adxBtnPops);
    }

    private void OnAboutClick(object sender, IRibbonControl control, bool pressed)
    {
      // Reuses the about-dialog handler; that handler ignores its sender.
      btnPresenceCaltetix_Click(btnPresenceCaltetix);
    }

    private void adxRBDrop_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      try
      {
        // The drop is tried only when a client exists and reports that a call can be dropped.
        // Failures are logged and not passed back to the ribbon.
        if ((m_client != null) && (m_client.CanDrop))
        {
          m_client.Drop();
        }
      }
      catch (Exception ex)
      {
        Log("RBDrop_OnClick Error: " + ex.Message);
      }
    }

    private void OnRBtnClick(object sender, IRibbonControl control, bool pressed)
    {
      try
      {
        if (sender is ADXRibbonButton)
        {
          string action;
          ADXRibbonButton el = sender as ADXRibbonButton;
          // Tag is an index into m_tagList. For example, Tag 3 with five entries runs
          // m_tagList[3], while Tag 5 or more is logged and ignored.
          if (el.Tag < m_tagList.Count)
          {
            action = m_tagList[el.Tag];
            Log(string.Format("OnRBtnClick {0}: {1}", el.Caption, action));
            ProcessClick(action);
          }
          else
          {
            Log(string.Format("OnRBtnClick {0} is beyond tag list count {1}", el.Caption, m_tagList.Count));
          }
        }
        else
        {
          // Only ADXRibbonButton senders carry the Tag used for the lookup; any other control is
          // only logged.
          Log("OnRBtnClick: Unexpected control " + sender.GetType().ToString());
        }
      }
      catch (Exception ex)
      {
        Log("OnRBtnClick Error: " + ex.Message);
        Log(ex.StackTrace);
      }
    }

    private void adxBtnSpeed_Click(object sender)
    {
      // All speed-dial handling is left to DoSpeedClick.
      DoSpeedClick(sender);
    }

    // Inspector tab
    private void OnInspectorBtnClick(object sender, IRibbonControl control, bool pressed)
    {
      try
      {
        // Inspector ribbon buttons use the same index scheme, but look up their action in the
        // separate m_inspTagList.
        if (sender is ADXRibbonButton)
        {
          string action;
          ADXRibbonButton el = sender as ADXRibbonButton;
          if (el.Tag < m_inspTagList.Count)
          {
            action = m_inspTagList[el.Tag];
            Log(string.Format("OnInspectorBtnClick {0}: {1}", el.Caption, action));
            ProcessClick(action);
          }
          else
          {
            Log(string.Format("OnInspectorBtnClick {0} is beyond inspector tag list count {1}", el.Caption, m_inspTagList.Count));
          }
        }
        else
        {
          Log("OnInspectorBtnClick: Unexpected control " + sender.GetType().ToString());
        }
      }
      catch (Exception ex)
      {
        Log("OnInspectorBtnClick Error: " + ex.Message);
        Log(ex.StackTrace);
      }
    }

    private void RBtnCaltetix_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      btnPresenceCaltetix_Click(sender);
    }

    private void RBtnSetPresence_OnClick(object sender, IRibbonControl control, bool pressed)
    {
      btnSetPresence_Click(sender);
    }

    #endregion

    #endregion

    [ComRegisterFunction]
    public static void AddinRegister(Type t)
    {
      // Runs when the assembly is registered for COM and hands the Outlook add-in registration to
      // the ADX base class.
      ADXRegister(t);
    }

    [ComUnregisterFunction]
    public static void AddinUnregister(Type t)
    {
      // The matching unregistration hook, also handled by the base class.
      ADXUnregister(t);
    }

    public override void UninstallControls()
    {
      base.UninstallControls();
    }

    public override IContainer GetContainer()
    {
      // The container is created on first request, so callers always get a usable container.
      if (components == null)
        components = new Container();
      return components;
    }

    #region Accessors
    public Outlook._Application OutlookApp
    {
      // Uses an "as" cast, so this is null when the host is not an Outlook application.
      get { return HostApplication as Outlook._Application; }
    }
    #endregion

    #region Event Handlers
    private void adxBtnMainConf_Click(object sender)
    {
      // Does nothing until a selection in the explorer has set curExpItem.
      if (curExpItem != null)
      {
        ShowPopup(adxBtnMainConf, curExpItem);
      }
    }

    private void adxBtnMainTransfer_Click(object sender)
    {
      if (curExpItem != null)
      {
        ShowPopup(adxBtnMainTransfer, curExpItem);
      }
    }

    private void adxBtnMainDial_Click(object sender)
    {
      if (curExpItem != null)
      {
        ShowPopup(adxBtnMainDial, curExpItem);
      }
    }

    private void adxBtnInspectorDial_Click(object sender)
    {
      // Expects an inspector to be active. The popup opens only for contact items; other item
      // types fall through to the release of COM references.
      Outlook.Inspector insp = OutlookApp.ActiveInspector();
      object item = insp.CurrentItem;
      if (item is Outlook.ContactItem)
      {
        Outlook.ContactItem ci = (Outlook.ContactItem)item;
        ShowPopup(adxBtnInspectorDial, ci);
      }

      if (item != null)
      {
        // The item and the inspector are released in that order on every path through the method.
        ReleaseObject(item);
      }

      ReleaseObject(insp);
    }

    private void adxBtnInspectorConf_Click(object sender)
    {
      // Same pattern as inspector dial, anchored to the conference button.
      Outlook.Inspector insp = OutlookApp.ActiveInspector();
      object item = insp.CurrentItem;
      if (item is Outlook.ContactItem)
      {
        Outlook.ContactItem ci = (Outlook.ContactItem)item;
        ShowPopup(adxBtnInspectorConf, ci);
      }

      if (item != null)
      {
        ReleaseObject(item);
      }

      ReleaseObject(insp);
    }

    private void adxBtnInspectorTransfer_Click(object sender)
    {
      // Same pattern as inspector dial, anchored to the transfer button.
      Outlook.Inspector insp = OutlookApp.ActiveInspector();
      object item = insp.CurrentItem;
      if (item is Outlook.ContactItem)
      {
        Outlook.ContactItem ci = (Outlook.ContactItem)item;
        ShowPopup(adxBtnInspectorTransfer, ci);
      }

      if (item != null)
      {
        ReleaseObject(item);
      }

      ReleaseObject(insp);
    }

    private void adxBtnMainCaltetix_Click(object sender)
    {
      // Opens the same options dialog as the Pops button.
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
        string license = string.Empty;
        license = m_client.GetLicenseString();

        string suiteName = Constants.Strings.GetString("AppName_US");
        // The Japan edition takes priority over the type B name; if neither flag is set, the US
        // suite name stays.
        if (m_client.IsJapan)
        {
          suiteName = Constants.Strings.GetString("AppName_JP");
        }
        else if (m_client.IsTypeB)
        {
          suiteName = Constants.Strings.GetString("AppName_B");
        }

        Assembly asm = Assembly.GetExecutingAssembly();
        // The version shown in the About box is the add-in assembly version.
        string ver = asm.GetName().Version.ToString();

        Icon icon = null;
        try
        {
          string[] names = asm.GetManifestResourceNames();
          // Writes every embedded resource name to console output before the icon is loaded.
          for (int i = 0; i < names.Length; i++)
          {
            Console.WriteLine("Resource: {0}", names[i]);
          }
          // If the icon resource is missing or cannot be read, the error is logged and the dialog
          // opens with a null icon.
          Stream stream = asm.GetManifestResourceStream("CygnusAddIn.Console.ico");
          icon = new Icon(stream);
        }
        catch (Exception ex)
        {
          Log("Load Icon Error: " + ex.Message);
        }

        frmAbout about = new frmAbout(icon, suiteName, ver, license);
        // The current-extension line is added only when the client reports a non-empty extension.
        if (m_client.CurrentExtension.Length > 0)
        {
          about.ExtraString = string.Format(Constants.Strings.GetString("CurrentExtension"), m_client.CurrentExtension);
        }
        about.ShowDialog();
      }
      catch (Exception ex)
      {
        Log("Form1.mnuHlpAbout_Click: " + ex.Message);
      }
    }

    private void btnSetPresence_Click(object sender)
    {
      try
      {
        // The inspector is cached on first use, so later clicks work on the same inspector.
        if (curInspector == null)
        {
          curInspector = OutlookApp.ActiveInspector();
        }

        // The "as" cast gives null for non-appointment items, which skips all presence editing
        // below.
        Outlook.AppointmentItem ai = curInspector.CurrentItem as Outlook.AppointmentItem;
        currentAppt = ai;
        if (currentAppt != null)
        {
          // Each inspector gets one schedule item, kept in m_apptXref under the inspector key so
          // later clicks in that window reuse it.
          if (curScheduleItem == null)
          {
            curScheduleItem = new PresenceScheduleItem();
            // Store in cross reference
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

          if (curScheduleItem != null)
          {
            PresenceScheduleItem ps = curScheduleItem;
            // The appointment's fields seed the presence editor. Body goes into Note but is not
            // copied back to the appointment afterwards.
            ps.StartTime = currentAppt.Start;
            ps.ReturnTime = currentAppt.End;
            ps.Title = currentAppt.Subject;
            ps.Note = currentAppt.Body;
            ps.Location = currentAppt.Location;
            // Changes are applied only when the presence editor reports success.
            if (m_client.EditScheduledItem(ps))
            {
              if (curScheduleItem == null)
              {
                curScheduleItem = ps;
              }

              // The numeric status value is used directly as the button's image index.
              btnPresenceState.Image = (int)curScheduleItem.Status;
              btnPresenceState.Caption = m_client.GetPresenceStateString(curScheduleItem.Status);
              btnPresenceState.TooltipText = String.Empty;
              if (ps.ForwardMode == PresenceForwardMode.ForwardImmediate)
              {
                // The forwarding tooltip needs a number. If a name is present and differs from the
                // number, the whole contact method's text is shown; if the name equals the number,
                // the number is shown once.
                if ((ps.ContactMethod != null) && !String.IsNullOrEmpty(ps.ContactMethod.Number))
                {
                  if (!String.IsNullOrEmpty(ps.ContactMethod.Name) && !ps.ContactMethod.Name.Equals(ps.ContactMethod.Number))
                  {
                    btnPresenceState.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("PresenceFwdTo"), ps.ContactMethod.ToString());
                  }
                  else
                  {
                    btnPresenceState.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("PresenceFwdTo"), ps.ContactMethod.Number);
                  }
                }
              }
              else if (ps.ForwardMode == PresenceForwardMode.DoNotDisturb)
              {
                btnPresenceState.TooltipText = Constants.Strings.GetString("DoNotDisturb");
              }

              // Edited times, title and location are written back so the appointment matches the
              // presence schedule.
              currentAppt.Start = ps.StartTime;
              currentAppt.End = ps.ReturnTime;
              currentAppt.Subject = ps.Title;
              currentAppt.Location = ps.Location;
              // Ribbon update
              RBtnPresenceState.Image = btnPresenceState.Image;
              RBtnPresenceState.Caption = btnPresenceState.Caption;
              RBtnPresenceState.ScreenTip = btnPresenceState.TooltipText;
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log("btnSetPresence_Click Error: " + ex.Message);
      }
    }
    #endregion

    #region Support functions
    public static void Log(string msg)
    {
      // A static wrapper so any class can log through the shared log.
      LogUtil.Log(msg);
    }

    internal bool CanDial
    {
      get
      {
        // Each capability is false while there is no client, whatever the client would report.
        return ((m_client != null) && m_client.CanDial);
      }
    }

    internal bool CanTransfer
    {
      get
      {
        return ((m_client != null) && m_client.CanTransfer);
      }
    }

    internal bool CanConference
    {
      get
      {
        return ((m_client != null) && m_client.CanConference);
      }
    }

    /// <summary>
    /// Reads the trial flag from m_settings, which is a different object from the user settings in
    /// mySettings.
    /// </summary>
    internal bool IsTrialMode { get { return m_settings.TrialMode; } }

    internal bool IsOnline { get { return m_status == StatusCodes.Online; } }

    internal bool HasRemote
    {
      get
      {
        bool bRet = false;
        if (m_client != null)
        {
          // True only when a client exists and its m_remote field is set.
          bRet = (m_client.m_remote != null);
        }

        return bRet;
      }
    }

    /// <summary>
    /// Load Flags
    /// </summary>
    internal void LoadFlags()
    {
      try
      {
        // If AddinFlags.ini is missing, every flag keeps its current value. Keys missing from the
        // file default to true.
        string path = Path.Combine(workPath, "AddinFlags.ini");
        if (File.Exists(path))
        {
          IniFile iFile = new IniFile(path);

          m_explorerEnabled = iFile.ReadBoolean("Flags", "ExplorerEvents", true);
          m_inspEnabled = iFile.ReadBoolean("Flags", "InspectorEvents", true);
          m_menuEnabled = iFile.ReadBoolean("Flags", "ContextMenu", true);
          m_itemsEnabled = iFile.ReadBoolean("Flags", "ItemEvents", true);
          m_mainEnabled = iFile.ReadBoolean("Flags", "MainEvents", true);
          m_popEnabled = iFile.ReadBoolean("Flags", "PopEnabled", true);
          m_connectEnabled = iFile.ReadBoolean("Flags", "ConnectEnabled", true);
          m_allowPresence = iFile.ReadBoolean("Flags", "AllowPresence", true);
        }
      }
      catch (Exception ex)
      {
        Log("LoadFlags Error: " + ex.Message);
      }
    }

    internal string ManufacturerName
    {
      get
      {
        // The config file is read again on every access, falling back to SUITE_NAME when the file
        // or key is missing.
        string path = Path.Combine(appPath, CONFIG_FILE);
        string man = SUITE_NAME;
        if (File.Exists(path))
        {
          IniFile iFile = new IniFile(path);

          man = iFile.ReadString("Settings", "Manufacturer", SUITE_NAME);
        }
        return man;
      }
    }

    internal string ProductName
    {
      get
      {
        // Works like ManufacturerName, but falls back to APP_NAME.
        string path = Path.Combine(appPath, CONFIG_FILE);
        string man = APP_NAME;
        if (File.Exists(path))
        {
          IniFile iFile = new IniFile(path);

          man = iFile.ReadString("Settings", "Product", APP_NAME);
        }
        return man;
      }
    }

    internal string PbxType
    {
      get
      {
        string path = Path.Combine(appPath, CONFIG_FILE);
        string pType = DEFAULT_PBX;

        // A missing config file leaves DEFAULT_PBX in place and is logged.
        if (File.Exists(path))
        {
          IniFile iFile = new IniFile(path);
          // Load PBX Type
          pType = iFile.ReadString("Connection", "PbxType", DEFAULT_PBX);
        }
        else
        {
          AddinModule.Log("AddinModule Unable to locate Config file " + path);
        }

        // This getter also updates m_curPbx. A string that does not parse as an ElriNia.PbxType
        // name is ignored, so m_curPbx keeps its earlier value.
        try
        {
          m_curPbx = (ElriNia.PbxType)Enum.Parse(typeof(ElriNia.PbxType), pType);
        }
        catch
        {
        }
        return pType;
      }
    }

    internal bool UseSoap
    {
      get
      {
        bool iRet = false;
        string path = Path.Combine(appPath, CONFIG_FILE);
        if (File.Exists(path))
        {
          IniFile iFile = new IniFile(path);
          // SOAP is off unless the config file sets it.
          iRet = iFile.ReadBoolean("Connection", "UseSoap", false);
        }
        return iRet;
      }
    }

    internal ElriNia.PbxType CurrentPbx
    {
      get
      {
        // Reflects the config only after the PbxType getter has been read.
        return m_curPbx;
      }
    }

    /// <summary>
    /// Load Client Settings
    /// </summary>
    internal void LoadSettings()
    {
      try
      {
        string path = Path.Combine(workPath, "AddinSettings.xml");
        mySettings = null;
        // If deserialization fails, mySettings stays null and defaults are built below, as on a
        // first run.
        if (File.Exists(path))
        {
          try
          {
            XmlSerializer s = new XmlSerializer(typeof(AddinSettings));
            StreamReader r = File.OpenText(path);

            mySettings = s.Deserialize(r) as AddinSettings;
            r.Close();
            r.Dispose();
          }
          catch (Exception ex)
          {
            Log("AddInModule.LoadSettings XML Error: " + ex.Message);
            Log(ex.StackTrace);
          }
        }

        if (mySettings == null)
        {
          // If no settings created then this must be the first time the application is run.

          // SharedServices Support
          mySettings = new AddinSettings();
          // First run: shared services follow m_allowSS, but are turned off when CaltetixPhone.exe sits
          // in the application folder.
          mySettings.UseSharedServices = m_allowSS;
          
          string filePath = Path.Combine(appPath, "CaltetixPhone.exe");
          if (File.Exists(filePath))
          {
            mySettings.UseSharedServices = false;
          }
        }
        else
        {
          // Saved settings keep their shared-services choice only while m_allowSS allows it.
          if (!m_allowSS)
          {
            mySettings.UseSharedServices = false;
          }
        }

        if (m_client != null)
        {
          // Pass reference to client
          m_client.FirstSpawn = mySettings.AutoStart;
          m_client.Settings = mySettings;
        }
      }
      catch (Exception ex)
      {
        Log("AddInModule.LoadSettings Error: " + ex.Message);
      }
    }

    internal void SaveSettings()
    {
      try
      {
        // Now save the settings file
        Log("Save AddinSettings.xml");
        XmlSerializer s = new XmlSerializer(typeof(AddinSettings));
        string path = Path.Combine(workPath, "AddinSettings.xml");
        // CreateText creates the file or truncates an existing one, so the whole settings object
        // is written each time.
        StreamWriter w = File.CreateText(path);

        s.Serialize(w, mySettings);
        w.Close();
        w.Dispose();
      }
      catch (Exception ex)
      {
        Log("SaveSettings Error: " + ex.Message);
      }
    }

    internal void ConnectMonitor()
    {
      // bRet records whether the connection is treated as up during the current pass.
      bool bRet;
      int retryCount = 0;
      int idleTimeout = 5000;
      Log(string.Format("ConnectMonitor Starting with CTI Enabled = {0}", mySettings.CtiEnabled));

      // Always starts Offline, so the first pass tries to connect when CTI is enabled.
      m_status = StatusCodes.Offline;
      while (true)
      {
        try
        {
          bRet = true;

          // An Online status is downgraded to Offline if the client is gone, has lost call
          // control, or its application is inactive without shared services.
          if (m_status != StatusCodes.Online)
          {
            bRet = false;
          }
          else if ((m_client == null) || !m_client.HasCallControl ||
              (!m_client.ApplicationActive() && !mySettings.UseSharedServices))
          {
            bRet = false;
            m_status = StatusCodes.Offline;
          }

          if (!bRet && mySettings.CtiEnabled)
          {
            // retryCount limits logging: messages appear only when it is 0. After a failure it is
            // set to 100 and counts down, so one log line covers every 100 failed attempts.
            if( retryCount == 0 )
              Log("Attempting Server Connection");

            if (m_client != null)
            {
              // A connection is tried only if the client application is running, shared services
              // are on, or a first spawn is pending.
              if (m_client.ApplicationActive() || mySettings.UseSharedServices || m_client.FirstSpawn)
              {
                if (StartClient())
                {
                  Log("StartClient succeeded for Extension " + m_client.CurrentDevice.Number);
                  bRet = true;
                  retryCount = 0;
                  // Each successful connection saves the settings.
                  SaveSettings();
                }
                else
                {
                  if( retryCount == 0 )
                  {
                    Log("StartClient Failed with status = " + m_status.ToString());
                    retryCount = 100;
                  }
                  retryCount--;
                }
              }
              else
              {
                // While waiting for the client application, the wait grows from 5 s to 20 s and
                // stays at 20 s for the rest of the loop.
                idleTimeout = 20000;
                if( retryCount == 0 )
                  retryCount = 100;
                retryCount--;
              }
            }
          }
          else if (bRet && !mySettings.CtiEnabled)
          {
            // Disconnect if not connecting
            Log("ConnectMonitor disconnect due to CTI disable");
            // CTI was switched off while connected, so the client is shut down.
            m_status = StatusCodes.Offline;
            m_client.Shutdown();
            bRet = false;
          }

          
          // Make sure we are still licensed
          if (bRet && m_settings.TrialMode)
          {
            // An expired trial sets NoLicense, which the options dialog shows as trial expired.
            if (m_trial.TrialPeriodExpired)
            {
              m_status = StatusCodes.NoLicense; // No reconnect
            }
          }
        
          // Update status window
          SendMessage(AddinModule.MSG_STATUS, IntPtr.Zero, IntPtr.Zero);
          // Wait lightly so we are responsive to events coming in
          m_signal.WaitOne(idleTimeout, false);
          // Pumps pending window messages on this thread between passes.
          Application.DoEvents();
        }
        catch( ThreadAbortException exTA )
        {
          Log("ConnectMonitor Thread Aborted " + exTA.Message);
          // Aborting the thread is the only way out of the loop.
          break;
        }
        catch (Exception ex)
        {
          Log("ConnectMonitor Error: " + ex.Message);
          Log(ex.StackTrace);

          // Waits before retrying after any other error, so a repeating fault does not spin the
          // loop.
          m_signal.WaitOne(idleTimeout, false);
        }
      }
      Log("ConnectMonitor Exiting");
    }

    /// <summary>
    /// Start the CTI Client
    /// </summary>
    internal bool StartClient()
    {
      string compname = null;

      // Default
      m_status = StatusCodes.UnknownError;
      try
      {
        if (m_client != null)
        {
          // A pending first spawn forces Initialize even when the client is already connected.
          if (!m_client.IsConnected || m_client.FirstSpawn)
          {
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

          if (m_client.IsConnected && !m_client.IsSuspended)
          {
            Log("StartClient:  IsConnected.  Checking license mode");
            m_trialMode = m_settings.TrialMode;
            // An expired trial returns false with the status still UnknownError.
            if (m_trialMode && m_trial.TrialPeriodExpired)
            {
              Log("StartClient:  Trial period expired");
              return false;
            }

            // Open Device
            compname = String.Format("{0}/{1}/{2}", Environment.MachineName, Environment.UserName, "Outlook");

            if (m_client.OpenDevice(compname))
            {
              Log("StartClient: Open Succeeded");
              m_status = StatusCodes.Online;
              if (m_client.PresenceAllowed)
              {
                SendMessage(MSG_PRESENCE, IntPtr.Zero, IntPtr.Zero);
              }
              // Treat it like a post advise so the inspectors can scan and display the join button
              SendMessage(MSG_OPEN, IntPtr.Zero, IntPtr.Zero);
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
      catch (Exception e)
      {
        // Handle client app connection problems
        Log("Error starting CTI Client connection: " + e.Message);
      }

      Log("StartClient:  Status result = " + m_status.ToString());
      // Only an Online result counts as success; NoDevice, ServerUnavailable and UnknownError all
      // return false.
      return (m_status == StatusCodes.Online);
    }

    /// <summary>
    /// Stop the CTI Client
    /// </summary>
    internal void StopClient()
    {
      if (m_client != null)
      {
        // With no client this does nothing.
        m_client.Shutdown();
      }
    }

    /// <summary>
    /// Update status indicators on Addin
    /// </summary>
    internal void UpdateStatus()
    {
      try
      {
        // Nothing is refreshed while CTI is disabled.
        if (mySettings.CtiEnabled)
        {
          SelectionChange(this, null);

          // With no client the mask stays 0, so EnableButtons receives an empty feature set.
          ElriNia.TelephonyFeatures mask = 0;
          if (m_client != null)
          {
            mask = m_client.CurrentMask;
          }
          EnableButtons(mask);
        }
      }
      catch (Exception ex)
      {
        Log("Exception updating status: " + ex.Message);
      }
    }

    internal string GetCtiExtension(bool checkAsst)
    {
      string ext = string.Empty;
      try
      {
        // Make sure Asst is active since it's settings power the link
        string etype = null;
        string root = null;
        RegistryKey key = null;
        bool bRun = false;

        // checkAsst selects the assistant's process and registry key; otherwise the attendant's
        // are used.
        if (checkAsst)
        {
          root = ASST_KEY;
          etype = ASST_EXE;
        }
        else
        {
          etype = ATTD_EXE;
          root = ATTD_KEY;
        }

        try
        {
          foreach (Process p in Process.GetProcesses())
          {
            // Process names are compared case-insensitively.
            if (String.Compare(p.ProcessName, etype, true) == 0)
            {
              bRun = true;
              break;
            }
          }
        }
        catch (Exception ex)
        {
          Log("GetProcesses Exception.  May be security issue. " + ex.Message);
          // Treat as running since this forces check below
          bRun = true;
        }

        if (bRun)
        {
  
          // The key is looked up under HKCU\Software first, then directly under HKCU.
          key = Registry.CurrentUser.OpenSubKey("Software\\" + root);
          if (key == null)
          {
            key = Registry.CurrentUser.OpenSubKey(root);
          }

          if (key != null)
          {
            // Returns an empty string when the process is not running, the key is missing, or the
            // value is missing.
            ext = Convert.ToString(key.GetValue(EXTENSION, String.Empty));
          }
        }
      }
      catch (Exception ex)
      {
        Log("GetCtiExtension Error: " + ex.Message);
      }
      return ext;
    }

    internal void ShowPopupOptions(ADXCommandBarButton Ctrl)
    {
      try
      {
        frmPopPrefs myOptions = new frmPopPrefs();
        myOptions.CtiEnabled = mySettings.CtiEnabled;
        myOptions.AutoStartApplication = mySettings.AutoStart;
        // Pop, server, extension and hotkey fields are filled only when a client exists.
        if (m_client != null)
        {
          myOptions.PopRinging = mySettings.PopRinging;
          myOptions.PopAnswer = mySettings.PopAnswer;
          myOptions.PopDisabled = (!mySettings.PopRinging && !mySettings.PopAnswer);
          myOptions.PopAllCalls = mySettings.PopAllCalls;
          myOptions.PopExternal = mySettings.PopExternal;
          myOptions.Extension = mySettings.Extension;
          myOptions.ServerName = mySettings.Server;
          myOptions.ServerPort = mySettings.Port;
          myOptions.UseSharedServices = mySettings.UseSharedServices;
          myOptions.CurrentHotkey = mySettings.DialHotkey;
          myOptions.EnableHighlightDial = mySettings.EnableHighlightDial;
          myOptions.CtiClient = m_client;
          // The status line shows trial expired for NoLicense, online for Online, and offline for
          // every other status.
          if (m_status == StatusCodes.NoLicense)
          {
            myOptions.SetTrialExpired(true);
            myOptions.SetStatus(Constants.Strings.GetString("OutlookTrialExpired"));
          }
          else if (m_status == StatusCodes.Online)
          {
            myOptions.SetStatus(Constants.Strings.GetString("OutlookOnLine"));
          }
          else
          {
            myOptions.SetStatus(Constants.Strings.GetString("OutlookOffline"));
          }
        }
        myOptions.Text = Constants.Strings.Format(Constants.Strings.GetString("PopPrefsTitle"), m_appName);
        myOptions.ScreenPop = m_mapper;

        // The shared-services option is hidden when m_allowSS is false.
        if (!m_allowSS)
        {
          myOptions.HideSharedServices();
        }

        DialogResult frmResult = myOptions.ShowDialog(null);

        if (frmResult == DialogResult.OK)
        {
          // bNeedInit marks changes that need the client to reconnect; bAgain marks highlight-dial
          // changes.
          bool bNeedInit = false;
          bool bAgain = false;
          if( mySettings.CtiEnabled != myOptions.CtiEnabled )
          {
            Log( string.Format("Show Popup Options:  Changed CtiEnabled from {0} to {1}",
              mySettings.CtiEnabled, myOptions.CtiEnabled) );
            bNeedInit = true;
          }
          mySettings.AutoStart = myOptions.AutoStartApplication;
          mySettings.CtiEnabled = myOptions.CtiEnabled;
          // An existing first-spawn request is kept; otherwise one is set only if the dialog asks
          // to reinitialize and AutoStart is on.
          if ((m_client != null) && !m_client.FirstSpawn)
          {
            m_client.FirstSpawn = myOptions.Reinitialize && mySettings.AutoStart;
          }

          // Update popups
          mySettings.PopRinging = myOptions.PopRinging;
          mySettings.PopAnswer = myOptions.PopAnswer;
          mySettings.PopExternal = myOptions.PopExternal;
          mySettings.PopAllCalls = myOptions.PopAllCalls;

          // Update Highlight-to-dial
          if (mySettings.EnableHighlightDial != myOptions.EnableHighlightDial || mySettings.DialHotkey != myOptions.CurrentHotkey)
          {
            mySettings.EnableHighlightDial = myOptions.EnableHighlightDial;
            mySettings.DialHotkey = myOptions.CurrentHotkey;
            bAgain = true;
          }

          if (m_client != null)
          {
            if (myOptions.UseSharedServices != mySettings.UseSharedServices)
            {
              mySettings.UseSharedServices = myOptions.UseSharedServices;
              bNeedInit = true;
            }
            // Extension, server and port are compared case-insensitively, so "SERVER1" versus
            // "server1" does not force a reconnect.
            if (String.Compare(mySettings.Extension, myOptions.Extension, true) != 0)
            {
              mySettings.Extension = myOptions.Extension;
              bNeedInit = true;
            }
            if (String.Compare(mySettings.Server, myOptions.ServerName, true) != 0)
            {
              bNeedInit = true;
              mySettings.Server = myOptions.ServerName;
            }
            if (String.Compare(mySettings.Port, myOptions.ServerPort, true) != 0)
            {
              bNeedInit = true;
              mySettings.Port = myOptions.ServerPort;
            }

            if (bNeedInit)
            {
              // The client is shut down with first spawn set, so the monitor's next pass runs
              // Initialize again with the new settings.
              m_client.FirstSpawn = true;
              m_client.Shutdown();
            }

            if (bAgain)
            {
              m_client.StopHighlightDial();
              m_client.StartHighlightDial();
            }
          }

          // A null or empty contact folder leaves the current folder unchanged.
          if (myOptions.ContactFolder != null && myOptions.ContactFolder.Length > 0)
          {
            mySettings.ContactFolder = myOptions.ContactFolder;
            m_mapper.SetFolder(mySettings.ContactFolder);
          }
          SaveSettings();
          // Wakes ConnectMonitor at once so the new settings take effect without waiting out the
          // idle timeout.
          m_signal.Set();
        }
      }
      catch (Exception ex)
      {
        // Pop Preference Error
        Log("Pop Preference Error: " + ex.Message);
      }
    }
    #endregion
  }
}
