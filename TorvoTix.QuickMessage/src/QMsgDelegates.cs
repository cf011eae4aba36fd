/*
 * Callback signatures for received messages, replies and user login or logout. A reply carries
 * both the original message and the reply text.
 */
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage {
    public delegate void MessageReceivedEvent(QMsgUser sender, QMsgMessage msg);
    public delegate void MessageReplyEvent(QMsgUser sender, QMsgMessage original, string reply);
    public delegate void QMUserLoggedInEvent(QMsgUser user);
    public delegate void QMUserLoggedOutEvent(QMsgUser user);
}
