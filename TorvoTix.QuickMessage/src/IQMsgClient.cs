/*
 * Declares what a logged-in messaging client exposes: its identity, user, last ping time and
 * templates, plus sending, replying, pinging and managing surrogate event sources.
 */
using System;
using System.Net;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
	/// <summary>
	/// Summary description for IQMClient.
	/// </summary>
	public interface IQMsgClient
	{
    string  UniqueID { get; }
    string  Name { get; }
    QMsgUser User { get; }
    DateTime LastPingTime { get; }
    QMsgList MessageTemplates { get; }

    void SendMessage( QMsgMessage msg );
    void SendReply  ( QMsgMessage original, string reply );
    void Ping       ();

    UdpEventSource AddSurrogate( Guid id, IPEndPoint ep );
    void RemoveSurrogate( Guid id );
  }
}
