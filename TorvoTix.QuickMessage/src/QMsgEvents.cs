/*
 * Delegate shapes for message, reply, login and logout notifications, and the event-type codes
 * carried by the event records the service queues to monitors.
 */
namespace TorvoTix.QuickMessage
{
  public delegate void MessageReceivedEvent( QMsgUser sender, QMsgMessage msg );
  public delegate void MessageReplyEvent( QMsgUser sender, QMsgMessage original, string reply );
  public delegate void QMUserLoggedInEvent( QMsgUser user );
  public delegate void QMUserLoggedOutEvent( QMsgUser user );

  /// <summary>
  /// The kinds of events raised by the message service
  /// </summary>
  public enum QMsgEventTypes
  {
    MsgReceived = 0,
    ReplyReceived = 1,
    UserLogin = 2,
    UserLogout = 3,
  }
}
