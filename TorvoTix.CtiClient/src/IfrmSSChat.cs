/*
 * Declares what a chat window must offer so callers can pass it the other party's acceptance,
 * decline, idle or active state, incoming messages and the end of the chat.
 */
namespace TorvoTix.CtiClient
{
    internal interface IfrmSSChat
    {
        void ChatDeclined();
        void ChatAccepted();
        void RemoteIdle(TorvoTix.QuickMessage.QMsgUser user);
        void RemoteActive(TorvoTix.QuickMessage.QMsgUser user);
        System.Drawing.Image OtherPartyImage { get; set; }
        TorvoTix.QuickMessage.QMsgUser OtherParty { get; set; }
        void ReceiveMessage(TorvoTix.QuickMessage.QMsgMessage msg);
        void ChatEnd();
        /// <summary>
        /// The storage format and overwrite behaviour are left to each implementing class.
        /// </summary>
        void SaveSession(string fileName);
        ChatClient Chat { get; set; }
        CtiClientCommon.ICtiClient CtiClient { get; set; }
    }
}
