/*
 * Connects the client to a remote ACD statistics service over .NET Remoting, tracks the local
 * agent's ACD state, and passes login, state-change and emergency requests to the CTI provider.
 * Start launches a background thread that connects, trying HTTP first and then TCP, and then polls
 * the service for the agent and queue tables. The first connect that returns both tables calls
 * Initialize, which loads or builds the two display layouts and the state-text map. Each refresh
 * swaps the stored table under tableLock, rebuilds the display data and pushes it into an open
 * monitor window. SelectRows lets the user choose which rows a monitor shows, then saves both
 * layouts as XML under the common application data folder. Stop aborts the thread, closes the
 * windows and drops the service proxy.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Data;
using System.Xml;

using TorvoTix.UdpEvent;

using Vision.Data;
using CtiClientCommon;
using ElriNia;
using AcdCommon;

namespace AcdClient
{
    public class AcdConnection : IAcdConnection
    {
        #region Constructors

        /// <summary>
        /// Leaves the settings and client null, so the properties and commands, which dereference
        /// them, need the two-argument constructor or these fields set some other way.
        /// </summary>
        public AcdConnection()
        {
            m_client = null;
            m_settings = null;
        }

        /// <summary>
        /// Seeds the agent state and the available ACD buttons from the provider, then derives the
        /// capability flags from the buttons and the settings' enabled switch.
        /// </summary>
        public AcdConnection(ICtiClient owner, AcdSettings settings)
        {
            this.m_settings = settings;
            this.m_client = owner;

            this.m_currentState = AcdAgentStates.AcdLoggedOut;
            this.m_buttons = AcdButtons.None;
            // With no provider the agent stays logged out and no buttons are set, so every
            // capability flag below comes out false.
            if (m_client.Provider != null)
            {
                this.m_currentState = m_client.Provider.AcdState;
                this.m_buttons = m_client.Provider.AcdCommands;
            }

            // Each flag needs both the feature enabled in settings and its bit in the provider's
            // button mask; for example, Login and Rest bits with IsEnabled false give four false
            // flags. Start recomputes these from the same stored mask.
            this.m_enabled = settings.IsEnabled;
            this.m_hasLogin = m_enabled && ((m_buttons & AcdButtons.Login) == AcdButtons.Login);
            this.m_hasRest = m_enabled && ((m_buttons & AcdButtons.Rest) == AcdButtons.Rest);
            this.m_hasWrap = m_enabled && ((m_buttons & AcdButtons.Wrap) == AcdButtons.Wrap);
            this.m_hasEmg = m_enabled && ((m_buttons & AcdButtons.Emergency) == AcdButtons.Emergency);
        }

        #endregion

        #region IAcdConnection Members

        public bool CanLogin
        {
            // A logged-in agent can still log in again in AIC mode, which is how Login reaches the
            // dialog that changes the AIC.
            get { return this.m_hasLogin && ((this.m_currentState == AcdAgentStates.AcdLoggedOut) || (this.m_settings.AicEnabled)); }
        }

        public bool CanLogout
        {
            get { return this.m_hasLogin && (this.m_currentState != AcdAgentStates.AcdLoggedOut); }
        }

        public bool CanReady
        {
            // Ready and Rest share the Rest button and the same logged-in test, so they are always
            // enabled together.
            get { return this.m_hasRest && (this.m_currentState != AcdAgentStates.AcdLoggedOut); }
        }

        public bool CanRest
        {
            get { return this.m_hasRest && (this.m_currentState != AcdAgentStates.AcdLoggedOut); }
        }

        public bool CanWrap
        {
            get { return this.m_hasWrap && (this.m_currentState != AcdAgentStates.AcdLoggedOut); }
        }

        public bool CanEmergency
        {
            // Emergency is offered only while busy or already in emergency; a second press from
            // the emergency state is handled by PushEmergency.
            get { return this.m_hasEmg && ((this.m_currentState == AcdAgentStates.AcdBusy) || (this.m_currentState == AcdAgentStates.AcdEmergency)); }
        }

        public bool IsLoggedIn
        { 
            // Reads the settings directly rather than the m_enabled copy taken in the constructor
            // or Start, so it follows a settings change at once.
            get { return this.m_settings.IsEnabled && (this.m_currentState != AcdAgentStates.AcdLoggedOut); }
        }

        public bool IsAicMode
        {
            get { return this.m_settings.AicEnabled; }
        }

        public bool IsEnabled
        {
            get { return this.m_settings.IsEnabled; }
        }

        public bool IsConnected
        {
            // Means only that a service proxy is held; RefreshProc and Connect set it to null
            // again on failure.
            get { return (m_service != null); }
        }

        public AcdAgentStates CurrentState
        {
            get { return this.m_currentState; }
            // Only stores the value; nothing is sent to the provider, and the Can* properties read
            // it on their next call.
            set { this.m_currentState = value; }
        }

        public ICtiClient CtiClient
        {
            get { return this.m_client; }
        }

        /// <summary>
        /// Picks the agent ID and AIC, shows the login dialog when a value must be confirmed, and
        /// otherwise logs in directly. A cancelled dialog sends nothing and leaves the remembered
        /// agent unchanged.
        /// </summary>
        public void Login()
        {
            string agentID = this.m_settings.AgentId;
            // When already logged in, the agent remembered from the last login replaces the
            // configured ID, so a re-login in AIC mode keeps the same agent.
            if (IsLoggedIn)
                agentID = this.m_currentAgent;
            string aic = string.Empty;
            if (m_settings.AicEnabled)
                aic = m_settings.Aic;

            bool needsConfirmation = false;
            // Asks the user when an ID is required but none is known; for example, an empty
            // AgentId in settings with IdRequired set.
            if (m_settings.IdRequired && String.IsNullOrEmpty(agentID))
                needsConfirmation = true;
            
            if (IsAicMode)
            {
                // In AIC mode the dialog is always shown when logged in, since that path exists to
                // change the AIC, or when no AIC is configured yet.
                if (IsLoggedIn || String.IsNullOrEmpty(aic))
                    needsConfirmation = true;
            }

            if (needsConfirmation)
            {
                frmLogin dlg = new frmLogin();
                dlg.AgentID = agentID;
                dlg.AIC = aic;
                dlg.ShowAic(IsAicMode);
                
                // Modal over the client's main form; only OK records the entered agent and logs in
                // with the entered values.
                DialogResult result = dlg.ShowDialog(this.m_client.MainForm);
                if (result == DialogResult.OK)
                {
                    this.m_currentAgent = dlg.AgentID;
                    this.Login(this.m_currentAgent, dlg.AIC);
                }
            }
            else
            {
                this.m_currentAgent = agentID;
                this.Login(agentID, aic);
            }
        }

        public void Login(string id, string aic)
        {
            // Passes straight to the provider; callers must ensure the client has a provider, as
            // this does not check for one.
            this.m_client.Provider.AcdLogin(id,aic);
        }

        public void Logout()
        {
            this.m_client.Provider.AcdLogout();
        }

        public void SetOffDuty()
        {
            // Off duty is sent to the provider as the break state.
            this.m_client.Provider.AcdSetAgentState(AcdAgentStates.AcdBreak);
        }

        public void SetWrapUp()
        {
            this.m_client.Provider.AcdSetAgentState(AcdAgentStates.AcdWrapUp);
        }

        public void SetReady()
        {
            this.m_client.Provider.AcdSetAgentState(AcdAgentStates.AcdReady);
        }

        public void PushEmergency()
        {
            // The first press asks for a break-in; pressed again while the state is emergency, it
            // switches to the supervisor mode. No extra data is sent.
            AcdEmergencyModes mode = AcdEmergencyModes.BreakIn;
            if (this.m_currentState == AcdAgentStates.AcdEmergency)
                mode = AcdEmergencyModes.SupervisorType;
            this.m_client.Provider.AcdEmergencyCall(mode, String.Empty);
        }

        public DataTable AgentStateTable
        {
            get { return this.m_agentState; }
        }

        public DataTable QueueStateTable
        {
            get { return this.m_queueState; }
        }

        /// <summary>
        /// Default connect used by callers: tries HTTP only and turns any exception escaping the
        /// inner method into a false result with the proxy cleared.
        /// </summary>
        public bool Connect()
        {
            bool result = false;

            try
            {
                result = Connect("http");
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.Connect Exception: " + ex.Message);
                this.m_service = null;
            }

            return result;
        }

        /// <summary>
        /// Registers, or reuses, a remoting channel named "AcdClient", builds the service proxy for
        /// the given scheme, makes a first remote call to prove the server answers, and fetches the
        /// two state tables. Returns true only when every step succeeds.
        /// </summary>
        public bool Connect(string _type)
        { 
            IChannel _channel = null;
            bool _retval = false;
            try
            {
                // A channel already registered under this name is reused, whichever scheme it was
                // built with, so repeated reconnect attempts do not register a second channel.
                _channel = ChannelServices.GetChannel("AcdClient");
                if (_channel == null)
                {
                    SoapServerFormatterSinkProvider _serverFormatter =
                                new SoapServerFormatterSinkProvider();
                    SoapClientFormatterSinkProvider _clientFormatter =
                                new SoapClientFormatterSinkProvider();

                    // Low filter level keeps the SOAP server sink to the reduced set of types it
                    // will deserialize from the server's callbacks.
                    _serverFormatter.TypeFilterLevel = TypeFilterLevel.Low;

                    Hashtable properties = new Hashtable();
                    // Port 0 lets the system pick any free local port for the channel's listening
                    // side.
                    properties["port"] = 0;
                    properties["name"] = "AcdClient";
                    if (_type == "http")
                    {
                        HttpChannel channel =
                              new HttpChannel(
                                    properties,
                                    _clientFormatter,
                                    _serverFormatter);
                        ChannelServices.RegisterChannel(channel, false);
                        _channel = channel;
                    }
                    else
                    {
                        TcpChannel channel =
                              new TcpChannel(
                                    properties,
                                    _clientFormatter,
                                    _serverFormatter);
                        ChannelServices.RegisterChannel(channel, false);
                        _channel = channel;
                    }
                }

                string _uri = _type + "://" + this.m_settings.ServerIp + ":" + this.m_settings.ServerPort + "/" + SERVER_URI;
                LogUtil.Log("AcdConnection.Connect to MIS server {0}", _uri);
                // Activator.GetObject only creates a proxy; reading CurrentClientCount is the
                // first real call, so an unreachable server throws there and ends in the catch
                // below.
                m_service = (IVisionService)Activator.GetObject(typeof(IVisionService), _uri);
                int nclients = m_service.CurrentClientCount;
                LogUtil.Log("AcdConnection.Connect: Retrieved Server interface");

                // Asks for both tables by name; tableNames fixes the order, agents first, queues
                // second.
                DataTable[] tables = m_service.GetDataTables("test", tableNames);
                if (tables == null)
                {
                    LogUtil.Log("AcdConnection.Connect: No tables retrieved");
                }

                DataTable agents = null;
                DataTable queues = null;

                // Tables are matched by name rather than position, so either order from the server
                // works and any unknown table is ignored.
                for (int i = 0; i < tables.Length; i++)
                {
                    LogUtil.Log("AcdConnection.Connect: Retrieved table {0}", tables[i].TableName);
                    if (tables[i].TableName.Equals(tableNames[0]))
                    {
                        agents = tables[i];
                    }
                    else if (tables[i].TableName.Equals(tableNames[1]))
                    {
                        queues = tables[i];
                    }
                }

                // Layouts and the state map are built once; later reconnects only refresh the
                // proxy and let RefreshProc update the tables.
                if (!this.m_init)
                {
                    if (agents != null && queues != null)
                        this.Initialize(agents, queues);
                    else
                        LogUtil.Log("AcdConnection.Connect: Unable to retrieve agent and queue state tables");
                }

                _retval = true;
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.Connect Exception: " + ex.Message);
                // On any failure the channel, including one reused from an earlier attempt, is
                // unregistered and the proxy cleared, so the next attempt starts from scratch.
                if (_channel != null)
                {
                    ChannelServices.UnregisterChannel(_channel);
                }
                this.m_service = null;
            }
            return _retval;
        }

        /// <summary>
        /// Recomputes the capability flags from the current settings, then starts polling only when
        /// ACD is enabled and both server IP and port are set.
        /// </summary>
        public void Start()
        {
            this.m_enabled = this.m_settings.IsEnabled;
            this.m_hasLogin = m_enabled && ((m_buttons & AcdButtons.Login) == AcdButtons.Login);
            this.m_hasRest = m_enabled && ((m_buttons & AcdButtons.Rest) == AcdButtons.Rest);
            this.m_hasWrap = m_enabled && ((m_buttons & AcdButtons.Wrap) == AcdButtons.Wrap);
            this.m_hasEmg = m_enabled && ((m_buttons & AcdButtons.Emergency) == AcdButtons.Emergency);

            if (m_enabled && !String.IsNullOrEmpty(this.m_settings.ServerIp) && !String.IsNullOrEmpty(this.m_settings.ServerPort))
            {
                // A background thread does not keep the process alive on exit; its loop runs until
                // m_enabled turns false or Stop aborts it.
                this.m_worker = new Thread(this.RefreshProc);
                this.m_worker.IsBackground = true;
                this.m_worker.Start();
            }
        }

        /// <summary>
        /// Aborts the polling thread, closes both monitors and drops the proxy; the registered
        /// remoting channel is left as it is.
        /// </summary>
        public void Stop()
        {
            if (this.m_worker != null)
            {
                this.m_worker.Abort();
                this.m_worker = null;
            }
            if (this.m_agentWindow != null)
            {
                this.m_agentWindow.Close();
                this.m_agentWindow = null;
            }
            if (this.m_queueWindow != null)
            {
                this.m_queueWindow.Close();
                this.m_queueWindow = null;
            }
            this.m_service = null;
        }

        /// <summary>
        /// Creates the agent monitor on first use or after the previous one was disposed, otherwise
        /// just shows the existing one. Errors, such as a layout not yet built, are logged and the
        /// window is not shown.
        /// </summary>
        public void ShowAgentMonitor()
        {
            try
            {
                // A disposed form cannot be shown again, so its reference is dropped and a fresh
                // window is built.
                if (this.m_agentWindow != null && this.m_agentWindow.IsDisposed)
                {
                    this.m_agentWindow = null;
                }
                if (this.m_agentWindow == null)
                {
                    this.m_agentWindow = new frmMonitor();
                    this.m_agentWindow.FormClosed += new FormClosedEventHandler(AgentFormClosed);
                    this.m_agentWindow.Disposed += new EventHandler(AgentFormDisposed);
                    this.m_agentWindow.CurrentMessage = m_agentMsg;
                    this.m_agentWindow.AcdClient = this;
                    // The display data is rebuilt at open time so the window starts with the
                    // current table rather than the last refresh.
                    this.m_agentData = BuildAgentMessage();
                    this.m_agentWindow.CurrentData = m_agentData;
                    this.m_agentWindow.SelectText = "Select Agents";
                    this.m_agentWindow.Text = this.m_agentMsg.Name;
                    this.m_agentWindow.HasThreshold = false;
                    Point location = m_client.CurSettings.AgentMonLocation;
                    // A saved location of (-1, -1) means none was stored; the window then opens
                    // 100 pixels right of and below the main form's screen origin.
                    if (location.X == -1 && location.Y == -1)
                    {
                        location = new Point(m_client.MainformScreenOrigin.X + 100, m_client.MainformScreenOrigin.Y + 100);
                    }
                    else
                    {
                        // A stored location goes through the client's normalizer, with a 100-pixel
                        // offset passed along, before the mode adjustment below.
                        location = m_client.NormalizeLocation(location, new Point(100, 100));
                    }
                    this.m_agentWindow.Location = this.AdjustLocation(location);
                }
                this.m_agentWindow.Show();
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.ShowAgentMonitor Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Same flow as the agent monitor, for the queue layout, with the form flagged as a queue
        /// monitor and no threshold setting made here.
        /// </summary>
        public void ShowQueueMonitor()
        {
            try
            {
                if (this.m_queueWindow != null && this.m_queueWindow.IsDisposed)
                {
                    this.m_queueWindow = null;
                }
                if (this.m_queueWindow == null)
                {
                    this.m_queueWindow = new frmMonitor();
                    this.m_queueWindow.IsQueueMonitor = true;
                    this.m_queueWindow.FormClosed += new FormClosedEventHandler(this.QueueFormClosed);
                    this.m_queueWindow.Disposed += new EventHandler(this.QueueFormDisposed);
                    this.m_queueWindow.CurrentMessage = this.m_queueMsg;
                    this.m_queueWindow.AcdClient = this;
                    this.m_queueData = BuildQueueMessage();
                    this.m_queueWindow.CurrentData = this.m_queueData;
                    this.m_queueWindow.Text = m_queueMsg.Name;
                    this.m_queueWindow.SelectText = "Select Queues";

                    Point location = m_client.CurSettings.QueueMonLocation;
                    if (location.X == -1 && location.Y == -1)
                    {
                        location = new Point(m_client.MainformScreenOrigin.X + 100, m_client.MainformScreenOrigin.Y + 100);
                    }
                    else
                    {
                        location = m_client.NormalizeLocation(location, new Point(100, 100));
                    }
                    this.m_queueWindow.Location = this.AdjustLocation(location);
                }
                this.m_queueWindow.Show();
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.ShowQueueMonitor Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Closes and forgets both monitors; the close and dispose handlers also null these fields,
        /// so a later Show builds new windows.
        /// </summary>
        public void CloseMonitors()
        {
            if (this.m_agentWindow != null)
            {
                this.m_agentWindow.Close();
                this.m_agentWindow = null;
            }
            if (this.m_queueWindow != null)
            {
                this.m_queueWindow.Close();
                this.m_queueWindow = null;
            }
        }

        #endregion

         #region Methods

        /// <summary>
        /// In the MISPlus window mode a point above the main form's bottom edge is shifted down by
        /// that bottom value; for example, Bottom 300 and Y 150 give Y 450. Other modes return the
        /// point unchanged, as does any error.
        /// </summary>
        internal Point AdjustLocation(Point preferredLocation)
        {
            Point result = preferredLocation;
            try
            {
                if (m_client.WindowMode ==  GuiMode.MISPlus && result.Y < m_client.MainForm.Bottom)
                {
                    result.Y += m_client.MainForm.Bottom;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.AdjustLocation Error: {0}", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Stores the first tables, loads saved layouts or builds defaults, records the agent
        /// column names used by BuildAgentMessage, and fills the state-text map. Sets m_init last
        /// so Connect runs this only once.
        /// </summary>
        internal void Initialize(DataTable agents, DataTable queues)
        {
            m_agentState = agents;
            m_queueState = queues;

            LogUtil.Log("AcdConnection.Initialize");
            
            // A null result means no saved layout or one that could not be read; only then is the
            // default layout built.
            m_agentMsg = LoadAgentMonitor();
            if (m_agentMsg == null)
            {
                LogUtil.Log("AcdConnection.Initialize: agent row count = {0}", agents.Rows.Count);
                m_agentMsg = new DisplayMessage(m_agentState);
                m_agentMsg.Name = Constants.Strings.GetString("AgentMonitor");
                // The default agent layout shows the name, state and time columns, taken by
                // position from the agent table.
                MsgField field = new MsgField(m_agentState.Columns[AGENT_NAME_COL]);
                m_agentMsg.AddField(field);
                field = new MsgField(m_agentState.Columns[AGENT_STATE_COL]);
                m_agentMsg.AddField(field);
                field = new MsgField(m_agentState.Columns[AGENT_TIME_COL]);
                m_agentMsg.AddField(field);
            }

            // Column names are taken by position from the live table whether the layout was loaded
            // or built, so BuildAgentMessage can recognise the state and time fields by name.
            m_agentNameCol = m_agentState.Columns[AGENT_NAME_COL].ColumnName;
            m_agentStateCol = m_agentState.Columns[AGENT_STATE_COL].ColumnName;
            m_agentTimeCol = m_agentState.Columns[AGENT_TIME_COL].ColumnName;

            m_queueMsg = LoadQueueMonitor();
            if (m_queueMsg == null)
            {
                LogUtil.Log("AcdConnection.Initialize: queue row count = {0}", queues.Rows.Count);
                m_queueMsg = new DisplayMessage(m_queueState);
                m_queueMsg.Name = Constants.Strings.GetString("QueueMonitor");
                MsgField field = new MsgField(m_queueState.Columns[QUEUE_NAME_COL]);
                m_queueMsg.AddField(field);

                // Calls and agents columns get a colour threshold only when the server marked the
                // column with an EntityType extended property.
                DataColumn col = m_queueState.Columns[QUEUE_CALLS_COL];
                field = new MsgField(col);
                if (col.ExtendedProperties.ContainsKey("EntityType"))
                {
                    field.DataThreshold = new Threshold();
                    field.DataThreshold.TriggerOnGreaterThan = true;
                    field.DataThreshold.Apply1 = false;
                    field.DataThreshold.Apply2 = false;
                    field.DataThreshold.ApplyDefault = false;
                    field.DataThreshold.DefaultColor = "Lime";
                    field.DataThreshold.Color1 = "Yellow";
                    field.DataThreshold.Color2 = "Red";

                    // Default trigger is greater-than with levels 5 and 10, default colour Lime,
                    // then Yellow and Red, and all three Apply flags off.
                    field.DataThreshold.Level1 = 5;
                    field.DataThreshold.Level2 = 10;
                    String trigger = String.Empty;
                    if (col.ExtendedProperties.ContainsKey("Trigger"))
                    {
                        trigger = col.ExtendedProperties["Trigger"] as String;
                        // A Trigger property of "lt" switches to less-than and swaps the levels to
                        // 10 then 5, so the lower level is checked second.
                        if ("lt".Equals(trigger))
                        {
                            field.DataThreshold.TriggerOnGreaterThan = false;
                            field.DataThreshold.Level1 = 10;
                            field.DataThreshold.Level2 = 5;
                        }
                    }
                }
                m_queueMsg.AddField(field);

                col = m_queueState.Columns[QUEUE_AGENTS_COL];
                field = new MsgField(col);
                if (col.ExtendedProperties.ContainsKey("EntityType"))
                {
                    field.DataThreshold = new Threshold();
                    field.DataThreshold.TriggerOnGreaterThan = true;
                    field.DataThreshold.Apply1 = false;
                    field.DataThreshold.Apply2 = false;
                    field.DataThreshold.ApplyDefault = false;
                    field.DataThreshold.DefaultColor = "Lime";
                    field.DataThreshold.Color1 = "Yellow";
                    field.DataThreshold.Color2 = "Red";

                    field.DataThreshold.Level1 = 5;
                    field.DataThreshold.Level2 = 10;
                    String trigger = String.Empty;
                    if (col.ExtendedProperties.ContainsKey("Trigger"))
                    {
                        trigger = col.ExtendedProperties["Trigger"] as String;
                        if ("lt".Equals(trigger))
                        {
                            field.DataThreshold.TriggerOnGreaterThan = false;
                            field.DataThreshold.Level1 = 10;
                            field.DataThreshold.Level2 = 5;
                        }
                    }
                }
                m_queueMsg.AddField(field);
                
                // The longest-wait field uses levels 60 and 120 and has no trigger override.
                field = new MsgField(m_queueState.Columns[QUEUE_LONG_COL]);
                if (col.ExtendedProperties.ContainsKey("EntityType"))
                {
                    field.DataThreshold = new Threshold();
                    field.DataThreshold.TriggerOnGreaterThan = true;
                    field.DataThreshold.Apply1 = false;
                    field.DataThreshold.Apply2 = false;
                    field.DataThreshold.ApplyDefault = false;
                    field.DataThreshold.DefaultColor = "Lime";
                    field.DataThreshold.Color1 = "Yellow";
                    field.DataThreshold.Color2 = "Red";

                    field.DataThreshold.Level1 = 60;
                    field.DataThreshold.Level2 = 120;
                }
                m_queueMsg.AddField(field);
            } 

            // Cleared first because Dictionary.Add throws on a duplicate key; the map turns each
            // parsed agent state into display text for BuildAgentMessage.
            this.m_agentStateText.Clear();
            this.m_agentStateText.Add(AgentStates.AgentOut, Constants.Strings.GetString("ACDOUT"));
            this.m_agentStateText.Add(AgentStates.AgentBreak, Constants.Strings.GetString("BREAK"));
            this.m_agentStateText.Add(AgentStates.AgentWrap, Constants.Strings.GetString("WRAP"));
            this.m_agentStateText.Add(AgentStates.AgentAvailable, Constants.Strings.GetString("IDLE"));
            this.m_agentStateText.Add(AgentStates.AgentBusy, Constants.Strings.GetString("BUSY"));
            this.m_agentStateText.Add(AgentStates.AgentNonAcd, Constants.Strings.GetString("NON_ACD"));
            this.m_agentStateText.Add(AgentStates.AgentRinging, Constants.Strings.GetString("Ringing"));
            this.m_agentStateText.Add(AgentStates.AgentNoAnswer, Constants.Strings.GetString("NOANSWER"));
            this.m_agentStateText.Add(AgentStates.AgentEmergency, Constants.Strings.GetString("Emergency"));
            this.m_agentStateText.Add(AgentStates.AgentSuperBreakin, Constants.Strings.GetString("BREAKIN"));
            this.m_init = true;
        }


        /// <summary>
        /// Reads the saved agent layout from AgentMonitor.xml under the data folder within the
        /// common application data folder.
        /// </summary>
        internal DisplayMessage LoadAgentMonitor()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AcdConnection.DATA_PATH);
            path = Path.Combine(path, "AgentMonitor.xml");

            return LoadMessage(path);
        }

        internal DisplayMessage LoadQueueMonitor()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AcdConnection.DATA_PATH);
            path = Path.Combine(path, "QueueMonitor.xml");

            return LoadMessage(path);
        }

        /// <summary>
        /// Returns the deserialized layout, or null when the file is absent or reading fails; the
        /// failure is only logged, so Initialize falls back to defaults.
        /// </summary>
        internal DisplayMessage LoadMessage(string path)
        {
            DisplayMessage msg = null;
            try
            {
                if (File.Exists(path))
                {
                    DisplayMessage _msg = new DisplayMessage();
                    TextReader reader = File.OpenText(path);
                    XmlTextReader textWriter = new XmlTextReader(reader);
                    // With no resolver the reader does not fetch external DTDs or entities named
                    // in the file.
                    textWriter.XmlResolver = null;
                    _msg.Deserialize(textWriter);
                    msg = _msg;
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("LoadMessage {0} Error: {1}", path, ex.Message);
            }
            return msg;
        }

        /// <summary>
        /// Rewrites QueueMonitor.xml and then AgentMonitor.xml from the current layouts, skipping
        /// any layout that is null. An exception during the queue file stops the agent file from
        /// being written and is only logged.
        /// </summary>
        internal void SaveMessages()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AcdConnection.DATA_PATH);
                if (m_queueMsg != null)
                {
                    path = Path.Combine(path, "QueueMonitor.xml");
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    TextWriter writer = File.CreateText(path);
                    XmlTextWriter textWriter = new XmlTextWriter(writer);
                    m_queueMsg.Serialize(textWriter);
                    writer.Flush();
                    writer.Close();
                }
                if (m_agentMsg != null)
                {
                    // The path is rebuilt from the base folder because the queue branch above
                    // already appended its file name.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AcdConnection.DATA_PATH);
                    path = Path.Combine(path, "AgentMonitor.xml");
                
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                    TextWriter writer = File.CreateText(path);
                    XmlTextWriter textWriter = new XmlTextWriter(writer);
                    m_agentMsg.Serialize(textWriter);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Save Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Polling loop for the background thread. While connected it fetches both tables and hands
        /// each to its update method; while disconnected it tries to reconnect and waits 20 seconds
        /// after a failed attempt.
        /// </summary>
        internal void RefreshProc()
        {
            bool printError = false;
            int count = 0;
            while (m_enabled)
            {
                if (m_service != null)
                {
                    try
                    {
                        // With the agent monitor open it fetches on every pass, about once a
                        // second; otherwise only when count exceeds 4. Trace: passes 1 to 5 skip
                        // with count 0 to 4, pass 6 fetches and resets, so roughly every fifth
                        // pass. An open queue monitor alone does not speed this up.
                        if (this.m_agentWindow != null || count > 4)
                        {
                            count = 0;
                            DataTable[] tables = m_service.GetDataTables("test", tableNames);
                            for (int i = 0; i < tables.Length; i++)
                            {
                                if (tables[i].TableName.Equals(tableNames[0]))
                                {
                                    this.UpdateAgentTable(tables[i]);
                                }
                                else if (tables[i].TableName.Equals(tableNames[1]))
                                {
                                    this.UpdateQueueTable(tables[i]);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("AcdData.RefreshProc Error: " + ex.Message);
                        // Every failure is logged, but the stack trace only for the first one, to
                        // keep the log short while the server is down.
                        if (!printError)
                        {
                            printError = true;
                            LogUtil.Log(ex.StackTrace);
                        }
                    }
                    count++;
                    Thread.Sleep(950);
                }
                else
                {
                    if (this.m_settings.IsEnabled)
                    {
                        if (!String.IsNullOrEmpty(this.m_settings.ServerIp) && !String.IsNullOrEmpty(this.m_settings.ServerPort))
                        {
                            // HTTP is tried first and TCP only if it fails. Unlike Connect(),
                            // exceptions here are caught inside Connect(string) itself.
                            if (this.Connect("http") == false)
                                this.Connect("tcp");
                        }
                    }
                    // Also reached when ACD is disabled in settings, so the loop then idles in
                    // 20-second sleeps until m_enabled turns false.
                    if (m_service == null)
                        Thread.Sleep(20000);
                }
            }
        }

        /// <summary>
        /// Shows a checklist of all rows of the agent or queue table, pre-checks those already in
        /// the layout's row keys, and on OK replaces the keys with the checked items, saves the
        /// layouts and rebuilds the display data.
        /// </summary>
        internal void SelectRows(DisplayMessage msg)
        {
            int nameCol = 0;
            int idCol = 1;

            string name;
            string id;
            string combo;
            bool selected;
            bool queueMode = false;
            DataTable table = m_agentState;
            SortedList<string, KeyData> list = new SortedList<string, KeyData>();
            frmChkList dlg = new frmChkList();
            dlg.Text = Constants.Strings.GetString("SelectAgents");
            // The layout is recognised by reference; any layout other than the queue layout is
            // treated as the agent layout, using columns 0 and 1.
            if (msg == m_queueMsg)
            {
                queueMode = true;
                nameCol = QUEUE_NAME_COL;
                idCol = QUEUE_ID_COL;
                table = m_queueState;
                dlg.Text = Constants.Strings.GetString("SelectQueues");
            }

            // Holds tableLock so the worker thread cannot swap the table while its rows are read.
            lock (tableLock)
            {
                foreach (DataRow row in table.Rows)
                {
                    name = row[idCol].ToString();
                    id = row[nameCol].ToString();

                    combo = string.Format("{0}:{1}", id, name);
                    // The sorted list orders the dialog items by the combined string; two rows
                    // giving the same combined string make Add throw, and nothing here catches it.
                    list.Add(combo, new KeyData(name, id));
                }
            }

            dlg.CheckedList.Items.Clear();
            foreach (KeyData k in list.Values)
            {
                // An item starts checked when the layout already has a row key whose Name matches
                // the item's name.
                selected = (msg.RowKeys.Find(k.Name) != null);

                dlg.CheckedList.Items.Add(k, selected);
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Locks the layout so the row keys are not read halfway through being replaced.
                lock (msg)
                {
                    LogUtil.Log("Original row count = " + msg.RowCount().ToString());
                    msg.RowKeys.Clear();

                    for (int i = 0; i < dlg.CheckedList.Items.Count; i++)
                    {
                        if (dlg.CheckedList.GetItemChecked(i))
                        {
                            KeyData k = dlg.CheckedList.Items[i] as KeyData;
                            RowKey row = new RowKey();
                            row.ID = k.ID;
                            row.Name = k.Name;
                            msg.RowKeys.Add(row);
                        }
                        else
                        {
                            LogUtil.Log("Ignore row " + dlg.CheckedList.Items[i]);
                        }
                    }
                    LogUtil.Log("Revised row count = " + msg.RowCount().ToString());
                }
                // Saves both layouts, then rebuilds from the stored table so the window shows the
                // new selection without waiting for the next poll.
                this.SaveMessages();

                if (queueMode)
                {
                    this.UpdateQueueTable(m_queueState);
                }
                else
                {
                    this.UpdateAgentTable(m_agentState);
                }
            }
        }

        /// <summary>
        /// Swaps in the new agent table and rebuilds the display data under tableLock, then hands
        /// the data to the monitor if one is open. Errors are logged and the previous data stays on
        /// screen.
        /// </summary>
        internal void UpdateAgentTable(DataTable agents)
        {
            try
            {
                lock (tableLock)
                {
                    this.m_agentState = agents;
                    this.m_agentMsg.ReferenceTable = agents;
                    this.m_agentData = this.BuildAgentMessage();
                }

                // A loaded window is updated in place; one not loaded yet just gets the data to
                // show once it loads.
                if (this.m_agentWindow != null)
                {
                    if (this.m_agentWindow.IsLoaded)
                    {
                        this.m_agentWindow.UpdateData(this.m_agentData);
                    }
                    else
                    {
                        this.m_agentWindow.CurrentData = this.m_agentData;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.UpdateAgentTable Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Queue counterpart of UpdateAgentTable, with the same locking and window hand-off.
        /// </summary>
        internal void UpdateQueueTable(DataTable queues)
        {
            try
            {
                lock (tableLock)
                {
                    this.m_queueState = queues;
                    this.m_queueMsg.ReferenceTable = queues;
                    this.m_queueData = this.BuildQueueMessage();
                }
                if (this.m_queueWindow != null)
                {
                    if (this.m_queueWindow.IsLoaded)
                    {
                        this.m_queueWindow.UpdateData(this.m_queueData);
                    }
                    else
                    {
                        this.m_queueWindow.CurrentData = this.m_queueData;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("AcdConnection.UpdateQueueTable Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Points the queue layout at the current table and lets it copy its selected rows and
        /// fields into a new message, with White as the colour argument.
        /// </summary>
        internal DataMessage BuildQueueMessage()
        {
            DataMessage msg = new DataMessage();
            this.m_queueMsg.ReferenceTable = this.m_queueState;
            this.m_queueMsg.CopyTo(msg, "White", true);
            // With no rows selected the message's rows are cleared, so an empty selection shows
            // headers only.
            if (this.m_queueMsg.RowCount() == 0)
                msg.Rows.Clear();
            return msg;
        }

        /// <summary>
        /// Builds the agent monitor message: one header per layout field, then one row per table
        /// row whose agent ID matches a selected row key, sorted by name and ID, with state text,
        /// state colour and formatted idle time.
        /// </summary>
        internal DataMessage BuildAgentMessage()
        {
            DataMessage msg = new DataMessage();

            MsgHeader header;
            MsgRow row;
            MsgCell cell;
            DataTable table;
            SortedList<string, DataRow> list = new SortedList<string, DataRow>();
            int idleSecs;
            TimeSpan span;
            string agentState = string.Empty;
            msg.Name = m_agentMsg.Name;

            // A layout loaded without a table is bound to the current agent table here.
            table = m_agentMsg.ReferenceTable;
            if (table == null)
            {
                table = m_agentState;
                m_agentMsg.ReferenceTable = table;
            }

            foreach (MsgField f in m_agentMsg.Fields)
            {
                header = new MsgHeader();
                header.Text = f.Moniker;
                // Any field with a header colour set gets a Blue header; the stored colour value
                // itself is not used.
                if (!String.IsNullOrEmpty(f.HeaderColor))
                {
                    header.Color = "Blue";
                }

                msg.Headers.Add(header);
            }

            // No rows are built when the layout reports a row count of zero, so an empty selection
            // shows headers only.
            if (m_agentMsg.RowCount() > 0)
            {
                foreach (DataRow r in table.Rows)
                {
                    foreach (RowKey key in m_agentMsg.RowKeys)
                    {
                        // string.Equals(object) matches only when the cell holds a string with the
                        // same value, so IDs stored as other types never match.
                        if (key.ID.Equals(r[AGENT_ID_COL]))
                        {
                            // The key is "name:id", so rows come out sorted by agent name; a
                            // repeated name and ID pair makes Add throw, which UpdateAgentTable
                            // logs.
                            list.Add(string.Format("{0}:{1}", r[AGENT_NAME_COL], r[AGENT_ID_COL]), r);
                        }
                    }
                }

                foreach (DataRow r in list.Values)
                {
                    row = new MsgRow();
                    bool idleFlag = true;
                    string agentData = null;
                    AgentStates agent = AgentStates.AgentOut;
                    agentState = r[AGENT_STATE_COL].ToString();
                    // The state cell may carry extra data after a dash; for example, "AgentBusy -
                    // 1234" gives state "AgentBusy" and data "1234". A dash at position 0 does not
                    // split.
                    int pos = agentState.IndexOf('-');
                    if (pos > 0)
                    {
                        agentData = agentState.Substring(pos + 1).Trim();
                        agentState = agentState.Substring(0,pos).Trim();
                    }
                    // The state text must name an AgentStates member exactly, or Enum.Parse throws
                    // and the whole rebuild fails.
                    agent = (AgentStates)Enum.Parse(agent.GetType(), agentState);
                    // Logged-out agents get a blank time cell; every other state shows the elapsed
                    // time.
                    idleFlag = (agent == AgentStates.AgentOut) ? false : true;
                    foreach (MsgField f in m_agentMsg.Fields)
                    {
                        DataColumn col = table.Columns[f.ColumnName];
                        cell = new MsgCell();
                        cell.Text = string.Empty;
                        cell.Color = "White";

                        if (f.ColumnName.Equals(m_agentStateCol))
                        {
                            if (this.m_agentStateText.ContainsKey(agent))
                            {
                                cell.Text = this.m_agentStateText[agent];
                            }
                            switch (agent)
                            {
                                case AgentStates.AgentOut:
                                    cell.Color = "LightCyan";
                                    idleFlag = false;
                                    break;
                                case AgentStates.AgentAvailable:
                                    cell.Color = "Lime";
                                    break;
                                case AgentStates.AgentBreak:
                                    cell.Color = "Orange";
                                    break;
                                case AgentStates.AgentBusy:
                                    // Only the busy state shows the extra data, appended after the
                                    // state text.
                                    if (!String.IsNullOrEmpty(agentData))
                                        cell.Text += " - " + agentData;
                                    cell.Color = "Red";
                                    break;
                                case AgentStates.AgentNonAcd:
                                    cell.Color = "LightGray";
                                    break;
                                case AgentStates.AgentRinging:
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
                                default:
                                    break;
                            }
                        }
                        else if (f.ColumnName.Equals(m_agentTimeCol))
                        {
                            cell.Color = "White";
                            if (idleFlag)
                            {
                                idleSecs = Convert.ToInt32(r[AGENT_TIME_COL]);
                                span = TimeSpan.FromSeconds(idleSecs);
                                // Under an hour the leading "00:" is dropped: 125 seconds gives
                                // "00:02:05", shown as "02:05". 3725 seconds stays "01:02:05".
                                if (span.Hours == 0)
                                {
                                    cell.Text = span.ToString().Substring(3);
                                }
                                else
                                {
                                    cell.Text = span.ToString();
                                }
                            }
                            else
                            {
                                cell.Text = string.Empty;
                            }
                        }
                        else
                        {
                            cell.Text = r[f.ColumnName].ToString();
                            cell.Color = "White";
                        }
                        row.Cells.Add(cell);
                    }
                    msg.Rows.Add(row);
                }
            }
            return msg;
        }

        /// <summary>
        /// Clearing the reference on close and on dispose makes the next ShowQueueMonitor build a
        /// new window.
        /// </summary>
        private void QueueFormClosed(object sender, FormClosedEventArgs e)
        {
            LogUtil.Log("AcdConnection.QueueFormClosed");
            this.m_queueWindow = null;
        }

        private void QueueFormDisposed(object sender, EventArgs e)
        {
            LogUtil.Log("AcdConnection.QueueFormDisposed");
            this.m_queueWindow = null;
        }

        private void AgentFormClosed(object sender, FormClosedEventArgs e)
        {
            LogUtil.Log("AcdConnection.AgentFormClosed");
            this.m_agentWindow = null;
        }
        
        /// <summary>
        /// Covers forms disposed without a close event; the next ShowAgentMonitor builds a new
        /// window.
        /// </summary>
        private void AgentFormDisposed(object sender, EventArgs e)
        {
            LogUtil.Log("AcdConnection.AgentFormDisposed");
            this.m_agentWindow = null;
        }
        #endregion

        #region Constants

        private const string DATA_PATH = @"LorvoNix\PC Phone";
        private const string SERVER_URI = "VisionService";
        /// <summary>
        /// Table names requested from and matched against the server; index 0 is the agent table
        /// and index 1 the queue table.
        /// </summary>
        internal static string[] tableNames = new string[] { "Agent State", "Queue State" };
        /// <summary>
        /// Column positions in the agent table; Initialize, SelectRows and BuildAgentMessage read
        /// cells by these indices, so the server's column order must match.
        /// </summary>
        private const int AGENT_NAME_COL = 0;
        private const int AGENT_ID_COL = 1;
        private const int AGENT_LOGIN_COL = 2;
        private const int AGENT_STATE_COL = 3;
        private const int AGENT_TIME_COL = 4;
        private const int AGENT_CALLER_COL = 5;

        /// <summary>
        /// Column positions in the queue table, used by Initialize and SelectRows.
        /// </summary>
        private const int QUEUE_NAME_COL = 0;
        private const int QUEUE_ID_COL = 1;
        private const int QUEUE_STATE_COL = 2;
        private const int QUEUE_AGENTS_COL = 3;
        private const int QUEUE_IDLE_COL = 4;
        private const int QUEUE_BUSY_COL = 5;
        private const int QUEUE_CALLS_COL = 6;
        private const int QUEUE_LONG_COL = 7;
        #endregion

        #region Data Members

        internal AcdSettings m_settings;
        internal ICtiClient m_client;
        internal AcdAgentStates m_currentState;
        internal AcdButtons m_buttons;
        internal string m_currentAgent;
        internal DataTable m_agentState;
        internal DataTable m_queueState;
        internal DisplayMessage m_agentMsg;
        internal DisplayMessage m_queueMsg;
        internal frmMonitor m_agentWindow;
        internal frmMonitor m_queueWindow;
        internal DataMessage m_queueData;
        internal DataMessage m_agentData;
        internal Thread m_worker;
        internal IVisionService m_service;
        internal bool m_enabled;
        internal bool m_init;
        /// <summary>
        /// Guards replacing the state tables and rebuilding the display data between the worker
        /// thread and the dialog in SelectRows.
        /// </summary>
        internal object tableLock = new object();
        internal string m_agentStateCol = String.Empty;
        internal string m_agentTimeCol = String.Empty;
        internal string m_agentNameCol = String.Empty;
        internal string m_agentCallerCol = String.Empty;

        internal bool m_hasWrap;
        internal bool m_hasLogin;
        internal bool m_hasRest;
        internal bool m_hasEmg;
        /// <summary>
        /// Display text for each parsed agent state, filled by Initialize; states without an entry
        /// show empty state text.
        /// </summary>
        internal Dictionary<AgentStates, string> m_agentStateText = new Dictionary<AgentStates, string>();

        #endregion
    }
}
