/*
 * Declares the quick-message contracts: an enumeration of event kinds, a per-user client interface
 * and a service interface. The service keeps all users, active and inactive users, templates and
 * responses. Its Login returns an IQMsgClient through which that user sends messages and replies
 * and pings, and Logout ends the session. Both interfaces can register and remove UdpEventSource
 * surrogates by Guid and endpoint.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;

using System.Windows.Forms;

using System.Xml.Serialization;

using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage {
    #region Enumerations --------------------------------------------------------------------------------------
    /// <summary>
    /// Names the four notifications: an incoming message, a reply to one, and a user logging in or
    /// out.
    /// </summary>
    public enum QMsgEventTypes { MsgReceived, ReplyReceived, UserLogin, UserLogout };
    #endregion

    public interface IQMsgClient {
        String UniqueID { get; }
        String Name { get; }
        QMsgUser User { get; }
        DateTime LastPingTime { get; }
        QMsgList MessageTemplates { get; }

        void SendMessage(QMsgMessage msg);
        /// <summary>
        /// A reply pairs the original message with one reply string rather than building a new
        /// message.
        /// </summary>
        void SendReply(QMsgMessage original, String reply);
        void Ping();
        void Ping(String appName);

        UdpEventSource AddSurrogate(Guid id, IPEndPoint ep);
        void RemoveSurrogate(Guid id);
    }

    public interface IQMsgService {
        // User functions
        QMsgUserList AllUsers { get; }

        QMsgList MessageTemplates { get; set; }

        // Clients
        QMsgUserList ActiveUsers { get; }

        // Responses
        StringCollection Responses { get; set; }

        // User functions
        QMsgUserList InactiveUsers { get; }

        void AddTemplate(QMsgMessage msg);
        void RemoveTemplate(QMsgMessage msg);
        void UpdateTemplate(QMsgMessage msg);
        void AddUser(QMsgUser user);
        void RemoveUser(QMsgUser user);
        void UpdateUser(QMsgUser user);
        IQMsgClient Login(QMsgUser user);
        /// <summary>
        /// The appName overloads of Login and Logout match the client's Ping(appName) overload.
        /// </summary>
        IQMsgClient Login(QMsgUser user, String appName);
        void Logout(QMsgUser user);
        void Logout(QMsgUser user, String appName);

        // Surrogates
        UdpEventSource AddSurrogate(Guid id, IPEndPoint ep);
        void RemoveSurrogate(Guid id);

        bool SendNotify(Guid id, IPEndPoint receiver);

    }



}
