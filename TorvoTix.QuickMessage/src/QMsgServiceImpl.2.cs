/*
 * Central message service reached through .NET remoting. All state lives in static fields, so
 * every instance sees the same defined users, logged-in clients, templates and monitor list.
 * Initialize is expected to run first: it loads or creates the template file, starts a 15-second
 * watchdog and creates the UDP sender if none was supplied. Sends and replies are routed to the
 * target's client object, which turns them into events queued on every registered monitor. The
 * watchdog logs out clients with old pings and drops stale or orphaned monitors.
 */
using System;
using System.Collections.Specialized;
using System.Threading;

using System.Net;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Constants;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
  /// <summary>
  /// This is the 'remote' object for the QuickMessage service
  /// </summary>
  public class QMsgServiceImpl : MarshalByRefObject, IQMsgService
  {
    /// <summary>
    /// Every user allowed to log in; Login refuses ids missing here, and InactiveUsers is computed
    /// against this list.
    /// </summary>
    internal static QMsgUserList definedUsers = new QMsgUserList();
    /// <summary>
    /// Logged-in clients, looked up by user id; shared by Login, Logout, HandlePing, the routing
    /// methods and the watchdog.
    /// </summary>
    internal static QMsgClientList currentClients = new QMsgClientList();

    /// <summary>
    /// Responses and message templates held together so one XML file stores both; LoadTemplates
    /// replaces this whole object.
    /// </summary>
    internal static QDataMsg dataMessage = new QDataMsg();
    /// <summary>
    /// Owns the UDP event sources; Initialize creates one only if the EventSender setter hasn't
    /// supplied it first.
    /// </summary>
    internal static UdpEventSender udpSender;
    public static UdpEventSender EventSender 
    {
      get { return udpSender; }
      set { udpSender = value; }
    }
    /// <summary>
    /// The template file sits in the executable's start folder.
    /// </summary>
    private static string baseDir = Application.StartupPath;
    internal const string TEMPLATE_FILE = "MsgTemplates.xml";

    /// <summary>
    /// Held in a static field so the timer stays referenced for as long as it should keep firing.
    /// </summary>
    private static System.Threading.Timer watchDog = null;

    public static void Initialize()
    {
      // Templates load first so dataMessage holds the saved file or the defaults before any client
      // copies them.
      QMsgServiceImpl.LoadTemplates();
      watchDog = new System.Threading.Timer( new TimerCallback( WatchdogProc ), 
                            string.Empty,
                            15000,  // Init after 15 secs
                            15000 ); // Do every 15 secs

      // A sender set through EventSender before this call is kept as it is.
      if( udpSender == null )
      {
        udpSender = new UdpEventSender( 0 );
        udpSender.Initialize();
      }
    }

    public static QMsgUserList GetUserList()
    {
      return definedUsers;
    }
    /// <summary>
    /// The first constructed instance; client handlers and the watchdog queue events and log users
    /// out through it.
    /// </summary>
    internal static QMsgServiceImpl currentService = null;

    /// <summary>
    /// Delivers once per recipient: each recipient id is looked up among logged-in clients, whose
    /// handler queues a MsgReceived event. Recipients not logged in are only logged, so a message
    /// to three users with one offline yields two events, each queued to every monitor.
    /// </summary>
    public static void HandleMsgSend( IQMsgClient sender, QMsgMessage msg )
    {
      foreach( QMsgUser user in msg.Recipients )
      {
        QMsgClientImpl client = (QMsgClientImpl)currentClients.FindById( user.UniqueID );
        if( client != null )
        {
          client.HandleMsgReceived( sender.User, msg );
        }
        else
        {
          LogUtil.Log( "QMsgService.HandleMsgSend:  No client found for receiver {0} for msg from {1}", user.Name, sender.Name );
        }
      }
    }
    /// <summary>
    /// Routes a reply to the original message's sender. If the original has no sender, or that
    /// sender isn't logged in, only a log line is written and nothing is queued.
    /// </summary>
    public static void HandleReply( IQMsgClient sender, QMsgMessage msg, string reply )
    {
      if( msg.Sender != null )
      {
        QMsgClientImpl client = (QMsgClientImpl)currentClients.FindById( msg.Sender.UniqueID );
        if( client != null )
        {
          client.HandleReply( sender.User, msg, reply );
        }
        else
        {
          LogUtil.Log( "QMsgService.HandleReply:  No client found for sender {0} on reply from {1}", msg.Sender.Name, sender.Name );
        }
      }
      else
      {
        LogUtil.Log( "QMsgService.HandleReply:  No sender on original msg found for reply from {0}", sender.Name );
      }
    }

    /// <summary>
    /// Re-adds a pinging client that is missing from the list; a client already listed isn't added
    /// twice.
    /// </summary>
    public static void HandlePing( IQMsgClient sender )
    {
      if( currentClients.IndexOf( sender ) < 0 )
      {
        currentClients.Add( sender );
      }
    }

    /// <summary>
    /// Replaces dataMessage with the file's contents when the file exists; otherwise builds the
    /// defaults and writes them, so the next start finds the file. A read or parse error is logged
    /// and leaves dataMessage as it was, since the assignment happens only after Deserialize
    /// returns.
    /// </summary>
    public static void LoadTemplates()
    {
      try
      {
        string filePath = baseDir + "\\" + TEMPLATE_FILE;
        if( File.Exists( filePath  ) )
        {
          XmlSerializer s = new XmlSerializer( dataMessage.GetType() );
          StreamReader  r = new StreamReader( filePath );

          dataMessage = (QDataMsg)s.Deserialize( r );
          r.Close();
        }
        else
        {
          // create an initial defaults file
          SetupDefaults();
          SaveTemplates();
        }
      }
      catch( Exception x )
      {
        LogUtil.Log( "QMsgService.LoadTemplates Error: " + x.Message );
      }

    }
    
    /// <summary>
    /// Appends six responses and seven templates, each template prompting with some of those same
    /// response strings. It only adds, so running it on a filled dataMessage would place copies
    /// beside the existing entries.
    /// </summary>
    internal static void SetupDefaults()
    {
      string defaultResponse = GetString( "QMSendToMe" );
      dataMessage.ResponseList.Add( defaultResponse );

      string vmailResponse = GetString( "QMVoiceMail" );
      dataMessage.ResponseList.Add( vmailResponse );

      string taketMsgResponse = GetString( "QMTakeMsg" );
      dataMessage.ResponseList.Add( taketMsgResponse );
     
      string parkResponse = GetString( "QMPark" );
      dataMessage.ResponseList.Add( parkResponse );

      string okResponse = GetString( "QMOK" );
      dataMessage.ResponseList.Add( okResponse );

      string onMyWayResponse = GetString( "QMOnMyWay" );
      dataMessage.ResponseList.Add( onMyWayResponse );
      
      // default msgs
      string onPhoneText = GetString( "QMOnPhone" );

      // The first template uses the parameterless constructor with Text set afterwards, and offers
      // four prompts.
      QMsgMessage msg = new QMsgMessage();
      msg.Text = onPhoneText;
      msg.Prompts.Add( defaultResponse );
      msg.Prompts.Add( vmailResponse );
      msg.Prompts.Add( taketMsgResponse );
      msg.Prompts.Add( parkResponse );
      dataMessage.MessageTemplates.Add( msg );

      string someoneCalledText = GetString( "QMSomeoneCalled" );
      msg = new QMsgMessage( someoneCalledText );
      msg.Prompts.Add( okResponse );
      dataMessage.MessageTemplates.Add( msg );

      string pleaseCallBackText = GetString( "QMPleaseCallBack" );
      msg = new QMsgMessage( pleaseCallBackText );
      msg.Prompts.Add( okResponse );
      dataMessage.MessageTemplates.Add( msg );

      string parkedAtText = GetString( "QMParkedAt" );
      msg = new QMsgMessage( parkedAtText );
      msg.Prompts.Add( okResponse );
      dataMessage.MessageTemplates.Add( msg );

      string someonToSeeYouText = GetString( "QMSomeonToSeeYou" );
      msg = new QMsgMessage( someonToSeeYouText );
      msg.Prompts.Add( okResponse );
      msg.Prompts.Add( onMyWayResponse );
      dataMessage.MessageTemplates.Add( msg );

      string lookingForYouText = GetString( "QMLookingForYou" );
      msg = new QMsgMessage( lookingForYouText );
      msg.Prompts.Add( okResponse );
      dataMessage.MessageTemplates.Add( msg );

      string lateForMeeting = GetString( "QMLateForMeeting" );
      msg = new QMsgMessage( lateForMeeting );
      msg.Prompts.Add( okResponse );
      msg.Prompts.Add( onMyWayResponse );
      dataMessage.MessageTemplates.Add( msg );
    }

    /// <summary>
    /// Overwrites the whole file with the current dataMessage; every template or response edit
    /// calls this, so the file follows memory after each change. Errors are logged, not thrown.
    /// </summary>
    public static void SaveTemplates()
    {
      try
      {
        XmlSerializer s = new XmlSerializer( dataMessage.GetType() );
        StreamWriter  w = new StreamWriter( baseDir + "\\" + TEMPLATE_FILE );

        s.Serialize( w, dataMessage );
        w.Flush();
        w.Close();

      }
      catch( Exception x )
      {
        LogUtil.Log( "QMsgService.SaveTemplates Error: " + x.Message );
      }

    }

    /// <summary>
    /// Reads the text for a key from Constants.Strings; SetupDefaults builds every default through
    /// it.
    /// </summary>
    public static string GetString( string key )
    {
      string result = null;
      result = Constants.Strings.GetString( key );
      return result;
    }

    /// <summary>
    /// Runs every 15 seconds on a timer thread. With the 18 * 15 = 270 second limit and a 15-second
    /// tick, a client last pinged at 0 s is first flagged on the tick after 270 s, so logout
    /// happens between 270 and 285 s. Stale clients are collected under the lock and logged out
    /// afterwards, because Logout changes currentClients.
    /// </summary>
    internal static void WatchdogProc( object state )
    {
      try
      {
        TimeSpan diff;
        // check for the idle users in the user list
        QMsgClientList remClients = new QMsgClientList();
        UdpSourceList remMonitors = null;
        lock( currentClients )
        {
          foreach( IQMsgClient client in currentClients )
          {
            diff = DateTime.Now.Subtract( client.LastPingTime );
            if( diff.TotalSeconds > (18 * 15) ) // 4.5 mins
            {
              remClients.Add( client );
            }
          }
        }
        foreach( IQMsgClient client in remClients )
        {
          if( currentService != null )
          {
            LogUtil.Log( "QMsgService.Watchdog: Logout client {0} with last ping of {1}", 
                         client.Name, client.LastPingTime.ToLongTimeString() );
            // Logout removes by user id and queues UserLogout; the check below removes the client
            // object itself if it is still listed.
            currentService.Logout( client.User );
            if( currentClients.IndexOf( client ) >= 0 )
            {
              currentClients.Remove( client );
            }
          }
          else
          {
            // With no service instance no logout event can be queued, so the client is only
            // dropped from the list.
            LogUtil.Log( "QMsgService.Watchdog: Removing client {0}", client.Name );
            currentClients.Remove( client );
          }
        }
        remClients.Clear();
        // check for the idle monitor sources
        lock( m_monitors )
        {
          foreach( UdpEventSource mon in m_monitors )
          {
            // Only monitors with events waiting are candidates; one with nothing pending is kept
            // however old its last fetch. A pending one is dropped when flagged orphan or
            // unfetched for over 270 s.
            if( mon.IsEventPending )
            {
            
              // if the last pickup was a very long time ago
              diff = DateTime.Now.Subtract( mon.LastFetchTime );
              if( diff.TotalSeconds > (18 * 15 ) || mon.IsOrphan ) // 4.5 mins
              {
                // its dead
                if( remMonitors == null )
                {
                  // Built only when something is to be dropped, so a quiet pass allocates nothing.
                  remMonitors = new UdpSourceList();
                }
                remMonitors.Add( mon );
              }
            }
          }
        }
        // if we want to drop any monitors
        if( remMonitors != null )
        {
          foreach( UdpEventSource remMon in remMonitors )
          {
            // Each removal takes the lock separately, and the removal from the UDP sender runs
            // outside it.
            lock( m_monitors )
            {
              m_monitors.Remove( remMon );
            }
            // remove from our event sender
            udpSender.RemoveSource( remMon );
            LogUtil.Log( "QMsgService.Watchdog Remove orphan monitor {0} with last fetch time of {1} and event count = {2}", 
                          remMon.ToString(), remMon.LastFetchTime.ToLongTimeString(), remMon.PendingCount );
          }
          remMonitors.Clear();
        }
      }
      catch( Exception x )
      {
        // A failure ends the rest of this pass; the next tick starts over from the current lists.
        LogUtil.Log( "QMsgService.WatchdogProc Error: " + x.Message );
      }
    }

    #region IQMService implementation



    public QMsgServiceImpl() : base()
    {
      // Only the first instance becomes currentService; later instances still share all the static
      // state.
      if( currentService == null )
      {
        currentService = this;
      }
    }

    ~QMsgServiceImpl()
    {
      try
      {
        // Cleared only when this instance owns it, so a finalized extra instance leaves the
        // current one in place.
        if( this == currentService )
        {
          currentService = null;
        }
      }
      catch{;}
    }

    #region Other Implementation
    internal bool HasMonitor( UdpEventSource mon )
    {
      return ( m_monitors.IndexOf( mon ) >= 0 );
    }
    #endregion

    public override object InitializeLifetimeService()
    {
      System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
      
      // Lease times may be set only while the lease is still in its initial state, so later calls
      // return it unchanged.
      if( lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial )
      {
        lease.InitialLeaseTime = TimeSpan.FromHours(168); // 1 wk
        lease.SponsorshipTimeout = TimeSpan.FromHours(168); // 1 wk
        lease.RenewOnCallTime = TimeSpan.FromHours(168);    // 1 wk
      }
      return lease;
    }

    /// <summary>
    /// Returns the live shared list, so changes made through it affect the service directly.
    /// </summary>
    public QMsgUserList AllUsers 
    {
      get { return definedUsers; }
    }

    public QMsgList MessageTemplates
    {
      get { return dataMessage.MessageTemplates; }
      set { dataMessage.MessageTemplates = value; }
    }

    public QMsgUserList ActiveUsers 
    {
      get 
      { 
        // Builds a fresh list from the clients' users, so callers can change it without touching
        // currentClients.
        QMsgUserList result = new QMsgUserList();
        foreach( IQMsgClient client in currentClients )
        {
          result.Add( client.User );
        }
        return result;
      }
    }
    public StringCollection Responses
    {
      get { return dataMessage.ResponseList; }
      set 
      { 
        // A new response list is written to the file at once.
        dataMessage.ResponseList = value; 
        SaveTemplates();
      }
    }

    /// <summary>
    /// Defined users with no client under their id; with A, B and C defined and only B logged in,
    /// it returns A and C.
    /// </summary>
    public QMsgUserList InactiveUsers 
    {
      get 
      { 
        QMsgUserList result = new QMsgUserList();
        foreach( QMsgUser user in definedUsers )
        {
          IQMsgClient client = currentClients.FindById( user.UniqueID );
          if( client == null )
          {
            result.Add( user );
          }
        }
        return result;
      }
    }

  
    public void AddTemplate( QMsgMessage msg )
    {
      // Going through UpdateTemplate means an id already present is updated rather than added
      // twice.
      UpdateTemplate( msg );
    }

    public void RemoveTemplate( QMsgMessage msg )
    {
      // Removal is by UniqueID, so any message object carrying the template's id removes it.
      dataMessage.MessageTemplates.Remove( msg.UniqueID );
      SaveTemplates();
    }

    public void UpdateTemplate( QMsgMessage msg )
    {
      // Matches by UniqueID; a match keeps its own object and has its text and prompts replaced in
      // place, so references held elsewhere see the change.
      QMsgMessage t = dataMessage.MessageTemplates.FindById( msg.UniqueID );
      if( t == null )
      {
        dataMessage.MessageTemplates.Add( msg );
      }
      else
      {
        t.Text = msg.Text;
        t.Prompts.Clear();
        foreach( string prompt in msg.Prompts )
        {
          t.Prompts.Add( prompt );
        }
      }
      SaveTemplates();
    }

    public void AddUser( QMsgUser user )
    {
      // A user whose id is already defined is ignored; users aren't written to the template file.
      if( definedUsers.FindById( user.UniqueID ) == null )
      {
        definedUsers.Add( user );
      }
    }

    public void RemoveUser( QMsgUser user )
    {
      definedUsers.Remove( user.UniqueID );
    }

    public void UpdateUser( QMsgUser user )
    {
      QMsgUser u = definedUsers.FindById( user.UniqueID );
      // A missing id is inserted; otherwise only Name and Description are copied onto the stored
      // user.
      if( u == null )
      {
        definedUsers.Add( user );
      }
      else
      {
        u.Name = user.Name;
        u.Description = user.Description;
      }
    }

    /// <summary>
    /// Three outcomes: a user already logged in gets the existing client after a ping; a defined
    /// user gets a new client and a UserLogin event; an undefined user gets null.
    /// </summary>
    public IQMsgClient Login( QMsgUser user )
    {
      IQMsgClient client = currentClients.FindById( user.UniqueID );
      if( client == null )
      {
        // check that this user is defined in our def list
        QMsgUser defU = definedUsers.FindById( user.UniqueID );
        if( defU != null )
        {
          client = new QMsgClientImpl( user );
          currentClients.Add( client );
          LogUtil.Log( "QMsgService.Login: Add Client {0}", client.Name );
          try
          {
            QMsgEventArgs evt = new QMsgEventArgs( QMsgEventTypes.UserLogin,
                                                 user );
            // Queueing failures are swallowed so the new client is still returned.
            QueueEvent( evt );
          }
          catch{;}
        }
      }
      else
      {
        LogUtil.Log( "QMsgService.Login: Client Exists for user {0}", user.Name );
        client.Ping();
      }

      return client;
    }


    public void Logout( QMsgUser user )
    {
      QMsgClientImpl client = currentClients.FindById( user.UniqueID ) as QMsgClientImpl;
      try
      {
        // UserLogout is queued before removal, so it goes out even when the user had no client.
        QMsgEventArgs evt = new QMsgEventArgs( QMsgEventTypes.UserLogout,
                                             user );
        QueueEvent( evt );
      }
      catch{;}
      currentClients.Remove( user.UniqueID );
      if( client != null )
      {
        // The client runs its own logout steps after it has left the list.
        client.ProcessLogout();
      }
      LogUtil.Log( "QMsgService.Logout: Remove Client {0}", user.Name );
    }

    public UdpEventSource AddSurrogate( Guid id, IPEndPoint ep )
    {
      // An existing source for this id is reused, so repeated calls share one source and the
      // passed endpoint is then not applied.
      UdpEventSource mon = udpSender.Sources.Find( id );
      if( mon == null )
      {
        mon = new UdpEventSource( id, ep );
        udpSender.AddSource( mon );
        LogUtil.Log( "QMsgService.AddSurrogate for {0}", mon.ToString() );
      }

      // add this to our list of active event monitors
      if( m_monitors.IndexOf( mon ) < 0 )
      {
        m_monitors.Add( mon );
      }
      return mon;
    }

    public void RemoveSurrogate( Guid id )
    {
      // Only ids in m_monitors are handled; a source known to the sender but not listed here stays
      // with the sender.
      UdpEventSource mon = m_monitors.Find( id );
      if( mon != null )
      {
        m_monitors.Remove( mon );
        udpSender.RemoveSource( mon );
        LogUtil.Log( "QMsgService.RemoveSurrogate for {0}", mon.ToString() );
      }

    }


    public virtual bool SendNotify( Guid id, IPEndPoint receiver )
    {
      // Creates the sender on demand by running the full Initialize, which also reloads templates
      // and starts a new watchdog.
      if( udpSender  == null )
      {
        QMsgServiceImpl.Initialize();
      }
      LogUtil.Log( "Send Event Notify to " + receiver.ToString() );
      bool result = false;
      try
      {
        // Returns false when the send throws; the error and stack trace are logged.
        result = udpSender.SendNotify( id, receiver );
      }
      catch( Exception x )
      {
        LogUtil.Log( "QMsgService.SendNotify Error: " + x.Message );
        LogUtil.Log( x.StackTrace );
      }
      return result;
    }

    #endregion

    #region Event Support
    /// <summary>
    /// Hands the event to each monitor; a monitor whose QueueEvent throws is treated as orphaned
    /// and afterwards removed from m_monitors and from the UDP sender. Removal waits until the loop
    /// ends because it would otherwise alter the collection the foreach is enumerating.
    /// </summary>
    internal void QueueEvent( QMsgEventArgs evt )
    {
      // iterate thru the list of event subscribers and then send it
      System.Collections.Generic.List<UdpEventSource> orphans = null;
      foreach( UdpEventSource m in m_monitors )
      {
        try
        {
          m.QueueEvent( evt );
        }
        catch( Exception )
        {
          if( orphans == null )
          {
            orphans = new System.Collections.Generic.List<UdpEventSource>();
          }
          orphans.Add( m );
        }
      }
      // now walk thru our list of orphaned event receivers...
      if( orphans != null )
      {
        for( int i=0; i<orphans.Count; i++ )
        {
          m_monitors.Remove( orphans[i] );
          //  remove from the event sender cached list
          EventSender.RemoveSource( orphans[i] );
        }
      }
    }
    #endregion
    #region Monitors
    /// <summary>
    /// Monitors receiving every queued event; the watchdog locks it, and AddSurrogate,
    /// RemoveSurrogate and QueueEvent change it.
    /// </summary>
    internal static UdpSourceList m_monitors = new UdpSourceList();
  
    #endregion
  }
}
