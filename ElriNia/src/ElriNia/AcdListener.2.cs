using System;
using System.Collections.Generic;
using TorvoTix.UdpEvent;
using System.Threading;


namespace ElriNia
{
	/// <summary>
	/// Receives call-distribution events through a UDP receiver and raises each one to subscribers
	/// on AcdEvent. Monitor registers this listener with a server, and Release removes it.
	/// </summary>
	public class AcdListener : UdpEventSource
	{
		/// <summary>
		/// This is called by the receiver to notify a customer that we 
		/// have to dispatch an event.
		/// </summary>
		public event EventHandler AcdEvent;
		
		// Fields.
		internal UdpEventReceiver m_receiver;
		protected bool m_released;
		internal IAcdFacilitor	m_server;
		private List<IAcdFacilitor> m_servers = new List<IAcdFacilitor>();

		//////////////////////////////////////
		#region CONSTRUCTORS

		public AcdListener( UdpEventReceiver receiver ) : base( Guid.NewGuid(), receiver.LocalEndpoint )
		{
			m_receiver = receiver;
		}

		#endregion
		//////////////////////////////////////
		#region METHODS

		public bool Monitor( IAcdFacilitor svr )
		{		
			m_server = svr;

			if( null != m_server )
			{
				if( !m_servers.Contains( m_server ) )
					m_servers.Add( m_server );
				m_released = false;
				
				UdpEventSource surrogate = m_server.AddSurrogate( ID, m_receiver.LocalEndpoint );
				// The surrogate and the receiver registration are added only once. Calling Monitor
				// again only asks the server for another surrogate.
				if( null == m_surrogate && null != surrogate )
				{
					m_surrogate = surrogate;
					m_receiver.AddSource( this );
					LogUtil.Log( "AcdListener.Monitor Add surrogate for {0}:{1}", Receiver.ToString(), ID.ToString() );		
				}
			}
			// Returns false when the server is null and the listener had already been released.
			return !m_released;
		}

		~AcdListener()
		{
			// Runs on the finalizer thread and may reach remote objects that are already gone.
			// Release logs any error instead of throwing it.
			if( !m_released )
				Release();
		}

		public void Release()
		{
			try
			{
				if( !m_released && m_servers.Count > 0 )
				{
					// Every monitored server holds a surrogate, not only the last one.
					foreach( IAcdFacilitor server in m_servers )
						server.RemoveSurrogate(ID);
					m_servers.Clear();
					m_receiver.RemoveSource(this);
					m_server = null;
				}
			}
			catch( Exception ex )
			{
				LogUtil.Log( "AcdListener.Release error: " + ex.Message );
			}
			m_surrogate = null;
			// Set even when cleanup failed, so no later Release call tries the removal again.
			m_released = true;
		}

		public override void DispatchEvents()
		{
			try 
			{
				EventArgs eArg = null;
				object[] events = null;
				
				// The latched list is where the incoming events go.  To dispatch
				// these events we need to acquire the lock and grab the pending
				// events.  This way we're always collecting.
				lock( m_events )
				{
					// The queue is copied and emptied under the lock. Handlers then run without
					// holding it, so new events keep queuing while these are handled.
					events = m_events.ToArray();
					m_events.Clear();

					m_hasEvents = false;
					IsEventPending = false;
				}

				if( null != AcdEvent )
				{
					if( null != events )
					{
						for( int i = 0; i < events.Length; i++ )
						{
							// Queued items that are not EventArgs are skipped without notice.
							eArg = events[ i ] as EventArgs;
							if( null != eArg )
							{
								AcdEvent( this, eArg );
							}
						}
					}
				}
				else
				{
					// With no subscriber, queued events are dropped. This runs outside the lock
					// and may remove events that just arrived.
					m_events.Clear();
				}
			}
			catch( Exception ex ) 
			{
				LogUtil.Log( "AcdListener.DispatchEvents Error: {0}", ex.Message );
			}
		}

		#endregion
	}  
}
