/*
 * Server-side client object that the service's Login creates for a user. Construction copies the
 * service's current message templates, adds the client to the service's shared client list and
 * calls the base ping. The two handlers turn an incoming message or reply into an event record and
 * hand it to the current service, which queues it to every registered monitor.
 */
using System.Runtime.Remoting.Lifetime;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
  /// <summary>
  /// A QMsgClient implementation
  /// </summary>
  public class QMsgClientImpl : QMsgClient
  {
    /// <summary>
    /// Our ctor
    /// </summary>
    /// <param name="user"></param>
    public QMsgClientImpl( QMsgUser user ) : base(user)
    {
      msgTemplates.CopyFrom( QMsgServiceImpl.dataMessage.MessageTemplates );
      QMsgServiceImpl.currentClients.Add( this );
      ping();
    }
    #region Event Handling
    /// <summary>
    /// Respond to coreEvent
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="msg"></param>
    public void HandleMsgReceived( QMsgUser sender, QMsgMessage msg )
    {
      // The recipient slot is left null; the event carries only the sender and the message.
      QMsgEventArgs evt = new QMsgEventArgs( QMsgEventTypes.MsgReceived,
        sender, null, msg );

      // pass this along to the all connected peers
      QMsgServiceImpl.currentService.QueueEvent( evt );
    }

    /// <summary>
    /// Respond to a core event
    /// </summary>
    /// <param name="sender"></param>
    public void HandleReply( QMsgUser sender, QMsgMessage msg, string reply )
    {
      QMsgEventArgs evt = new QMsgEventArgs( QMsgEventTypes.ReplyReceived,
        sender, null, msg, reply );

      // pass this along to the all connected peers
      QMsgServiceImpl.currentService.QueueEvent( evt );
    }
    #endregion
  }
}
