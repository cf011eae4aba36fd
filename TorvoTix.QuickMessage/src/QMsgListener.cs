/*
 * Turns UDP events received for this listener into .NET events raised on the caller's thread.
 * Monitor or MonitorUsers registers a surrogate, under this listener's ID and the receiver's local
 * endpoint, with a client or a service, and adds the listener to the receiver. Queued
 * QMsgEventArgs are drained in one batch by GetPendingEvents and then routed by DispatchEvents to
 * the matching event. Release undoes the registrations and is also called from the finalizer when
 * a client is still attached.
 */
using System;
using TorvoTix.UdpEvent;

namespace TorvoTix.QuickMessage
{
	public class QMsgListener : UdpEventSource
	{
		public event MessageReceivedEvent MsgReceived;
		public event MessageReplyEvent ReplyReceived;
		public event QMUserLoggedInEvent UserLoggedIn;
		public event QMUserLoggedOutEvent UserLoggedOut;

		internal IQMsgClient	m_client;
		internal IQMsgService	m_server;
		internal UdpEventReceiver m_receiver;
		protected bool		m_released;

		public QMsgListener( UdpEventReceiver receiver ) 
		: base( Guid.NewGuid(), receiver.LocalEndpoint )
		{
			m_receiver = receiver;
		}

		/// <summary>
		/// A null client only clears m_client. The surrogate is stored and the listener added to
		/// the receiver only on the first registration, while m_surrogate is still null.
		/// </summary>
		public void Monitor( IQMsgClient client )
		{
			m_client = client;
			if ( m_client != null )
			{
				m_released = false;
				UdpEventSource surrogate = m_client.AddSurrogate( ID, m_receiver.LocalEndpoint );
				if ( m_surrogate == null )
				{
					m_surrogate = surrogate;
					m_receiver.AddSource( this );
					LogUtil.Log( "QMsgListener.Monitor Add surrogate for {0}:{1}", Receiver.ToString(), ID.ToString() );
				}
			}
		}

		public void MonitorUsers( IQMsgService service )
		{
			m_server = service;
			UdpEventSource surrogate = m_server.AddSurrogate( ID, m_receiver.LocalEndpoint );
			if ( m_surrogate == null )
			{
				m_surrogate = surrogate;
				m_receiver.AddSource( this );
				LogUtil.Log( "QMsgListener.MonitorUsers Add surrogate for {0}:{1}", Receiver.ToString(), ID.ToString() );
			}
		}

		/// <summary>
		/// Releases only if a client is still attached; a listener that only monitors users is not
		/// released here.
		/// </summary>
		~QMsgListener()
		{
			if ( !m_released && m_client != null )
			{
				Release();
			}
			m_client = null;
		}

		/// <summary>
		/// Repeated calls do nothing because of m_released. A failed removal is logged, and the
		/// listener is still marked released with its surrogate cleared.
		/// </summary>
		public void Release()
		{
			try
			{
				if ( !m_released )
				{
					if ( m_client != null )
					{
						m_client.RemoveSurrogate( ID );
						m_client = null;
						m_receiver.RemoveSource( this );
					}
					if ( m_server != null )
					{
						m_server.RemoveSurrogate( ID );
						m_receiver.RemoveSource( this );
						m_server = null;
					}
				}
			}
			catch (Exception rel)
			{
				LogUtil.Log("QMsgListener.Release error: " + rel.Message );
			}
			m_surrogate = null;
			m_released = true;
		}

		/// <summary>
		/// Returns an empty array when nothing is queued; otherwise it copies and clears the queue
		/// under a lock on m_events, so each event is returned only once.
		/// </summary>
		public QMsgEventArgs[] GetPendingEvents()
		{
			QMsgEventArgs[] retVal = new QMsgEventArgs[m_events.Count];
			if ( m_events.Count > 0 )
			{
				lock( m_events )
				{
					m_events.CopyTo( retVal );
					m_events.Clear();
					m_hasEvents = false;
					IsEventPending = false;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Events have already left the queue, so an event with no subscriber is dropped, and event
		/// types not listed are ignored.
		/// </summary>
		public override void DispatchEvents() 
		{
			try
			{
				QMsgEventArgs[] eArgs = GetPendingEvents();
				foreach ( QMsgEventArgs ev in eArgs )
				{
					LogUtil.Log( "QMsgListener Dispatch Event: " + ev.EventType.ToString( ) );
					// Each event has its own try, so a failing cast or handler is logged and the
					// remaining events are still dispatched.
					try
					{
						switch ( ev.EventType )
						{
							case QMsgEventTypes.MsgReceived:
								if ( MsgReceived != null )
								{
									MsgArgs ma = ( MsgArgs )ev.EventData;
									MsgReceived( ma.Sender, ma.Msg );
								}
								break;
							case QMsgEventTypes.ReplyReceived:
								if ( ReplyReceived != null )
								{
									MsgArgs ma = ( MsgArgs )ev.EventData;
									ReplyReceived( ma.Sender, ma.Msg, ma.Reply );
								}
								break;
							case QMsgEventTypes.UserLogin:
								if ( UserLoggedIn != null )
								{
									UserLoggedIn( (QMsgUser)ev.EventData );
								}
								break;
							case QMsgEventTypes.UserLogout:
								if ( UserLoggedOut != null )
								{
									UserLoggedOut( ( QMsgUser )ev.EventData );
								}
								break;
						}
					}
					catch ( Exception x )
					{
						LogUtil.Log("QMsgListener Event Error: " + x.Message);
					}
				}
			}
			catch ( Exception xx )
			{
				LogUtil.Log("QMsgListener.DispatchEvents Error: " + xx.Message);
			}
		}
	}
}
