/*
 * Turns a device's events into this object's own public events and can be reached through .NET
 * Remoting. MonitorDevice hooks a handler onto each device event. Most handlers wrap their payload
 * in a DevEventArgs and queue it through CtiEventDispatch instead of raising the event at once.
 * Each Fire method takes an untyped state, casts it and raises the matching public event while
 * holding one shared lock. The object sponsors its own remoting lease for as long as the device
 * reports a name. Release unhooks it from the device and from the dispatcher.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using TorvoTix.UdpEvent;

namespace ElriNia
{	
	public class RPDeviceListener : MarshalByRefObject, ISponsor, DeviceEventHandler, BlfHandler
	{
        /// <summary>
        /// Stays null after the parameterless constructor until MonitorDevice runs. Release and the
        /// finalizer both depend on it.
        /// </summary>
        protected SelteLioDevice m_device;
        /// <summary>
        /// Release sets this even when unhooking threw, so the finalizer never runs Release a
        /// second time.
        /// </summary>
        protected bool m_released;

        /// <summary>
        /// Release detaches these stored delegate instances, so each must hold what MonitorDevice
        /// attached.
        /// </summary>
        protected CallRemoveEvent removeHandler;
        protected CallStateEvent stateHandler;
        protected CallInfoEvent infoHandler;
        protected CallReplyEvent replyHandler;
        protected DisplayChangeEvent displayHandler;
        protected LampChangeEvent lampHandler;
        protected FeatureChangeEvent featureHandler;
        protected DeviceStateChangeEvent deviceHandler;
        protected AcdAgentStateEvent agentHandler;
        protected ParkStateEvent parkHandler;

		public event CallRemoveEvent RemoveCall;
		public event CallStateEvent CallStateChange;
		public event CallInfoEvent CallInfoChange;
		public event CallReplyEvent CallReply;
        public event DisplayChangeEvent DisplayChange;
		public event LampChangeEvent LampChange;
		public event FeatureChangeEvent FeatureChange;
		public event DeviceStateChangeEvent DeviceChange;
		/// <summary>
		/// No device handler feeds this event. Only FireMsgWaiting raises it.
		/// </summary>
		public event MessageWaitingChangeEvent MsgWaitingChange;
		public event AcdAgentStateEvent AgentStateChanged;
		public event ParkStateEvent ParkOrbitChanged;
		/// <summary>
		/// The voicemail events are raised only by their Fire methods, which check for subscribers
		/// first.
		/// </summary>
		public event VmResultEvent OnVmResult;
		public event VmMessageEvent OnVmMessageInfo;
		public event VmMessageCountEvent OnVmMessageCount;
		public event VmVoidEvent OnVmPlayFinished;
		
		/// <summary>
		/// Every Fire method takes this lock, so callbacks raised through them run one at a time,
		/// never side by side.
		/// </summary>
		private object _EventLock = new object();
	
		public RPDeviceListener()
		{ 
			m_device = null; 
		}
	
		public RPDeviceListener(SelteLioDevice device)
		{ 
			MonitorDevice(device); 
		}
		
		/// <summary>
		/// Called by remoting when the object is first marshalled. Only a lease still in its
		/// Initial state can have its times changed.
		/// </summary>
		public override object InitializeLifetimeService() 
		{
			ILease lease = (ILease)base.InitializeLifetimeService(); 
 
			// If lease state shows Initial then the
			// object has never been used so you can change the basic 
			// lifetime properties as required. 
			if (lease.CurrentState == LeaseState.Initial) 
			{ 
				// One five-minute span is used for the initial lease, the sponsor wait, the
				// renew-on-call time and the sponsor registration.
				TimeSpan t1 = System.TimeSpan.FromMinutes(5);
				
				lease.InitialLeaseTime = t1; 
				lease.SponsorshipTimeout = t1; 
				lease.RenewOnCallTime = t1; 
 
				// Register as sponsor
				lease.Register(this, t1);
			} 
 
			return lease; 
		}
        
        /// <summary>
        /// Subscribes to every device event except message-waiting. It stores the device only after
        /// all handlers are attached. Only then does it register with the dispatcher, which Release
        /// later undoes first.
        /// </summary>
        public void MonitorDevice(SelteLioDevice device)
        {
            infoHandler = new CallInfoEvent(CallInfoChanged);
            device.CallInfoChange += infoHandler;
            
            replyHandler = new CallReplyEvent(CallReplyHandler);
            device.CallReply += replyHandler;
            
            stateHandler = new CallStateEvent(CallStateChanged);
            device.CallStateChange += stateHandler;

            removeHandler = new CallRemoveEvent(CallRemoved);
            device.RemoveCall += removeHandler;

            displayHandler = new DisplayChangeEvent(DisplayChanged);
            device.DisplayChanged += displayHandler;

            lampHandler = new LampChangeEvent(LampChanged);
            device.LampChanged += lampHandler;

            featureHandler = new FeatureChangeEvent(FeatureChanged);
            device.FeatureChanged += featureHandler;
            
            deviceHandler = new DeviceStateChangeEvent(DeviceStateChanged);
            device.StateChanged += deviceHandler;
            
            agentHandler = new AcdAgentStateEvent(AgentChanged);
            device.AgentStateChanged += agentHandler;

            parkHandler = new ParkStateEvent(ParkChanged);
            device.ParkOrbitChanged += parkHandler;
            
            m_device = device;
            
            CtiEventDispatch.Initialize(this);
        }
		
		/// <summary>
		/// Unregisters from the dispatcher before it detaches the device handlers. An exception is
		/// logged and skips the detaches that remain.
		/// </summary>
		public void Release()
		{
            try
            {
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
            catch (Exception e)
            {
                LogUtil.Log("Exception removing event delegates: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }

            m_released = true;
		}

        /// <summary>
        /// Runs Release only if it has not already run and a device was set.
        /// </summary>
        ~RPDeviceListener()
        {
            if (!m_released)
            {
                if (m_device != null)
                {
                    Release();
                }
            }
        }
        
        /// <summary>
        /// Queues an event only if the matching public event has subscribers at this moment.
        /// Otherwise the change is dropped. The queued payload here is the boxed call handle.
        /// </summary>
        public void CallRemoved(int callHandle)
		{
			if (RemoveCall != null)
                EventAdd(new DevEventArgs(this, DevEventType.CallRemove, callHandle));
		}

		public void CallStateChanged(CallDescriptor desc)
		{
			if (CallStateChange != null)
                EventAdd(new DevEventArgs(this, DevEventType.CallState, desc));
		}

		public void CallInfoChanged(CallInfoArgs args)
		{
            if (CallInfoChange != null)
                EventAdd(new DevEventArgs(this, DevEventType.CallInfo, args));
		}

		public void CallReplyHandler(CallReplyArgs args)
		{
			if (CallReply != null)
                EventAdd(new DevEventArgs(this, DevEventType.CallReply, args));
		}

		/// <summary>
		/// The display text itself is the payload, so FireDisplayChange casts it back to string.
		/// </summary>
		public void DisplayChanged(string display)
		{
			if (DisplayChange != null)
                EventAdd(new DevEventArgs(this, DevEventType.Display, display));
		}

		public void LampChanged(LampChangeArgs args)
		{
			if (LampChange != null)
				EventAdd(new DevEventArgs(this, DevEventType.LampChange, args));
		}

		public void FeatureChanged(FeatureChangeArgs args)
		{
            if (FeatureChange != null)
                EventAdd(new DevEventArgs(this, DevEventType.FeatureChange, args));
		}

		public void DeviceStateChanged(DeviceChangeArgs args)
		{
            if (DeviceChange != null)
				EventAdd(new DevEventArgs(this, DevEventType.DevChange, args));
		}
		
		/// <summary>
		/// Agent changes skip the queue. They raise the event at once on the device's calling
		/// thread, without the lock.
		/// </summary>
		public void AgentChanged(AgentStateArgs e)
		{
			if (AgentStateChanged != null)
                AgentStateChanged(e);
		}
		
		/// <summary>
		/// Park changes, like agent changes, are raised directly and without the lock.
		/// </summary>
		public void ParkChanged(ParkChangeArgs e)
		{
			if (ParkOrbitChanged != null)
                ParkOrbitChanged(e);
		}
		
		/// <summary>
		/// Every queued device event goes through this one method.
		/// </summary>
		private void EventAdd(DevEventArgs args)
		{
            CtiEventDispatch.QueueEvent(args);
        }

        /// <summary>
        /// Unboxes the call handle. Unlike the other Fire methods, it logs failures with their
        /// stack trace. It also has no subscriber check, so an empty event shows up as a logged
        /// error.
        /// </summary>
        public void FireCallRemove(object state)
		{
		    lock( _EventLock) {
		    try
            {
                RemoveCall((int)state);
            }
            catch(Exception ex)
            {
                LogUtil.Log("RemoveCall Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
            }
		}

		/// <summary>
		/// An invalid cast, an empty event or a subscriber exception is all swallowed silently.
		/// </summary>
		public void FireCallState(object state)
		{
            lock(_EventLock){
		    try{    
		    CallStateChange((CallDescriptor)state);
		    }catch{}
            }
		}

		public void FireCallInfo(object state)
		{
            lock (_EventLock)
            {
		     try{
		    CallInfoChange((CallInfoArgs)state);
		    }catch{}
            }
		}

		public void FireCallReply(object state)
		{
            lock (_EventLock)
            {
		     try{
		    CallReply((CallReplyArgs)state);
		    }catch{}
		    }
		}

		public void FireDisplayChange(object state)
		{
            lock (_EventLock)
            {
		     try{
		    DisplayChange((string)state);
		    }catch{}
            }
		}

		public void FireLampChange(object state)
		{
            lock (_EventLock)
            {
		     try{
		    LampChange((LampChangeArgs)state);
		    }catch{}
            }
		}

		public void FireFeatureChange(object state)
		{
			lock( _EventLock) {
		     try{
		    FeatureChange((FeatureChangeArgs)state);
		    }catch{}
			}
		}

		public void FireDevChange(object state)
		{
            lock (_EventLock)
            {
		    try{    
		    DeviceChange((DeviceChangeArgs)state);
		    }catch{}
            }
		}

		/// <summary>
		/// With no braces, the lock covers the try statement that follows, so it behaves like the
		/// others.
		/// </summary>
		public void FireMsgWaiting(object state)
		{
            lock (_EventLock)
            try{
		    MsgWaitingChange((MsgWaitingArgs)state);
		    }catch{}
		}

		/// <summary>
		/// Goes through AgentChanged, which checks for subscribers before raising
		/// AgentStateChanged.
		/// </summary>
		public void FireAgentState(object state)
		{
            lock (_EventLock)
            {
		    try{    
		    AgentChanged((AgentStateArgs)state);
		    }catch{}
            }
		}

		public void FireParkState(object state)
		{
            lock (_EventLock)
            {
		    try{    
		    ParkChanged((ParkChangeArgs)state);
		    }catch{}
            }
		}
		

		/// <summary>
		/// Checks for subscribers before raising, so an empty event is not an error here.
		/// </summary>
		public void FireVmResult(object state)
		{
            lock (_EventLock)
            {
                try
                {
                    if(OnVmResult != null)
                        OnVmResult((VmResultArgs)state);
                }
                catch{}
            }
		}

		public void FireVmMsgInfo(object state)
		{
            lock (_EventLock)
            {
                try
                {
                    if(OnVmMessageInfo != null)
                        OnVmMessageInfo((VmMessageArgs)state);
                }
                catch{}
            }
		}

		public void FireVmMsgCount(object state)
		{
            lock (_EventLock)
            {
                try
                {
                    if(OnVmMessageCount != null)
                        OnVmMessageCount((VmMessageCountArgs)state);
                }
                catch{}
            }
		}
		
		/// <summary>
		/// The play-finished event carries no payload, so state is ignored.
		/// </summary>
		public void FireVmPlayFinished(object state)
		{
            lock (_EventLock)
            {
                try
                {
                    if(OnVmPlayFinished != null)
                        OnVmPlayFinished();
                }
                catch{}
            }
		}

        /// <summary>
        /// Called by the lease manager as this object is the registered sponsor. A returned zero
        /// span grants no more time, so the lease can expire.
        /// </summary>
        public TimeSpan Renewal(ILease lease)
        {
            // Zero stays the result when there is no device, when the name is null, or when
            // reading it throws.
            TimeSpan lt = new TimeSpan(0);

            try
            {
                if (m_device != null)
                {
                    string name = m_device.DeviceName;

                    // For example, a device whose DeviceName returns any non-null string gets five
                    // more minutes on each renewal.
                    if( name != null)
                        lt = System.TimeSpan.FromMinutes(5);
                }
            }
            catch(Exception ex)
            {
                // The error is only logged, and lt is still zero, so the lease is not renewed.
                LogUtil.Log("RPDeviceListener renew error: " + ex.Message);                
            }

            return lt;
        }
	}
}
