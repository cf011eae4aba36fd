/*
 * Drives an agent's ACD controls and live monitor windows. The constructor and Start derive the
 * available buttons from the provider's command flags and the settings. The Can* properties
 * combine those flags with the current agent state, and the login and state methods pass straight
 * to the client's provider. Start launches a background thread running RefreshProc, which connects
 * to a remote IVisionService over .NET Remoting (HTTP first, then TCP) and then polls the agent
 * and queue state tables. Each poll swaps the tables under tableLock, rebuilds DataMessage
 * snapshots from the DisplayMessage layouts and pushes them to any open monitor window, while row
 * selections persist as XML under the common application data folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using ElriNia;
using TorvoTix.UdpEvent;
using TorvoTix.Directory;
using CtiClientCommon;
using Vision.Data;
using Constants;
using LogUtil = TorvoTix.UdpEvent.LogUtil;

namespace AcdClient
{
  public class AcdConnection : IAcdConnection
  {
    #region Constants
    /// <summary>
    /// Subfolder under CommonApplicationData where LoadAgentMonitor, LoadQueueMonitor and
    /// SaveMessages read and write the layout XML files.
    /// </summary>
    private const string DATA_PATH = "LorvoNix\\PC Phone";
    /// <summary>
    /// Object URI appended to the server address in Connect to form the remote service path.
    /// </summary>
    private const string SERVER_URI = "VisionService";
    /// <summary>
    /// Names of the server tables requested on connect and on each poll; index 0 is matched as the
    /// agent table and index 1 as the queue table, so the order matters.
    /// </summary>
    internal static string[] tableNames = { "Agent State",
                                             "Queue State" };
    /// <summary>
    /// Filter tables used by SelectRows; a returned table matches when one of these names ends with
    /// its TableName, e.g. "Filters/Agent Details" matches a table named "Agent Details".
    /// </summary>
    internal static string[] filterNames = { "Filters/Agent Details",
                                             "Filters/Group Details" };
    /// <summary>
    /// Column positions in the agent state table; Initialize and BuildAgentMessage index by them,
    /// so they must follow the server's column order.
    /// </summary>
    private const int AGENT_NAME_COL = 0;
    private const int AGENT_ID_COL = 1;
    private const int AGENT_LOGIN_COL = 2;
    private const int AGENT_STATE_COL = 3;
    private const int AGENT_TIME_COL = 4;
    private const int AGENT_CALLER_COL = 5;
    private const int AGENT_ENABLED_COL = 3;
    /// <summary>
    /// Column positions in the queue state table, used by Initialize to build the default queue
    /// layout.
    /// </summary>
    private const int QUEUE_NAME_COL = 0;
    private const int QUEUE_ID_COL = 1;
    private const int QUEUE_STATE_COL = 2;
    private const int QUEUE_AGENTS_COL = 3;
    private const int QUEUE_IDLE_COL = 4;
    private const int QUEUE_BUSY_COL = 5;
    private const int QUEUE_CALLS_COL = 6;
    private const int QUEUE_LONG_COL = 7;
    private const int GROUP_ENABLE_COL = 2;
    #endregion; // Constants

    #region Constructors
    /// <summary>
    /// Nodeless Constructor -- use other parameterized constructor instead
    /// </summary>
    public AcdConnection()
    {
      m_client = null;
      m_settings = null;
    }

    /// <summary>
    /// Full constructor
    /// </summary>
    public AcdConnection(ICtiClient owner, AcdSettings settings)
    {
      m_settings = settings;
      m_client = owner;
      // Defaults to logged out with no buttons when the client has no provider, which makes every
      // Can* property return false.
      m_currentState = AcdAgentStates.Out;
      m_buttons = AcdButtons.None;
      if (m_client.Provider != null)
      {
        m_currentState = m_client.Provider.AcdState;
        m_buttons = m_client.Provider.AcdCommands;
      }
      // Each m_has flag needs both the enabled setting and the matching bit in the provider's
      // command flags; e.g. flags Login|OffDuty with an enabled setting give login and rest but no
      // wrap or emergency. Start recomputes the same flags later.
      m_enabled = settings.IsEnabled;
      m_hasLogin = m_enabled && ((m_buttons & AcdButtons.Login) == AcdButtons.Login);
      m_hasRest = m_enabled && ((m_buttons & AcdButtons.OffDuty) == AcdButtons.OffDuty);
      m_hasWrap = m_enabled && ((m_buttons & AcdButtons.Wrapup) == AcdButtons.Wrapup);
      m_hasEmg = m_enabled && ((m_buttons & AcdButtons.Emergency) == AcdButtons.Emergency);
    }
    #endregion; // Constructors

    #region Properties
    public bool CanLogin
    {
      get
      {
        // In AIC mode login stays available while already logged in, so the agent can log in again
        // with a different code; otherwise login is offered only from the Out state.
        return m_hasLogin && ((m_currentState == AcdAgentStates.Out) || m_settings.AicEnabled);
      }
    }
    public bool CanLogout
    {
      get
      {
        return m_hasLogin && (m_currentState != AcdAgentStates.Out);
      }
    }
    public bool CanReady
    {
      get
      {
        // Ready and rest both depend on the OffDuty-derived flag and on the agent not being Out.
        return m_hasRest && (m_currentState != AcdAgentStates.Out);
      }
    }
    public bool CanRest
    {
      get
      {
        return m_hasRest && (m_currentState != AcdAgentStates.Out);
      }
    }
    public bool CanWrap
    {
      get
      {
        return m_hasWrap && (m_currentState != AcdAgentStates.Out);
      }
    }
    public bool CanEmergency
    {
      get
      {
        // Emergency is offered only while busy or already in emergency, where PushEmergency turns
        // it off again.
        return m_hasEmg && ((m_currentState == AcdAgentStates.Busy) || (m_currentState == AcdAgentStates.Emergency));
      }
    }
    public bool IsLoggedIn
    {
      get
      {
        // Reads the live setting rather than m_enabled, so it follows a settings change before
        // Start recomputes the flags.
        return m_settings.IsEnabled && (m_currentState != AcdAgentStates.Out);
      }
    }
    public bool IsAicMode
    {
      get
      {
        return m_settings.AicEnabled;
      }
    }
    public bool IsEnabled
    {
      get
      {
        return m_settings.IsEnabled;
      }
    }
    public bool IsConnected
    {
      get
      {
        // True once Connect has assigned a proxy; a failed connect or Stop sets it back to null.
        return null != m_service;
      }
    }
    public AcdAgentStates CurrentState
    {
      get
      {
        return m_currentState;
      }
      set
      {
        // The Can* properties read this field on each call, so a new state changes the offered
        // buttons at once.
        m_currentState = value;
      }
    }
    public ICtiClient CtiClient
    {
      get
      {
        return m_client;
      }
    }
    #endregion; // Properties

    #region Public Methods
    public void Login()
    {
      // Picks the agent ID and AIC, shows the login dialog when one of them must be entered, and
      // records the agent ID used in m_currentAgent.
      string agentId = m_settings.AgentId;
      if (IsLoggedIn)
      {
        // While logged in, reuse the agent actually logged in instead of the configured default.
        agentId = m_currentAgent;
      }
      string aic = string.Empty;
      if (m_settings.AicEnabled)
      {
        aic = m_settings.Aic;
      }
      // The dialog is needed when an ID is required but none is known, or in AIC mode when already
      // logged in or no code is configured; e.g. AIC mode, logged out, empty AIC setting gives a
      // dialog.
      bool do_dialog = false;
      if (m_settings.IdRequired && string.IsNullOrEmpty(agentId))
      {
        do_dialog = true;
      }
      if (IsAicMode)
      {
        if (IsLoggedIn || string.IsNullOrEmpty(aic))
        {
          do_dialog = true;
        }
      }
      if (do_dialog)
      {
        frmLogin login_dialog = new frmLogin();
        login_dialog.AgentID = agentId;
        login_dialog.AIC = aic;
        login_dialog.ShowAic(IsAicMode);
        // Modal over the main form; cancelling leaves both the login state and m_currentAgent
        // unchanged.
        DialogResult res = login_dialog.ShowDialog(m_client.MainForm);
        if (res == DialogResult.OK)
        {
          m_currentAgent = login_dialog.AgentID;
          Login(m_currentAgent, login_dialog.AIC);
        }
      }
      else
      {
        m_currentAgent = agentId;
        Login(agentId, aic);
      }
    }
    public void Login(string id, string aic)
    {
      // Passes straight to the provider with no checks; the client must have a provider.
      m_client.Provider.AcdLogin(id, aic);
    }
    public void Logout()
    {
      m_client.Provider.AcdLogout();
    }
    public void SetOffDuty()
    {
      m_client.Provider.AcdSetAgentState(AcdAgentStates.OffDuty);
    }
    public void SetWrapUp()
    {
      m_client.Provider.AcdSetAgentState(AcdAgentStates.WrapUp);
    }
    public void SetReady()
    {
      m_client.Provider.AcdSetAgentState(AcdAgentStates.Ready);
    }
    public void PushEmergency()
    {
      // One call toggles emergency: it starts an emergency call, or ends it when the current state
      // is already Emergency.
      AcdEmergencyModes toggle_mode = AcdEmergencyModes.EmgCall;
      if (m_currentState == AcdAgentStates.Emergency)
      {
        toggle_mode = AcdEmergencyModes.terminateEmergency;
      }
      m_client.Provider.AcdEmergencyCall(toggle_mode, string.Empty);
    }
    public DataTable AgentStateTable
    {
      get
      {
        return m_agentState;
      }
    }
    public DataTable QueueStateTable
    {
      get
      {
        return m_queueState;
      }
    }
    public bool Connect()
    {
      // Tries HTTP only; an exception escaping is logged, the proxy is cleared and false is
      // returned.
      bool ret = false;
      try
      {
        ret = Connect("http");
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.Connect Exception: " + ex.Message);
        m_service = null;
      }
      return ret;
    }
    public bool Connect(string _type)
    {
      bool ret = false;
      IChannel _chl = null;
      try
      {
        // Reuses a channel already registered as "AcdClient", so the repeated attempts from
        // RefreshProc do not register a second channel under that name.
        _chl = ChannelServices.GetChannel("AcdClient");
        if (null == _chl)
        {
          // SOAP formatters are used in both directions; TypeFilterLevel.Low restricts the types
          // the server sink will deserialize.
          SoapServerFormatterSinkProvider RemotingSoapServerFormatterSinkProvider = new SoapServerFormatterSinkProvider();
          SoapClientFormatterSinkProvider RemotingSoapClientFormatterSinkProvider = new SoapClientFormatterSinkProvider();
          RemotingSoapServerFormatterSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;
          Hashtable props = new Hashtable();
          // create the channel, using port 0 (meaning may dynamically allocate) and name AcdClient
          props["port"] = 0;
          props["name"] = "AcdClient";
          // Any type other than "http" selects a TCP channel.
          if ("http" == _type)
          {
            HttpChannel channel = new HttpChannel(props, RemotingSoapClientFormatterSinkProvider, RemotingSoapServerFormatterSinkProvider);
            // Register the channel 
            ChannelServices.RegisterChannel(channel, false);
            _chl = channel;
          }
          else
          {
            TcpChannel channel = new TcpChannel(props, RemotingSoapClientFormatterSinkProvider, RemotingSoapServerFormatterSinkProvider);
            // Register the channel 
            ChannelServices.RegisterChannel(channel, false);
            _chl = channel;
          }
        }

        // path to remote object
        string _path = string.Format("{0}://{1}:{2}/{3}",
          _type, m_settings.ServerIp, m_settings.ServerPort, SERVER_URI);
        LogUtil.Log("AcdConnection.Connect to MIS server {0}", _path);
        // get the remote object
        m_service = (IVisionService) Activator.GetObject(
          typeof(IVisionService),
          _path);
        // Activator.GetObject only creates a proxy; this first remote call makes an unreachable
        // server throw here, so the catch clears the proxy and unregisters the channel.
        int _check = m_service.CurrentClientCount;
        LogUtil.Log("AcdConnection.Connect: Retrieve state tables");
        DataTable[] _tables = m_service.GetDataTables("test", tableNames);
        LogUtil.Log("AcdConnection.Connect: Retrieved {0} tables from MIS Server", _tables.Length);
        DataTable agents = null;
        DataTable queues = null;
        // Tables are picked by name, so the order the server returns them in does not matter.
        for (int i = 0; i < _tables.Length; ++i)
        {
          if (_tables[i].TableName.Equals(tableNames[0]))
          {
            agents = _tables[i];
          }
          else if (_tables[i].TableName.Equals(tableNames[1]))
          {
            queues = _tables[i];
          }
        }
        // Initialize runs only on the first connect or when a layout is missing, so reconnects
        // keep the existing layouts and row selections; if either table is missing m_init stays
        // false and a later connect tries again.
        if (!m_init || (null == m_queueMsg) || (null == m_agentMsg))
        {
          if ((null != agents) && (null != queues))
          {
            LogUtil.Log("AcdConnection.Connect: Found Agent State and Queue State tables");
            Initialize(agents, queues);
          }
          else
          {
            LogUtil.Log("AcdConnection.Connect: Unable to retrieve agent and queue state tables");
          }
        }
        else
        {
          LogUtil.Log("AcdConnection.Connect: Monitor messages already initialized");
        }
        // Reports success even when one of the tables was not found, since the proxy itself
        // answered.
        ret = true;
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.Connect Exception: " + ex.Message);
        // Unregisters the channel whether it was just created or reused, so the next attempt
        // builds a fresh one.
        if (null != _chl)
        {
          ChannelServices.UnregisterChannel(_chl);
        }
        m_service = null;
      }
      return ret;
    }

    public void Start()
    {
      // Recomputes the button flags from the current settings, then starts polling only when
      // enabled and both the server address and port are set.
      m_enabled = m_settings.IsEnabled;
      m_hasLogin = m_enabled && ((m_buttons & AcdButtons.Login) == AcdButtons.Login);
      m_hasRest = m_enabled && ((m_buttons & AcdButtons.OffDuty) == AcdButtons.OffDuty);
      m_hasWrap = m_enabled && ((m_buttons & AcdButtons.Wrapup) == AcdButtons.Wrapup);
      m_hasEmg = m_enabled && ((m_buttons & AcdButtons.Emergency) == AcdButtons.Emergency);
      if (m_enabled &&
          (!string.IsNullOrEmpty(m_settings.ServerIp)) &&
          (!string.IsNullOrEmpty(m_settings.ServerPort)))
      {
        m_worker = new Thread(RefreshProc);
        // A background thread does not keep the process alive at exit.
        m_worker.IsBackground = true;
        m_worker.Start();
      }
    }

    public void Stop()
    {
      // Aborts polling, closes both monitors and drops the proxy; the remoting channel remains
      // registered.
      if (null != m_worker)
      {
        m_worker.Abort();
        m_worker = null;
      }
      if (null != m_agentWindow)
      {
        m_agentWindow.Close();
        m_agentWindow = null;
      }
      if (null != m_queueWindow)
      {
        m_queueWindow.Close();
        m_queueWindow = null;
      }
      m_service = null;
    }
    public void ShowAgentMonitor()
    {
      try
      {
        // A window that was disposed without the handlers clearing the field is discarded and
        // rebuilt.
        if ((null != m_agentWindow) && m_agentWindow.IsDisposed)
        {
          m_agentWindow = null;
        }
        if (null == m_agentWindow)
        {
          m_agentWindow = new frmMonitor();
          m_agentWindow.FormClosed += new FormClosedEventHandler(AgentFormClosed);
          m_agentWindow.Disposed += new EventHandler(AgentFormDisposed);
          // Needs Initialize to have set m_agentMsg; without it the Name read below throws and the
          // error is only logged.
          m_agentWindow.CurrentMessage = m_agentMsg;
          m_agentWindow.AcdClient = this;
          m_agentData = BuildAgentMessage();
          m_agentWindow.CurrentData = m_agentData;
          m_agentWindow.SelectText = "Select Agents";
          m_agentWindow.Text = m_agentMsg.Name;
          m_agentWindow.HasThreshold = false;
          // A stored location of (-1,-1) means none was saved, so the window goes 100 px right and
          // down from the main form's origin; a saved point is passed through NormalizeLocation
          // instead.
          Point offset = m_client.CurSettings.AgentMonLocation;
          if (-1 == offset.X && -1 == offset.Y)
          {
            offset = new Point(m_client.MainformScreenOrigin.X + 100, 
              m_client.MainformScreenOrigin.Y + 100);
          }
          else
          {
            offset = m_client.NormalizeLocation(offset, new Point(100, 100));
          }
          m_agentWindow.Location = AdjustLocation(offset);
        }
        // Shows an existing window again without rebuilding it; its data stays current through
        // UpdateAgentTable.
        m_agentWindow.Show();
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.ShowAgentMonitor Error: {0}", ex.Message);
      }
    }
    public void ShowQueueMonitor()
    {
      try
      {
        if ((null != m_queueWindow) && m_queueWindow.IsDisposed)
        {
          m_queueWindow = null;
        }
        if (null == m_queueWindow)
        {
          m_queueWindow = new frmMonitor();
          m_queueWindow.IsQueueMonitor = true;
          m_queueWindow.FormClosed += new FormClosedEventHandler(QueueFormClosed);
          m_queueWindow.Disposed += new EventHandler(QueueFormDisposed);
          m_queueWindow.CurrentMessage = m_queueMsg;
          m_queueWindow.AcdClient = this;
          m_queueData = BuildQueueMessage();
          m_queueWindow.CurrentData = m_queueData;
          m_queueWindow.Text = m_queueMsg.Name;
          m_queueWindow.SelectText = "Select Queues";
          // Same placement rule as the agent monitor, using the saved queue monitor location.
          Point offset = m_client.CurSettings.QueueMonLocation;
          if (-1 == offset.X && -1 == offset.Y)
          {
            offset = new Point(m_client.MainformScreenOrigin.X + 100, 
              m_client.MainformScreenOrigin.Y + 100);
          }
          else
          {
            offset = m_client.NormalizeLocation(offset, new Point(100, 100));
          }
          m_queueWindow.Location = AdjustLocation(offset);
        }
        m_queueWindow.Show();
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.ShowQueueMonitor Error: {0}", ex.Message);
        LogUtil.Log(ex.StackTrace);
      }
    }
    public void CloseMonitors()
    {
      // Close also raises FormClosed, whose handlers null these fields too; nulling here keeps the
      // state consistent either way.
      if (null != m_agentWindow)
      {
        m_agentWindow.Close();
        m_agentWindow = null;
      }
      if (null != m_queueWindow)
      {
        m_queueWindow.Close();
        m_queueWindow = null;
      }
    }
    #endregion; // Public Methods

    #region Internal Methods
    internal Point AdjustLocation(Point preferredLocation)
    {
      // In toolbar mode a point above the main form's bottom edge is moved down by that bottom
      // coordinate, e.g. bottom 60 and Y 40 give Y 100; other modes return the point unchanged, as
      // does any error.
      Point ret = preferredLocation;
      try
      {
        if ((GuiMode.Toolbar == m_client.WindowMode) &&
            (preferredLocation.Y < m_client.MainForm.Bottom))
        {
          ret.Y += m_client.MainForm.Bottom;
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.AdjustLocation Error: {0}", ex.Message);
      }
      return ret;
    }

    internal void Initialize(DataTable agents, DataTable queues)
    {
      // Stores the first tables, loads the saved layouts, replaces stale ones with defaults and
      // fills the state text map.
      m_agentState = agents;
      m_queueState = queues;
      m_agentMsg = LoadAgentMonitor();
      // A saved agent layout is dropped when it has no field named like the table's current name
      // column, e.g. after the server renames that column.
      if ((null != m_agentMsg) &&
          ((null == m_agentMsg.FieldList.Find(m_agentState.Columns[AGENT_NAME_COL].ColumnName))))
      {
        m_agentMsg = null;
      }
      if (null == m_agentMsg)
      {
        // Only required to get message parts
        LogUtil.Log("AcdConnection.Initialize: Create Agent Monitor message with agent row count = {0}", agents.Rows.Count);
        // Default agent layout shows the name, state and time columns.
        m_agentMsg = new DisplayMessage(m_agentState);
        m_agentMsg.Name = Strings.GetString("AgentMonitor");
        MsgField fld = new MsgField(m_agentState.Columns[AGENT_NAME_COL]);
        m_agentMsg.AddField(fld);
        fld = new MsgField(m_agentState.Columns[AGENT_STATE_COL]);
        m_agentMsg.AddField(fld);
        fld = new MsgField(m_agentState.Columns[AGENT_TIME_COL]);
        m_agentMsg.AddField(fld);
      }
      else
      {
        LogUtil.Log("AcdConnection.Initialize: Loaded Agent Monitor message with row count = {0}", m_agentMsg.RowCount());
      }
      // Column names cached so BuildAgentMessage can recognise the state and time fields by name.
      m_agentNameCol = m_agentState.Columns[AGENT_NAME_COL].ColumnName;
      m_agentStateCol = m_agentState.Columns[AGENT_STATE_COL].ColumnName;
      m_agentTimeCol = m_agentState.Columns[AGENT_TIME_COL].ColumnName;

      m_queueMsg = LoadQueueMonitor();
      KeyList save_keys = null;
      // A saved queue layout without a field for the calls column is rebuilt, but its row keys are
      // kept and re-added below so the user's queue selection survives.
      if ((null != m_queueMsg) &&
          ((null == m_queueMsg.FieldList.Find(m_queueState.Columns[QUEUE_CALLS_COL].ColumnName))))
      {
        save_keys = m_queueMsg.RowKeys;
        m_queueMsg = null;
        LogUtil.Log("AcdConnection.Initialize: Reset Queue Monitor message with changed column names");
      }
      if (null == m_queueMsg)
      {
        // Only required to get message parts
        LogUtil.Log("AcdConnection.Initialize: Create Queue Monitor message with queue row count = {0}", queues.Rows.Count);
        // Default queue layout shows the name, calls, agents and longest-wait columns.
        m_queueMsg = new DisplayMessage(m_queueState);
        m_queueMsg.Name = Strings.GetString("QueueMonitor");
        MsgField fld = new MsgField(m_queueState.Columns[QUEUE_NAME_COL]);
        m_queueMsg.AddField(fld);
        string trigger;
        DataColumn cqc = m_queueState.Columns[QUEUE_CALLS_COL];
        fld = new MsgField(cqc);
        // A threshold is attached only when the column carries an EntityType extended property; it
        // triggers above levels 5 and 10 with yellow and red, and a "lt" Trigger property turns it
        // into a below-level test with levels 10 and 5.
        if (cqc.ExtendedProperties.ContainsKey("EntityType"))
        {
          fld.DataThreshold = new Threshold();
          fld.DataThreshold.TriggerOnGreaterThan = true;
          fld.DataThreshold.Apply1 = false;
          fld.DataThreshold.Apply2 = false;
          fld.DataThreshold.ApplyDefault = false;
          fld.DataThreshold.DefaultColor = "Lime";
          fld.DataThreshold.Color1 = "Yellow";
          fld.DataThreshold.Color2 = "Red";
          fld.DataThreshold.Level1 = 5;
          fld.DataThreshold.Level2 = 10;
          trigger = string.Empty;
          if (cqc.ExtendedProperties.ContainsKey("Trigger"))
          {
            trigger = cqc.ExtendedProperties["Trigger"] as string;
            if ("lt".Equals(trigger))
            {
              fld.DataThreshold.TriggerOnGreaterThan = false;
              fld.DataThreshold.Level1 = 10;
              fld.DataThreshold.Level2 = 5;
            }
          }
        }
        m_queueMsg.AddField(fld);
        // The agents column gets the same threshold setup as the calls column.
        DataColumn cwc = m_queueState.Columns[QUEUE_AGENTS_COL];
        fld = new MsgField(cwc);
        if (cwc.ExtendedProperties.ContainsKey("EntityType"))
        {
          fld.DataThreshold = new Threshold();
          fld.DataThreshold.TriggerOnGreaterThan = true;
          fld.DataThreshold.Apply1 = false;
          fld.DataThreshold.Apply2 = false;
          fld.DataThreshold.ApplyDefault = false;
          fld.DataThreshold.DefaultColor = "Lime";
          fld.DataThreshold.Color1 = "Yellow";
          fld.DataThreshold.Color2 = "Red";
          fld.DataThreshold.Level1 = 5;
          fld.DataThreshold.Level2 = 10;
          trigger = string.Empty;
          if (cwc.ExtendedProperties.ContainsKey("Trigger"))
          {
            trigger = cwc.ExtendedProperties["Trigger"] as string;
            if ("lt".Equals(trigger))
            {
              fld.DataThreshold.TriggerOnGreaterThan = false;
              fld.DataThreshold.Level1 = 10;
              fld.DataThreshold.Level2 = 5;
            }
          }
        }
        m_queueMsg.AddField(fld);
        // The longest-wait field uses levels 60 and 120 with a greater-than trigger and no "lt"
        // check.
        fld = new MsgField(m_queueState.Columns[QUEUE_LONG_COL]);
        if (cwc.ExtendedProperties.ContainsKey("EntityType"))
        {
          fld.DataThreshold = new Threshold();
          fld.DataThreshold.TriggerOnGreaterThan = true;
          fld.DataThreshold.Apply1 = false;
          fld.DataThreshold.Apply2 = false;
          fld.DataThreshold.ApplyDefault = false;
          fld.DataThreshold.DefaultColor = "Lime";
          fld.DataThreshold.Color1 = "Yellow";
          fld.DataThreshold.Color2 = "Red";
          fld.DataThreshold.Level1 = 60;
          fld.DataThreshold.Level2 = 120;
        }
        m_queueMsg.AddField(fld);
        // Restores the row keys saved from the discarded layout into the rebuilt one.
        if (null != save_keys)
        {
           foreach (RowKey key in save_keys)
           {
             m_queueMsg.AddRowKey(key);
           }
        }
      }
      else
      {
        LogUtil.Log("AcdConnection.Initialize: Loaded existing Queue Monitor message with row count = {0}", m_queueMsg.RowCount());
      }

      // Cleared first because Dictionary.Add throws on a duplicate key and Initialize can run
      // again on a later connect.
      m_agentStateText.Clear();
      m_agentStateText.Add(AgentStates.AgentOut, Strings.GetString("ACDOUT"));
      m_agentStateText.Add(AgentStates.AgentBreak, Strings.GetString("BREAK"));
      m_agentStateText.Add(AgentStates.AgentWrap, Strings.GetString("WRAP"));
      m_agentStateText.Add(AgentStates.AgentAvailable, Strings.GetString("IDLE"));
      m_agentStateText.Add(AgentStates.AgentBusy, Strings.GetString("BUSY"));
      m_agentStateText.Add(AgentStates.AgentNonAcd, Strings.GetString("NON_ACD"));
      m_agentStateText.Add(AgentStates.AgentRinging, Strings.GetString("Ringing"));
      m_agentStateText.Add(AgentStates.AgentNoAnswer, Strings.GetString("NOANSWER"));
      m_agentStateText.Add(AgentStates.AgentEmergency, Strings.GetString("Emergency"));
      m_agentStateText.Add(AgentStates.AgentSuperBreakin, Strings.GetString("BREAKIN"));

      // Together with both layouts being set, this stops later Connect calls from rebuilding them.
      m_init = true;
      LogUtil.Log("AcdConnection.Initialize Complete");
    }
    internal DisplayMessage LoadAgentMonitor()
    {
      // Path is the agent layout file under the shared data folder; LoadMessage returns null when
      // it is missing or unreadable.
      string _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DATA_PATH);
      _path = Path.Combine(_path, "AgentMonitor.xml");
      return LoadMessage(_path);
    }
    internal DisplayMessage LoadQueueMonitor()
    {
      string _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DATA_PATH);
      _path = Path.Combine(_path, "QueueMonitor.xml");
      return LoadMessage(_path);
    }
    internal DisplayMessage LoadMessage(string path)
    {
      // Returns null when the file does not exist or cannot be read or deserialized; errors are
      // logged, not thrown.
      DisplayMessage msg = null;
      try
      {
        if (File.Exists(path))
        {
          DisplayMessage buffer = new DisplayMessage();
          TextReader tr = File.OpenText(path);
          XmlTextReader xr = new XmlTextReader(tr);
          // A null XmlResolver stops the reader from fetching external entities or DTDs while
          // deserializing.
          xr.XmlResolver = null;
          buffer.Deserialize(xr);
          msg = buffer;
          tr.Close();
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("LoadMessage {0} Error: {1}", path, ex.Message);
      }
      return msg;
    }

    internal void SaveMessages()
    {
      // Deletes and recreates each layout file; an exception while writing the queue file also
      // skips the agent file, and all errors are only logged.
      string _path;
      try
      {
        string _root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DATA_PATH);
        if (null != m_queueMsg)
        {
          _path = Path.Combine(_root, "QueueMonitor.xml");
          if (File.Exists(_path))
          {
            File.Delete(_path);
          }
          // File.CreateText needs the data folder to exist; otherwise the exception is caught
          // below.
          TextWriter tw = File.CreateText(_path);
          XmlTextWriter xw = new XmlTextWriter(tw);
          m_queueMsg.Serialize(xw);
          tw.Flush();
          tw.Close();
        }
        if (null != m_agentMsg)
        {
          _path = Path.Combine(_root, "AgentMonitor.xml");
          if (File.Exists(_path))
          {
            File.Delete(_path);
          }
          TextWriter tw = File.CreateText(_path);
          XmlTextWriter xw = new XmlTextWriter(tw);
          m_agentMsg.Serialize(xw);
          tw.Flush();
          tw.Close();
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("Save Error: " + ex.Message);
      }
    }

    internal void RefreshProc()
    {
      // Loops while m_enabled is true, either polling the connected service or retrying the
      // connection.
      bool logged = false;
      int monitor_cnt = 0;
      while (m_enabled)
      {
        if (null != m_service)
        {
          try
          {
            // Fetches on every pass while the agent window is open; otherwise when the counter
            // exceeds 4, i.e. after the first one about every fifth pass of roughly 0.95 s each.
            if ((null != m_agentWindow) || (monitor_cnt > 4))
            {
              monitor_cnt = 0;
              DataTable[] _tables = m_service.GetDataTables("test", tableNames);
              for (int i = 0; i < _tables.Length; ++i)
              {
                if (_tables[i].TableName.Equals(tableNames[0]))
                {
                  UpdateAgentTable(_tables[i]);
                }
                else if (_tables[i].TableName.Equals(tableNames[1]))
                {
                  UpdateQueueTable(_tables[i]);
                }
              }
            }
          }
          catch (Exception ex)
          {
            LogUtil.Log("AcdData.RefreshProc Error: " + ex.Message);
            // The stack trace is logged only once per run of this loop to keep repeated failures
            // from flooding the log.
            if (!logged)
            {
              logged = true;
              LogUtil.Log(ex.StackTrace);
            }
          }
          // Counting and sleeping also follow a failed fetch, so a failing server is retried at
          // the polling pace.
          ++monitor_cnt;
          Thread.Sleep(950);
        }
        else
        {
          // Settings are read again on each retry; HTTP is tried first and TCP only when HTTP
          // fails.
          if (m_settings.IsEnabled &&
              !string.IsNullOrEmpty(m_settings.ServerIp) &&
              !string.IsNullOrEmpty(m_settings.ServerPort))
          {
            if (!Connect("http"))
            {
              Connect("tcp");
            }
          }
          // Waits 20 s only when both attempts failed; after a successful connect the next pass
          // starts polling at once.
          if (null == m_service)
          {
            Thread.Sleep(20000);
          }
        }
      }
    }

    internal void SelectRows(DisplayMessage msg)
    {
      try
      {
        // Lets the user pick which rows a layout shows, lists entries sorted by "name:id", and on
        // OK replaces the layout's row keys, saves and rebuilds the snapshot.
        int ID_COL = 1;
        int NAME_COL = 0;
        bool is_queue = false;
        bool enabled = true;
        DataTable[] filter_tables = null;
        DataTable filter_table = null;
        DataTable reference_table = m_agentState;
        SortedList<string, KeyData> rows = new SortedList<string, KeyData>();
        frmChkList dlg = new frmChkList();
        dlg.Text = Strings.GetString("SelectAgents");
        if (null != m_service)
        {
          filter_tables = m_service.GetDataTables("test", filterNames);
          if (null != filter_tables)
          {
            foreach (DataTable table in filter_tables)
            {
              // The queue layout uses filterNames[QUEUE_ID_COL], which is index 1; the agent
              // layout uses index 0.
              if (msg == m_queueMsg)
              {
                if (filterNames[QUEUE_ID_COL].EndsWith(table.TableName))
                {
                  filter_table = table;
                }
              }
              else
              {
                if (filterNames[0].EndsWith(table.TableName))
                {
                  filter_table = table;
                }
              }
            }
          }
        }
        if (msg == m_queueMsg)
        {
          is_queue = true;
          ID_COL = 1;
          NAME_COL = 0;
          reference_table = m_queueState;
          dlg.Text = Strings.GetString("SelectQueues");
        }
        lock (tableLock)
        {
          // Server filter tables list only rows whose Enabled column is true; without one, every
          // row of the current state table is offered.
          if (null != filter_table)
          {
            foreach (DataRow row in filter_table.Rows)
            {
              string _id = row["ID"].ToString();
              string _name = row["Name"].ToString();
              enabled = Convert.ToBoolean(row["Enabled"]);
              if (enabled)
              {
                string _key = string.Format("{0}:{1}", _name, _id);
                // SortedList.Add throws on a duplicate "name:id" key, which ends the whole
                // selection in the catch below.
                rows.Add(_key, new KeyData(_id, _name));
              }
            }
          }
          else
          {
            foreach (DataRow row in reference_table.Rows)
            {
              string _id = row[ID_COL].ToString();
              string _name = row[NAME_COL].ToString();
              string _key = string.Format("{0}:{1}", _name, _id);
              rows.Add(_key, new KeyData(_id, _name));
            }
          }
        }
        dlg.CheckedList.Items.Clear();
        bool checked_state;
        foreach (KeyData _kd in rows.Values)
        {          
          // A row starts checked when the layout's RowKeys.Find returns a key for its name.
          checked_state = (null != msg.RowKeys.Find(_kd.Name));
          dlg.CheckedList.Items.Add(_kd, checked_state);
        }
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          // Locks the layout while its keys are cleared and rebuilt from the checked items.
          lock (msg)
          {
            LogUtil.Log("Original row count = " + msg.RowCount().ToString());
            msg.RowKeys.Clear();
            for (int i = 0; i < dlg.CheckedList.Items.Count; ++i)
            {
              if (dlg.CheckedList.GetItemChecked(i))
              {
                KeyData _kd = dlg.CheckedList.Items[i] as KeyData;
                RowKey _key = new RowKey();
                _key.ID = _kd.ID;
                _key.Name = _kd.Name;
                msg.RowKeys.Add(_key);
              }
              else
              {
                LogUtil.Log("Ignore row " + dlg.CheckedList.Items[i]);
              }
            }
            LogUtil.Log("Revised row count = " + msg.RowCount().ToString());
          }
          // Saves the new selection and rebuilds from the current table so the open window updates
          // before the next poll.
          SaveMessages();
          if (is_queue)
          {
            UpdateQueueTable(m_queueState);
          }
          else
          {
            UpdateAgentTable(m_agentState);
          }
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.SelectRows Error: {0}", ex.Message);
      }
    }

    internal void UpdateAgentTable(DataTable agents)
    {
      try
      {
        // Swaps the table and rebuilds the snapshot under tableLock, which SelectRows also takes
        // while reading the tables.
        lock (tableLock)
        {
          m_agentState = agents;
          m_agentMsg.ReferenceTable = agents;
          m_agentData = BuildAgentMessage();
        }
        // A loaded window receives UpdateData; one not yet loaded just gets CurrentData to show
        // when it loads.
        if (null != m_agentWindow)
        {
          if (m_agentWindow.IsLoaded)
          {
            m_agentWindow.UpdateData(m_agentData);
          }
          else
          {
            m_agentWindow.CurrentData = m_agentData;
          }
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.UpdateAgentTable Error: {0}", ex.Message);
      }
    }
    internal void UpdateQueueTable(DataTable queues)
    {
      try
      {
        // Same swap, rebuild and push steps as UpdateAgentTable, for the queue layout.
        lock (tableLock)
        {
          m_queueState = queues;
          m_queueMsg.ReferenceTable = queues;
          m_queueData = BuildQueueMessage();
        }
        if (null != m_queueWindow)
        {
          if (m_queueWindow.IsLoaded)
          {
            m_queueWindow.UpdateData(m_queueData);
          }
          else
          {
            m_queueWindow.CurrentData = m_queueData;
          }
        }
      }
      catch (Exception ex)
      {
        LogUtil.Log("AcdConnection.UpdateQueueTable Error: {0}", ex.Message);
      }
    }

    internal DataMessage BuildQueueMessage()
    {
      DataMessage dm = new DataMessage();
      // Points the layout at the latest queue table and copies it into a new message with "White"
      // as the colour argument.
      m_queueMsg.ReferenceTable = m_queueState;
      m_queueMsg.CopyTo(dm, "White", true);
      // With a RowCount of zero the copied rows are cleared, so an empty selection shows no rows.
      if (0 == m_queueMsg.RowCount())
      {
        dm.Rows.Clear();
      }
      return dm;
    }

    internal DataMessage BuildAgentMessage()
    {
      DataMessage dm = new DataMessage();
      MsgHeader header;
      MsgRow row;
      MsgCell cell;
      DataTable table;
      SortedList<string, DataRow> rows = new SortedList<string, DataRow>();
      int tmp;
      TimeSpan ts;
      string _stateText = string.Empty;

      #region Assign header
      dm.Name = m_agentMsg.Name;
      table = m_agentMsg.ReferenceTable;
      // Falls back to the last stored agent table when the layout has no reference table yet.
      if (null == table)
      {
        table = m_agentState;
        m_agentMsg.ReferenceTable = table;
      }
      foreach (MsgField fld in m_agentMsg.Fields)
      {
        header = new MsgHeader();
        header.Text = fld.Moniker;
        // Any header colour set on a field is shown as Blue, whatever its value.
        if (!string.IsNullOrEmpty(fld.HeaderColor))
        {
          header.Color = "Blue";
        }
        dm.Headers.Add(header);
      }
      #endregion; // Assign header
      #region Assign rows
      // Rows are collected only when the layout has a row count; each table row is compared with
      // each key by ID and stored under "name:id" so output is sorted by name.
      if (m_agentMsg.RowCount() > 0)
      {
        foreach(DataRow _da in table.Rows)
        {
          foreach (RowKey key in m_agentMsg.RowKeys)
          {
            try
            {
              if (key.ID.Equals(_da[AGENT_ID_COL]))
              {
                rows.Add(_da[AGENT_NAME_COL].ToString() + ":" + key.ID.ToString(), _da);
              }
            }
            catch (Exception ex)
            {
              // A duplicate "name:id" key throws in Add and is logged here, so that agent row
              // appears once.
              LogUtil.Log("AcdConnection.BuildAgentMessage Add sort key for {0}:{1} error: {2}",
                 _da[0], _da[1], ex.Message);
            }
          }
        }
      }
      bool add_time;
      string group_id;
      AgentStates state;
      foreach (DataRow _agent in rows.Values)
      {
        row = new MsgRow();
        add_time = true;
        group_id = null;
        state = AgentStates.AgentOut;
        _stateText = _agent[AGENT_STATE_COL].ToString();
        // State text may carry a group after '-': e.g. "AgentBusy - 12" gives state "AgentBusy"
        // and group "12"; a '-' at index 0 is not treated as a separator.
        tmp = _stateText.IndexOf('-');
        if (0 < tmp)
        {
          group_id = _stateText.Substring(tmp + 1).Trim();
          _stateText = _stateText.Substring(0, tmp).Trim();
        }
        // Enum.Parse throws on a text that names no AgentStates value, which ends this build and
        // is caught by the caller.
        state = (AgentStates) Enum.Parse(state.GetType(), _stateText);
        // Time is left empty for agents who are Out.
        add_time = (AgentStates.AgentOut != state);
        foreach (MsgField col in m_agentMsg.Fields)
        {
          DataColumn curCol = table.Columns[col.ColumnName];
          cell = new MsgCell();
          cell.Text = string.Empty;
          cell.Color = "White";
          if (col.ColumnName.Equals(m_agentStateCol))
          {
            // Display text comes from the map built in Initialize; a state missing from it leaves
            // the text empty.
            if (m_agentStateText.ContainsKey(state))
            {
              cell.Text = m_agentStateText[state];
            }
            switch (state)
            {
              case AgentStates.AgentOut:
                cell.Color = "LightCyan";
                add_time = false;
                break;
              case AgentStates.AgentAvailable:
                cell.Color = "Lime";
                break;
              case AgentStates.AgentBreak:
                cell.Color = "Orange";
                break;
              case AgentStates.AgentBusy:
                // Busy and ringing states append the group from the state text, e.g. "BUSY - 12".
                if (!string.IsNullOrEmpty(group_id))
                {
                  cell.Text += " - " + group_id;
                }
                cell.Color = "Red";
                break;
              case AgentStates.AgentNonAcd:
                cell.Color = "LightGray";
                break;
              case AgentStates.AgentRinging:
                if (!string.IsNullOrEmpty(group_id))
                {
                  cell.Text += " - " + group_id;
                }
                cell.Color = "Aqua";
                break;
              case AgentStates.AgentWrap:
                cell.Color = "Yellow";
                break;
              case AgentStates.AgentNoAnswer:
                cell.Color = "Fuchsia";
                break;
              case AgentStates.AgentEmergency:
                cell.Color = "Blue";
                break;
              case AgentStates.AgentSuperBreakin:
                cell.Color = "Brown";
                break;
            }
          }
          else if (col.ColumnName.Equals(m_agentTimeCol))
          {
            cell.Color = "White";
            if (add_time)
            {
              // The column holds seconds: 125 gives "00:02:05", shown as "02:05" by dropping the
              // hours; 3725 gives "01:02:05" in full.
              tmp = Convert.ToInt32(_agent[AGENT_TIME_COL]);
              ts = TimeSpan.FromSeconds(tmp);
              if (0 == ts.Hours)
              {
                cell.Text = ts.ToString().Substring(3);
              }
              else
              {
                cell.Text = ts.ToString();
              }
            }
            else
            {
              cell.Text = string.Empty;
            }
          }
          else
          {
            // Any other field shows the value of the same-named column as text.
            cell.Text = _agent[col.ColumnName].ToString();
            cell.Color = "White";
          }
          row.Cells.Add(cell);
        }
        dm.Rows.Add(row);
      }
      #endregion; // Assign rows
      return dm;
    }
    #endregion; // Internal Methods

    #region Event Handlers
    /// <summary>
    /// Clearing the reference on close or dispose makes the next ShowQueueMonitor create a new
    /// window.
    /// </summary>
    private void QueueFormClosed(object sender, FormClosedEventArgs e)
    {
      LogUtil.Log("AcdConnection.QueueFormClosed");
      m_queueWindow = null;
    }
    private void QueueFormDisposed(object sender, EventArgs e)
    {
      LogUtil.Log("AcdConnection.QueueFormDisposed");
      m_queueWindow = null;
    }
    /// <summary>
    /// Clearing the reference on close or dispose makes the next ShowAgentMonitor create a new
    /// window.
    /// </summary>
    private void AgentFormClosed(object sender, FormClosedEventArgs e)
    {
      LogUtil.Log("AcdConnection.AgentFormClosed");
      m_agentWindow = null;
    }
    private void AgentFormDisposed(object sender, EventArgs e)
    {
      LogUtil.Log("AcdConnection.AgentFormDisposed");
      m_agentWindow = null;
    }
    #endregion; // Event Handlers

    #region Internal Metadata
    internal AcdSettings m_settings;
    internal ICtiClient m_client;
    /// <summary>
    /// Agent state shown by the Can* properties; set at construction from the provider and
    /// afterwards through CurrentState.
    /// </summary>
    internal AcdAgentStates m_currentState;
    internal AcdButtons m_buttons;
    /// <summary>
    /// Agent ID of the last login, reused by Login while logged in.
    /// </summary>
    internal string m_currentAgent;
    internal DataTable m_agentState;
    internal DataTable m_queueState;
    internal string m_agentStateCol = string.Empty;
    internal string m_agentTimeCol = string.Empty;
    internal string m_agentNameCol = string.Empty;
    internal string m_agentCallerCol = string.Empty;
    /// <summary>
    /// Guards swapping the state tables and rebuilding snapshots, shared by the polling thread and
    /// SelectRows.
    /// </summary>
    internal object tableLock = new Object();
    /// <summary>
    /// Layouts holding the chosen fields and row keys, loaded from and saved to the XML files.
    /// </summary>
    internal DisplayMessage m_agentMsg;
    internal DisplayMessage m_queueMsg;
    internal frmMonitor m_agentWindow;
    internal frmMonitor m_queueWindow;
    /// <summary>
    /// Latest snapshots built from the layouts and pushed to the monitor windows.
    /// </summary>
    internal DataMessage m_queueData;
    internal DataMessage m_agentData;
    /// <summary>
    /// Display text for each agent state, refilled by Initialize on every run.
    /// </summary>
    internal Dictionary<AgentStates, string> m_agentStateText =
      new Dictionary<AgentStates, string>();
    internal Thread m_worker;
    internal IVisionService m_service;
    /// <summary>
    /// Loop condition for RefreshProc, set by Start from the settings.
    /// </summary>
    internal bool m_enabled;
    /// <summary>
    /// Set when Initialize finishes; Connect checks it before rebuilding layouts.
    /// </summary>
    internal bool m_init;
    internal bool m_hasWrap;
    internal bool m_hasLogin;
    internal bool m_hasRest;
    internal bool m_hasEmg;
    #endregion; // Internal Metadata
  }
}
