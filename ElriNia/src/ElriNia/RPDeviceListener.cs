/*
 * Connects one SelteLioDevice to the public events of this remoting object. The order of calls is
 * fixed: MonitorDevice attaches ten handlers and then registers with CtiEventDispatch, and Release
 * undoes both. Each queued payload is boxed as object inside DevEventArgs, and the matching Fire
 * method casts it back before raising. Every Fire method takes one shared lock. The same object is
 * the sponsor of its own remoting lease, and keeps renewing it only while its device still reports
 * a non-null DeviceName.
 */
using System;
using System.Diagnostics;
using TorvoTix.UdpEvent;
using System.Threading;
using System.Runtime.Remoting.Lifetime;

namespace ElriNia
{
	/// <summary>
	/// Relays events from one SelteLioDevice to remote subscribers and sponsors its own remoting
	/// lease. Most device events are queued through CtiEventDispatch and later raised by the
	/// matching Fire method. Agent and park changes are raised at once.
	/// </summary>
	public class RPDeviceListener : System.MarshalByRefObject , ISponsor , DeviceEventHandler , BlfHandler
	{
	    #region events

	    public event CallRemoveEvent RemoveCall;
	    public event CallStateEvent CallStateChange;
	    public event CallInfoEvent CallInfoChange;
	    public event CallReplyEvent CallReply;
	    public event DisplayChangeEvent DisplayChange;
	    public event LampChangeEvent LampChange;
	    public event FeatureChangeEvent FeatureChange;
	    public event DeviceStateChangeEvent DeviceChange;
	    public event MessageWaitingChangeEvent MsgWaitingChange;
	    public event AcdAgentStateEvent AgentStateChanged;
	    public event ParkStateEvent ParkOrbitChanged;

	    public event VmResultEvent OnVmResult;
	    public event VmMessageEvent OnVmMessageInfo;
	    public event VmMessageCountEvent OnVmMessageCount;
	    public event VmVoidEvent OnVmPlayFinished;

	    #endregion events
        /// <summary>
        /// Release sets this flag whether or not unsubscribing worked. The finalizer reads it so it
        /// does not release a second time.
        /// </summary>
        protected bool          m_released = false;
        protected SelteLioDevice   m_device = null;
        /// <summary>
        /// Every Fire method locks this object, so this listener never raises two events to
        /// subscribers at once. AgentChanged and ParkChanged do not take it when the device calls
        /// them directly.
        /// </summary>
        private   Object        _EventLock = new Object();

        /// <summary>
        /// The delegates are kept in fields so that Release can detach the same instances that
        /// MonitorDevice attached.
        /// </summary>
        protected CallRemoveEvent       removeHandler;
        protected CallStateEvent        stateHandler;
        protected CallInfoEvent         infoHandler;
        protected CallReplyEvent        replyHandler;
        protected DisplayChangeEvent    displayHandler;
        protected LampChangeEvent       lampHandler;
        protected FeatureChangeEvent    featureHandler;
        protected DeviceStateChangeEvent deviceHandler;
        protected AcdAgentStateEvent    agentHandler;
        protected ParkStateEvent        parkHandler;
        
		public RPDeviceListener()
		{
            // A listener built this way has no device. Renewal then returns zero, and the
            // finalizer skips Release.
            m_device = null;
		}

		/// <summary>
		/// Construct a new instance monitoring a device.
		/// </summary>
		/// <param name="device">Device to lock on.</param>
		public RPDeviceListener( SelteLioDevice device )
		{
            // The device must not be null, because MonitorDevice subscribes to it at once.
            MonitorDevice(device);
		}

		/// <summary>
		/// Initialize Lifetime Service
		/// </summary>
		public override Object InitializeLifetimeService()
		{
			ILease lease = (ILease)base.InitializeLifetimeService();
			// The runtime accepts changes to a lease only while it is in the Initial state, so the
			// settings below are applied just once.
			if (lease.CurrentState == LeaseState.Initial)
			{
				TimeSpan span = TimeSpan.FromMinutes(5);
			
				lease.InitialLeaseTime      = span;
				lease.SponsorshipTimeout    = span;
				lease.RenewOnCallTime       = span;
				// This object registers itself as the sponsor. When the lease runs out, the
				// runtime calls Renewal below to decide whether to extend it.
				lease.Register(this, span );
			}
			return lease;
		}

        /// <summary>
        /// Monitor a device's events.
        /// </summary>
        public void MonitorDevice(SelteLioDevice device)
        {
            // A null device throws at the first subscription, before any field or dispatcher state
            // changes. Some device event names differ from this class's own, for example
            // device.DisplayChanged feeds the DisplayChange event.
            infoHandler     = new CallInfoEvent( CallInfoChanged );
            device.CallInfoChange += infoHandler;
            replyHandler    = new CallReplyEvent( CallReplyHandler );
            device.CallReply += replyHandler;
            stateHandler    = new CallStateEvent( CallStateChanged );
            device.CallStateChange += stateHandler;
            removeHandler   = new CallRemoveEvent( CallRemoved );
            device.RemoveCall += removeHandler;
            displayHandler  = new DisplayChangeEvent( DisplayChanged );
            device.DisplayChanged += displayHandler;
            lampHandler     = new LampChangeEvent( LampChanged );
            device.LampChanged += lampHandler;
            featureHandler  = new FeatureChangeEvent( FeatureChanged );
            device.FeatureChanged += featureHandler;
            deviceHandler   = new DeviceStateChangeEvent( DeviceStateChanged );
            device.StateChanged += deviceHandler;
            agentHandler    = new AcdAgentStateEvent( AgentChanged );
            device.AgentStateChanged += agentHandler;
            parkHandler     = new ParkStateEvent( ParkChanged );
            device.ParkOrbitChanged += parkHandler;
            // The device is stored only after all subscriptions succeed, so a throw part-way
            // leaves m_device as it was.
            m_device = device;
			// Registration with the dispatcher comes last, after every device handler is in place.
			CtiEventDispatch.Initialize(this);
        }

        /// <summary>
        /// Clean up a device.
        /// </summary>
        public void Release()
        {
            try
            {
				// If no device was ever monitored, the first unsubscribe below throws a
				// NullReferenceException. The catch logs it, and the handlers after it are left as
				// they are.
				CtiEventDispatch.Release(this);
                m_device.CallInfoChange -= infoHandler;
                m_device.CallReply -= replyHandler;
                m_device.CallStateChange -= stateHandler;
                m_device.RemoveCall -= removeHandler;
                m_device.DisplayChanged -= displayHandler;
                m_device.LampChanged -= lampHandler;
                m_device.FeatureChanged -= featureHandler;
                m_device.StateChanged -= deviceHandler;
                m_device.AgentStateChanged -= agentHandler;
                m_device.ParkOrbitChanged -= parkHandler;
            }
            catch( Exception err )
            {
                LogUtil.Log("Exception removing event delegates: " + err.Message );
                LogUtil.Log( err.StackTrace );
            }
            // This is set even after a logged failure, so the finalizer never retries.
            m_released = true;
        }
        
        /// <summary>
        /// Finalize.
        /// </summary>
        ~RPDeviceListener()
        {
            // The finalizer releases only a listener that monitored a device and was not released
            // explicitly.
            if (!m_released && m_device != null)
            {
                Release();
            }
        }

        /// <summary>
        /// Generate a Remove Call event.
        /// </summary>
        public void CallRemoved( int callHandle )
        {
            // When the public event has no subscribers, nothing is queued. Otherwise the args
            // carry this listener, a type tag and the raw payload.
            if (RemoveCall != null)
            {
				// A handle of 42 is boxed here, and FireCallRemove later unboxes it with (int).
				EventAdd(new DevEventArgs(this,DevEventType.CallRemove, callHandle));
            }
        }

        /// <summary>
        /// Generate a Call State Change event.
        /// </summary>
        public void CallStateChanged( CallDescriptor desc )
        {
            if (CallStateChange != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.CallState, desc));
            }
        }

        /// <summary>
        /// Generate a Call Info Change event.
        /// </summary>
        public void CallInfoChanged( CallInfoArgs args )
        {
            if (CallInfoChange != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.CallInfo, args));
            }
        }

        /// <summary>
        /// Generate a Call Reply event.
        /// </summary>
        public void CallReplyHandler( CallReplyArgs args )
        {
            if (CallReply != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.CallReply, args));
            }
        }

        /// <summary>
        /// Generate a Display Change event.
        /// </summary>
        public void DisplayChanged( string display )
        {
            if (DisplayChange != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.Display, display));
            }
        }

        /// <summary>
        /// Generate a Lamp Change event.
        /// </summary>
        public void LampChanged( LampChangeArgs args )
        {
            if (LampChange != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.LampChange, args));
            }
        }

        /// <summary>
        /// Generate a Feature Change event.
        /// </summary>
        public void FeatureChanged( FeatureChangeArgs args )
        {
            if (FeatureChange != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.FeatureChange, args));
            }
        }

        /// <summary>
        /// Generate a Device State Change event.
        /// </summary>
        public void DeviceStateChanged( DeviceChangeArgs args )
        {
            if (DeviceChange != null)
            {
                EventAdd(new DevEventArgs(this,DevEventType.DevChange, args));
            }
        }

        /// <summary>
        /// Generate an Agent Change event.
        /// </summary>
        public void AgentChanged( AgentStateArgs args )
        {
            if (AgentStateChanged != null)
            {
                // This is raised at once on the calling thread, with no queue and no _EventLock.
                AgentStateChanged( args );
            }
        }

        /// <summary>
        /// Generate a Park Orbit Change event.
        /// </summary>
        public void ParkChanged( ParkChangeArgs args )
        {
            if (ParkOrbitChanged != null)
            {
                ParkOrbitChanged( args );
            }
        }

		/// <summary>
		/// This is the one path from the device handlers into the dispatcher queue.
		/// </summary>
		private void EventAdd(DevEventArgs args)
		{
			CtiEventDispatch.QueueEvent(args);
		}

		#region CtiEventDispatch Support

		public void FireCallRemove(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// The event is invoked without a null check. If every subscriber detaches
					// after queueing, the call throws and the catch below logs it. This is the
					// only Fire method that logs. The others discard exceptions silently.
					RemoveCall((int)state);
				}
				catch(Exception err)
				{
					LogUtil.Log("RemoveCall Error: " + err.Message );
					LogUtil.Log( err.StackTrace );
				}
			}
		}

		public void FireCallState(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// A wrong payload type or a failing subscriber ends in this empty catch. The
					// lock is still released, so later events can fire.
					CallStateChange((CallDescriptor)state);
				}
				catch
				{
				}
			}
		}

		public void FireCallInfo(object state)
		{
			lock (_EventLock)
			{
				try
				{
					CallInfoChange((CallInfoArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireCallReply(object state)
		{
			lock (_EventLock)
			{
				try
				{
					CallReply((CallReplyArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireDisplayChange(object state)
		{
			lock (_EventLock)
			{
				try
				{
					DisplayChange((string)state);
				}
				catch
				{
				}
			}
		}

		public void FireLampChange(object state)
		{
			lock (_EventLock)
			{
				try
				{
					LampChange((LampChangeArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireFeatureChange(object state)
		{
			lock (_EventLock)
			{
				try
				{
					FeatureChange((FeatureChangeArgs)state);
				}
				catch
				{
				}
			}
		}
		
		public void FireDevChange(object state)
		{
			lock (_EventLock)
			{
				try
				{
					DeviceChange((DeviceChangeArgs)state);
				}
				catch
				{
				}
			}
		}
		
		public void FireMsgWaiting(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// MsgWaitingChange has no device handler in this class and is raised only
					// through this method.
					MsgWaitingChange((MsgWaitingArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireAgentState(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// This goes through AgentChanged, which does its own subscriber check. Here
					// the event is raised under _EventLock, unlike a direct call from the device.
					AgentChanged((AgentStateArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireParkState(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// This routes through ParkChanged, the same as FireAgentState.
					ParkChanged((ParkChangeArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireVmResult(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// Unlike the call and device Fire methods, the voicemail ones check for
					// subscribers before raising.
					if (OnVmResult != null)
						OnVmResult((VmResultArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireVmMsgInfo(object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (OnVmMessageInfo != null)
						OnVmMessageInfo((VmMessageArgs)state);
				}
				catch
				{
				}
			}
		}

		public void FireVmMsgCount(object state)
		{
			lock (_EventLock)
			{
				try
				{
					if (OnVmMessageCount != null)
						OnVmMessageCount((VmMessageCountArgs)state);
				}
				catch
				{
				}
			}
		}
		
		public void FireVmPlayFinished(object state)
		{
			lock (_EventLock)
			{
				try
				{
					// The event takes no arguments, so the state parameter is ignored.
					if (OnVmPlayFinished != null)
						OnVmPlayFinished();
				}
				catch
				{
				}
			}
		}
	
		#endregion

        /// <summary>
        /// Handle session renewal.
        /// </summary>
        public TimeSpan Renewal(ILease lease)
        {
            // A zero span means no renewal is granted, so the lease is allowed to expire.
            TimeSpan span = new TimeSpan(0);
            try
            {
                if (m_device != null)
                {
                    // Reading DeviceName is the liveness test. A name such as "X" gives five more
                    // minutes. A null name, a null device or an exception while reading gives
                    // zero.
                    String result = m_device.DeviceName;
                    if (result != null)
                    {
                        span = TimeSpan.FromMinutes(5);
                    }
                }
            }
            catch( Exception err )
            {
                // Only the message is logged here; the stack trace is not.
                LogUtil.Log("RPDeviceListener renew error: " + err.Message );
            }
            return span;
        }
	}
}
