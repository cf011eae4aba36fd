/*
 * Relays state changes of monitored devices to DeviceChange subscribers through CtiEventDispatch
 * and keeps its own remoting lease alive. MonitorDevice wraps each device in a MonitoredDevice
 * that hooks DeviceStateChanged to the device's StateChanged event. Each change renews the lease
 * and queues a DevChange event, and FireDevChange then calls the subscribers one at a time under a
 * lock. Release unhooks all devices and leaves the dispatcher.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TorvoTix.UdpEvent;
using System.Collections;
using System.Diagnostics;

namespace ElriNia
{
	public class RPBLFListener : MarshalByRefObject, ISponsor, BlfHandler
	{
		public event DeviceStateChangeEvent DeviceChange
		{
			add { m_deviceChange = (DeviceStateChangeEvent) System.Delegate.Combine( m_deviceChange, value ); }
			remove { m_deviceChange = (DeviceStateChangeEvent) System.Delegate.Remove( m_deviceChange, value ); }
		}
		// need an event to alert RPBLF
		private DeviceStateChangeEvent m_deviceChange;
		protected bool m_released = false;
		private Hashtable devTable;

		public RPBLFListener()
		{
			devTable = Hashtable.Synchronized( new Hashtable() );
			CtiEventDispatch.Initialize( this );
		}

		public override object InitializeLifetimeService()
		{
			ILease lease = (ILease)base.InitializeLifetimeService();
			// Lease times can be set only while the lease is still Initial. The initial time,
			// renew-on-call time and sponsor timeout are all set to five minutes, and the listener
			// registers as its own sponsor.
			if( lease.CurrentState == LeaseState.Initial )
			{
				TimeSpan t = TimeSpan.FromMinutes( 5 );
				lease.InitialLeaseTime = t;
				lease.SponsorshipTimeout = t;
				lease.RenewOnCallTime = t;
				lease.Register( this, t );
			}
			return lease;
		}

		internal void RenewLease()
		{
			try
			{
				ILease lease = (ILease)GetLifetimeService();
				lease.Renew( TimeSpan.FromMinutes( 5 ) );
			}
			catch { }
		}

		public void MonitorDevice( SelteLioDevice device )
		{
			// Keyed by the device ID string; Hashtable.Add throws ArgumentException if that device
			// is already monitored.
			devTable.Add( device.DeviceID.ToString(), new MonitoredDevice( device, new DeviceStateChangeEvent( DeviceStateChanged ) ) );
		}

		public void Release()
		{
			IDictionaryEnumerator e = devTable.GetEnumerator();
			while( e.MoveNext() )
			{
				( ( MonitoredDevice ) e.Value ).Release();
			}
			devTable.Clear();

			m_released = true;
			CtiEventDispatch.Release( this );
		}

		~RPBLFListener()
		{
			if( !m_released && devTable.Count > 0 )
				Release();
		}

		public class MonitoredDevice : MarshalByRefObject
		{
			protected DisplayChangeEvent m_displayHandler;
			private SelteLioDevice m_device;
			private DeviceStateChangeEvent m_deviceHandler;
			private DeviceStates m_state;

			public MonitoredDevice( SelteLioDevice device, DeviceStateChangeEvent deviceHandler )
			{
				m_device = device;
				m_deviceHandler = deviceHandler;
				m_device.StateChanged += m_deviceHandler;
				m_state = DeviceStates.Idle;
			}

			public void Release()
			{
				try
				{
					m_device.StateChanged -= m_deviceHandler;
				}
				catch( Exception e )
				{
					LogUtil.Log( "Exception removing event delegates: " + e.Message );
					LogUtil.Log( e.StackTrace );
				}
			}

			public DeviceStates State
			{
				get { return m_state; }
				set { m_state = value; }
			}
		}

		public void DeviceStateChanged( DeviceChangeArgs args )
		{
			RenewLease();
			// An event is queued only when something has subscribed to DeviceChange.
			if( m_deviceChange != null )
			{
				CtiEventDispatch.QueueEvent( new DevEventArgs( this, DevEventType.DevChange, args ) );
			}
		}

		private object _EventLock = new Object();
		public void FireDevChange( object state )
		{
			lock( _EventLock )
			{
				try
				{
					m_deviceChange( (DeviceChangeArgs) state );
				}
				catch { }
			}
		}

		#region interface ISponsor methods

		public TimeSpan Renewal( ILease lease )
		{
			TimeSpan renewal = new TimeSpan( 0 );
			try
			{
				// Grants five more minutes while any device is monitored. Once the table is empty,
				// the zero renewal lets the lease lapse.
				if( devTable.Count > 0 )
					renewal = TimeSpan.FromMinutes( 5 );
			}
			catch( Exception e )
			{
				LogUtil.Log( "RPBLFListener renew error: " + e.Message );
			}

			return renewal;
		}

		#endregion
	}

}
