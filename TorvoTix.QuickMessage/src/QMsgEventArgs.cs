using System;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
	// Define the event arguments that are to be passed to the event handler
	[Serializable]
	public class QMsgEventArgs
	{
		/// <summary>
		/// EventData is MsgArgs for MsgReceived and ReplyReceived, and QMsgUser for login and
		/// logout.
		/// </summary>
		public QMsgEventTypes EventType;
		public object EventData;

		public QMsgEventArgs(QMsgEventTypes eType, object data)
		{
			EventType = eType;
			EventData = data;
		}
	}
}
