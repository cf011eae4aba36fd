using System;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// The RPBLFListener class is a UDP multicast event interface.
	/// </summary>
	public class RPBLFListener : MarshalByRefObject, System.Runtime.Remoting.Lifetime.ISponsor, BlfHandler
	{
		/// <summary>
		/// Raised by FireDevChange once the dispatcher hands back a queued change.
		/// </summary>
		public event DeviceStateChangeEvent DeviceChange;
		/// <summary>
		/// variable for determining if the class has been released
		/// </summary>
		protected bool				m_released = false;
		private Hashtable			devTable;
		private System.Object		_EventLock = new System.Object();

		/// <summary>
		/// Initializes a new instance of the RPBLFListener class.
		/// </summary>
		public RPBLFListener()
		{
			// Synchronized wrapper because devices are added here while Renewal and the finalizer
			// read the count.
			devTable = Hashtable.Synchronized(new Hashtable());

			// Registers with the shared dispatcher; Release unregisters, so every instance must be
			// released.
			CtiEventDispatch.Initialize(this);
		}

		// Renew the lease on the InitializeLifetimeService method.
		public override object InitializeLifetimeService() 
		{ 
			System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService(); 
			// Only a fresh lease can be configured; this object sponsors its own lease and is
			// asked via Renewal when it runs out.
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial) 
			{ 
				TimeSpan t = TimeSpan.FromMinutes(5); 
				lease.InitialLeaseTime = t; 
				lease.SponsorshipTimeout = t; 
				lease.RenewOnCallTime = t; 
				lease.Register(this, t); 
			} 			 
			return lease; 
		}

		internal void RenewLease()
		{
			// A failed renewal is ignored; the sponsor in Renewal is the fallback.
			try
			{
				System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)GetLifetimeService();
				lease.Renew(TimeSpan.FromMinutes(5));
			}
			catch
			{}
		}

		/// <summary>
		/// Registers a SelteLioDevice object for listening for Busy Lamp Field events.
		/// <para><b>NOTE:</b>This method should be called once, and only once for each device to be monitored, 
		/// or the device may be included in the BLF response multiple times.</para>
		/// </summary>
		/// <param name="device">The <see cref="SelteLioDevice"/> to be monitored.</param>
		public void MonitorDevice(SelteLioDevice device)
		{
			// Hashtable.Add throws ArgumentException if the same DeviceID is added twice.
			devTable.Add(device.DeviceID.ToString(), new MonitoredDevice(device, new DeviceStateChangeEvent(this.DeviceStateChanged)));
		}

		/// <summary>
		/// Call this method before discarding the RPBLFListener object.
		/// </summary>
		public void Release()
		{
			// Every device must unsubscribe before Clear drops the references.
			System.Collections.IDictionaryEnumerator	enumerator = devTable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				((MonitoredDevice)enumerator.Value).Release();
			}
			devTable.Clear();
			m_released = true;
			CtiEventDispatch.Release(this);
		}

		/// <summary>
		/// Class destructor.
		/// </summary>
		~RPBLFListener()
		{
			// Skipped once released or when nothing is watched.
			if (!m_released && devTable.Count > 0)
			{
				Release();
			}
		}

		/// <summary>
		/// Event handler for busy lamp field status changes for a monitored device.
		/// </summary>
		/// <param name="args">The <see cref="DeviceChangeArgs"/> for the device state change.</param>
		public void DeviceStateChanged(DeviceChangeArgs args)
		{
			// Each event keeps the remote object alive for another five minutes.
			RenewLease();
			if (DeviceChange != null)
			{
				// Queued only while subscribers exist; delivery is asynchronous through the
				// dispatcher.
				CtiEventDispatch.QueueEvent(new DevEventArgs(this, DevEventType.DevChange, args));
			}
		}

		/// <summary>
		/// Callback method for firing device change events
		/// </summary>
		/// <param name="state">The <see cref="DeviceChangeArgs"/> describing the device state.</param>
		public void FireDevChange(object state)
		{
			// Serializes delivery so subscribers never run concurrently; their exceptions are
			// swallowed.
			lock(_EventLock)
			{
				try
				{
					DeviceChange((DeviceChangeArgs)state);
				}
				catch
				{}
			}
		}

		public TimeSpan Renewal(System.Runtime.Remoting.Lifetime.ILease lease)
		{
			TimeSpan ret = new TimeSpan(0);
			try
			{
				// Zero is returned when no devices are watched, so the lease is allowed to expire.
				if (devTable.Count > 0)
				{
					ret = TimeSpan.FromMinutes(5);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("RPBLFListener renew error: " + ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Class handles association to a CtiDevice for the RPBLFListener class
		/// </summary>
		public class MonitoredDevice : MarshalByRefObject
		{
			private DeviceStates				m_state;
			private SelteLioDevice					m_device;

			/// <summary>
			/// method used to report display change events
			/// </summary>
			protected DisplayChangeEvent		m_displayHandler;
			private DeviceStateChangeEvent		m_deviceHandler;

			public MonitoredDevice(SelteLioDevice device, DeviceStateChangeEvent deviceHandler)
			{
				m_device = device;
				m_deviceHandler = deviceHandler;
				// Subscribed here and unsubscribed only by Release.
				m_device.StateChanged += m_deviceHandler;
				m_state = DeviceStates.Idle;
			}

			public void Release()
			{
				try
				{
					m_device.StateChanged -= m_deviceHandler;
				}
				catch(Exception ex)
				{
					LogUtil.Log("Exception removing event delegates: " + ex.Message);
					LogUtil.Log(ex.StackTrace);
				}
			}

			public DeviceStates State
			{
				get {return m_state;}
				set {m_state = value;}
			}
		}
	}
}
