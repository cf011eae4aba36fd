using System;
using System.Net;
using System.Collections.Specialized;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
  /// <summary>
  /// Summary description for IQMService.
  /// </summary>
  public interface IQMsgService
  {
    /// <summary>
    /// All users defined in our system
    /// </summary>
    QMsgUserList AllUsers { get; }

    /// <summary>
    /// A list of message templates retrieved from our saved file
    /// </summary>
    QMsgList MessageTemplates { get; set; }

    /// <summary>
    /// All logged in users reported in our system
    /// </summary>
    QMsgUserList ActiveUsers { get; }
    /// <summary>
    /// Responses in our system
    /// </summary>
    StringCollection Responses { get; set; }

    /// <summary>
    /// All users defined in our system that are currently logged out
    /// </summary>
    QMsgUserList InactiveUsers { get; }

    /// <summary>
    /// Add a new message template to our saved file
    /// </summary>
    /// <param name="msg"></param>
    void AddTemplate( QMsgMessage msg );

    /// <summary>
    /// Remove a message template from our saved file
    /// </summary>
    /// <param name="msg"></param>
    void RemoveTemplate( QMsgMessage msg );

    /// <summary>
    /// Update a message in the Message Template list
    /// </summary>
    /// <param name="msg"></param>
    void UpdateTemplate( QMsgMessage msg );

    /// <summary>
    /// Add a new defined user to our defined user list
    /// </summary>
    /// <param name="user"></param>
    void AddUser( QMsgUser user );

    /// <summary>
    /// Remove a defined user from our defined user list
    /// </summary>
    /// <param name="user"></param>
    void RemoveUser( QMsgUser user );

    /// <summary>
    /// Update a user in our defined user list
    /// </summary>
    /// <param name="user"></param>
    void UpdateUser( QMsgUser user );

    /// <summary>
    /// Log a user into the system
    /// </summary>
    /// <param name="user"></param>
    /// <returns></returns>
    IQMsgClient Login( QMsgUser user );

    /// <summary>
    /// Log a user out and remove his client ref
    /// </summary>
    /// <param name="user"></param>
    void Logout( QMsgUser user );

    /// <summary>
    /// Add a surrogate event monitor
    /// </summary>
    /// <param name="id">The ID of event monitor source</param>
    /// <param name="ep">The IPendpoint of our event sink</param>
    UdpEventSource AddSurrogate( Guid id, IPEndPoint ep );
    /// <summary>
    /// Remove an existing event monitor destination
    /// </summary>
    /// <param name="id">The id of the event monitor to remove</param>
    void RemoveSurrogate( Guid id );
   
    /// <summary>
    /// Send an event notification
    /// </summary>
    /// <param name="id">The ID of the source</param>
    /// <param name="receiver">The IPEndpoint of the event receiver</param>
    /// <returns></returns>
    bool SendNotify( Guid id, IPEndPoint receiver );
  }
}
