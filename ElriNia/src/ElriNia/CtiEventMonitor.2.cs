using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections;
using TorvoTix.UdpEvent;
using Microsoft.Win32;




namespace ElriNia
{
	/// <summary>
	/// Listener that is used to changes in states of maintained TorvoTix monitored devices.  
	/// Derived classes should call the monitor.MonitorDevice method to start monitor the device.
	/// </summary>
	public class CtiEventMonitor : UdpEventSource
	{

	#region Fields

		internal UdpEventReceiver m_receiver;
		internal ICtiManager m_manager;
		internal bool m_allBlfs;
		internal ArrayList m_deviceList;
		internal ArrayList m_blfList;
		internal bool m_released;
		internal bool verbose;
	#endregion

	#region Events

		/// <summary>
		/// The RemoveCall event occurs when a call is removed from a device or when a device has no calls.  CalledRemoveEvent is triggered for each call that is removed. 
		/// </summary>
		public event CallRemoveEvent RemoveCall;

		/// <summary>
		/// The CallStateChange event occurs any time a call state has changed.  A complete description of the call state is provided by CallStateDescriptor.
		/// </summary>
		public event CallStateEvent   CallStateChange;

		/// <summary>
		/// The CallInfoChange event occurs when information associated with a call change such as terminal info, or metaevent settings.
		/// </summary>
		public event CallInfoEvent     CallInfoChange;
      
		/// <summary>
		/// The CallReply event occurs when a requested call funciton complete.  The requestId used in the request is returned in the CallReply.
		/// </summary>
		public event CallReplyEvent    CallReply;

		/// <summary>
		/// The DisplayChange event occurs when a device's display changes.
		/// </summary>
		public event DisplayChangeEvent DisplayChange;
      
		/// <summary>
		/// The LampChange event is called whenever the lamp state has changed.  For some key system phones this event can occur alot.  LampChange is called with the line and it's state.
		/// </summary>
		public event LampChangeEvent LampChange;
      
		/// <summary>
		/// The FeatureChange event occurs when a monitored device's line or intercom feature has changed. 
		/// </summary>
		public event FeatureChangeEvent FeatureChange;
      
		/// <summary>
		/// The DeviceChange event occurs when the server loses connection to a monitored device.  This applies when monitoring status is lost for any reason such as TorvoTix failure, network problems, and switch system problem.  After a server connection is lost it will attempt to reestablish the connection.  When server connection is regained the monitored device status is sent to the monitor.
		/// </summary>
		public event DeviceStateChangeEvent DeviceChange;
      
		/// <summary>
		/// When playing a wave file to a device.  Playback complete is returned when the play back has completed.  Success is true if the play back was successful.
		/// </summary>
		public event PlaybackCompleteEvent OnPlaybackComplete;
      
		/// <summary>
		/// RecordingSaved occurs to inform the user that a recording request has completed.  If the recording succeeded the recordingArgs conatins "Success".  FileModifiedDate points to the time when the name was modified and returned.   ID "signefies the Id of the recording".  DeviceID signifies the device that was associated with the recording.  Recording ID's are reused. so once a recording is saved it may be referenced by ID.
		/// </summary>
		public event RecordingSaved   OnRecordingSaved;

		public event VideoEndEvent OnVideoEnd;
		public event VideoErrorEvent OnVideoError;
		public event VideoIndirectChange OnVideoIndirectMemberUpdate;
		public event VideoStartAnswer OnVideoStartAnswer;
		public event VideoStartRequest OnVideoStartRequest;
		public event RtcErrorInfo OnRtcError;
		public event RtcInvite OnRtcInvite;
		public event RtcMemberUpdate OnRtcMemberUpdate;
		public event RtcReceiveMessage OnRtcReceiveMessage;
		public event RtcSessionStatusChange OnRtcSessionStatusChange;

		/// <summary>
		/// This event is triggered when an error occurs while retrieving a message
		/// </summary>
		public event PhoneMessageError OnPhoneMsgError;


		/// <summary>
		/// This event is triggered when a phone key is pressed in response to a CtiPhoneMessageRequest
		/// </summary>
		public event PhoneMessageKey OnPhoneMsgKey;


		/// <summary>
		/// This event is triggered when the answer to a message request by the user is answered.  The user answer is contained in the event class.  The event was initiated by the primary device
		/// </summary>
		public event PhoneMessageResponse OnPhoneMsgResponse;

		public event AcdAgentStateEvent OnAgentState;
		public event ParkStateEvent OnParkOrbitState;

		#region VM Events

		public event VmVoidEvent OnVmPlayFinished;
		public event VmRecordingEvent OnVmRecordingFinished;
		public event VmMessageEvent OnVmMessageInfo;
		public event VmBoxInfoEvent OnVmBoxInfo;
		public event VmBoxCountEvent OnVmBoxCount;
		public event VmMessageCountEvent OnVmMessageCount;
		public event VmResultEvent OnVmResult;


		/// <summary>
		/// This event is called when the remote connection to voice mail has been dropped and is assumed to be no longer valid.
		/// </summary>
		public event VmVoidEvent OnVmConnectionEnded;


		/// <summary>
		/// This event is generated when the voice maill system is indicating that a record has begun, no data is available at this point.  However this notice is purely for feedback purposes
		/// </summary>
		public event VmStringEvent OnVmMessageBegin;


		/// <summary>
		/// This event is generated when a message has been successfully completed.  Call GetMsgInfo to get the final message information.
		/// </summary>
		public event VmVoidEvent OnVmMessageEnd;

		#endregion



		#endregion

	#region Ctor, Dtor, and Misc functions



		/// <summary>
		/// Each monitor gets a fresh Guid as its identity. That ID is what the manager uses for
		/// surrogate and monitor calls.
		/// </summary>
		public CtiEventMonitor(ICtiManager mgr, UdpEventReceiver receiver) : base(Guid.NewGuid(), receiver.LocalEndpoint)
		{
			m_manager = mgr;
			m_receiver = receiver;
			m_deviceList = new ArrayList();
			m_blfList = new ArrayList();
			m_allBlfs = false;
			m_released = false;
            // Registers with the receiver so events for this source are delivered to it. Release
            // removes it again.
            m_receiver.AddSource(this);
            // Hooks the recovery handler, which re-subscribes after a fetch failure.
            this.FetchError += new EventHandler(CtiEventMonitor_FetchError);

            // Registry access is optional. Any failure is swallowed so construction still
            // succeeds, and verbose stays false.
            try
            {
                RegistryKey logkey = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\Logging");
                if (logkey != null)
                {
                    // Defaults to "False" when the value is absent. The comparison is an exact,
                    // case-sensitive match with "True", so "true" or "1" do not turn on verbose
                    // logging.
                    object verboseLoggingString = logkey.GetValue("Verbose", bool.FalseString);
                    if (verboseLoggingString.Equals(bool.TrueString))
                    {
                        this.verbose = true;
                    }
                    // Closed only on the success path; an exception before this line skips it.
                    logkey.Close();
                }
            }
            catch { }
        
		}

		/// <summary>
		/// Marks the monitor released first, so a second call returns at once and nothing is
		/// released twice. The work inside the try is best effort: failures are swallowed so
		/// Release never throws to its caller.
		/// </summary>
		public void Release( )
		{
			if (m_released)
				return;
			m_released = true;
			try 
			{
				m_receiver.RemoveSource(this);
				if (m_allBlfs)
					ReleaseAllDevices( );
				if (m_blfList.Count > 0)
				{
					// ReleaseMonitor removes each id from m_blfList. Iterating a copy avoids
					// changing the ArrayList while enumerating it, which would throw.
					int[] itemArr = new int[m_blfList.Count];
					m_blfList.CopyTo(itemArr);
					foreach (int id in itemArr)
						ReleaseMonitor (id, true);
					m_blfList.Clear( );
				}
				if (m_deviceList.Count > 0)
				{
					// Same copy-then-release pattern as above, for the full device monitors.
					int[] itemArr = new int[m_deviceList.Count];
                    m_deviceList.CopyTo(itemArr);
					foreach (int id in itemArr)
						ReleaseMonitor (id, false);
					m_deviceList.Clear( );
				}
					
				if (m_surrogate != null)
					this.ReleaseSurrogate();	
			}
			catch 
			{
			}
		}

		/// <summary>
		/// Creates the server surrogate lazily, only when none exists. On failure the field stays
		/// null, so the next call tries again.
		/// </summary>
		protected void CheckSurrogate( )
		{
			try 
			{
				if (m_surrogate == null)
				{
					m_surrogate = m_manager.CreateMonitorSurrogate(ID, Receiver);
					LogUtil.Log("RPBlfListener.CheckSurrogate for {0}:{1}", Receiver.ToString(), ID.ToString( ));
				}
			}
			catch {}
			
		}

		public void  ReleaseSurrogate( )
		{
			try 
			{
				m_manager.ReleaseSurrogate(ID);
				LogUtil.Log("RPBlfListener.ReleaseSurrogate for {0}:{1}", Receiver.ToString(), ID.ToString( ));
			}
			catch {}
			// Cleared even when the server call fails, so a later CheckSurrogate will create a new
			// surrogate.
			m_surrogate = null;
		}

		public bool MonitorAllDevices( )
		{
			// When all devices are already monitored, the server is not called again.
			if (!m_allBlfs)
			{
				CheckSurrogate();
				// The flag holds the server's answer, so a false result allows a retry on the next
				// call.
				m_allBlfs = m_manager.MonitorAllDevices(this.ID);
			}
			return m_allBlfs;
		}

		public bool MonitorDevice(int deviceId, bool blfOnly)
		{
			CheckSurrogate();
			// A device id is kept at most once per list. The same id may sit in both lists when
			// monitored both ways.
			if (blfOnly)
			{
				// The id is recorded before the server call and stays recorded even if the call
				// returns false or throws. Release and recovery will therefore still try to
				// release it.
				if (!m_blfList.Contains(deviceId))
					m_blfList.Add(deviceId);
			}
			else
			{
				if (!m_deviceList.Contains(deviceId))
					m_deviceList.Add(deviceId);
			}
			return m_manager.MonitorDevice(ID,deviceId, blfOnly);
		}

		public void ReleaseMonitor(int deviceId, bool blfOnly)
		{
			try 
			{
				// Server errors are logged and do not stop the local cleanup below.
				m_manager.ReleaseMonitor(ID, deviceId, blfOnly);
			}
			catch(Exception e) 
			{
				LogUtil.Log("RpBlfListener.ReleaseMonitor Error: {0}", e.Message);
			}
			// ArrayList.Remove does nothing when the id is absent, so releasing an unknown device
			// is harmless locally.
			if (blfOnly)
				m_blfList.Remove(deviceId);
			else
				m_deviceList.Remove(deviceId);
		}

		public void ReleaseAllDevices( )
		{
			try 
			{
				// Failures are only logged; the flag is reset regardless.
				m_manager.ReleaseAllDevices(ID);
			}
			catch(Exception e) 
			{
				LogUtil.Log("RpBlfListener.ReleaseAllDevices Error: {0}", e.Message);
			}
			m_allBlfs = false;
		}


		public override void DispatchEvents()
		{
			try 
			{
				// Each call takes the whole pending batch and empties the queue. An exception from
				// a cast or a handler leaves the loop and is only logged, never rethrown.
				CtiEventArgs[] items = GetPendingEvents( );
				foreach (CtiEventArgs item in items)
				{
					if (verbose)
						LogUtil.Log("Dispatch Event: " + item.EventType.ToString());
					// Event types with no matching case are ignored. A handler is raised only when
					// at least one subscriber is attached.
					switch (item.EventType)
					{
						case DevEventType.DevChange:
							if (DeviceChange != null)
								DeviceChange((DeviceChangeArgs)item);
							break;
						case DevEventType.CallState:
							if (CallStateChange != null)
								CallStateChange(((CallStateArgs) item).Descriptor);
						
							break;
						case DevEventType.CallInfo:
							if (CallInfoChange != null)
								CallInfoChange((CallInfoArgs)item);
							break;
						case DevEventType.CallReply:
							if (CallReply != null)
								CallReply((CallReplyArgs)item);
							break;
						case DevEventType.CallRemove:
							if (RemoveCall != null)
								RemoveCall(((CallRemoveArgs)item).CallHandle);
							break;
						case DevEventType.Display:
							if (DisplayChange != null)
								DisplayChange(((DisplayChangeArgs)item).CurrentDisplay);
							break;
						case DevEventType.FeatureChange:
							if (FeatureChange != null)
								FeatureChange((FeatureChangeArgs)item);
							break;
						case DevEventType.LampChange:
							if (LampChange != null)
								LampChange((LampChangeArgs)item);
							break;
						case DevEventType.PlaybackComplete:
							if (OnPlaybackComplete != null)
								OnPlaybackComplete(((AudioEventArgs)item).EventData.Success);
							break;
						case DevEventType.RecordingSaved:
							if (OnRecordingSaved != null)
								OnRecordingSaved(((AudioEventArgs) item).EventData);
							break;
						case DevEventType.RtcError:
							if (OnRtcError != null)
								OnRtcError(((RtcErrorArgs)item).Data);
							break;
						case DevEventType.RtcInvite:
							if (OnRtcInvite != null)
								OnRtcInvite(((RtcEventArgs)item).Session);
							break;
						case DevEventType.RtcMember:
							if (OnRtcMemberUpdate != null)
								OnRtcMemberUpdate(((RtcMemberArgs)item).Member);
							break;
						case DevEventType.RtcMsg:
							if (OnRtcReceiveMessage != null)
								OnRtcReceiveMessage(((RtcMessageArgs)item).Data);
							break;
						case DevEventType.RtcStatus:
							if (OnRtcSessionStatusChange != null)
								OnRtcSessionStatusChange(((RtcEventArgs)item).Session);
							break;
						case DevEventType.VideoAnswer:
							if (OnVideoStartAnswer != null)
								OnVideoStartAnswer(((VideoArgs)item).Args);
							break;
						case DevEventType.VideoEnd:
							if (OnVideoEnd != null)
								OnVideoEnd(((VideoArgs)item).Args);
							break;
						case DevEventType.VideoError:
							if (OnVideoError != null)
								OnVideoError(((VideoArgs)item).Args);
							break;
						case DevEventType.VideoMember:
							if (OnVideoIndirectMemberUpdate != null)
								OnVideoIndirectMemberUpdate(((VideoPartnerArgs)item).Info);
							break;
						case DevEventType.VideoRequest:
							if (OnVideoStartRequest != null)
								OnVideoStartRequest(((VideoPartnerArgs)item).Info);
							break;
						case DevEventType.PhoneMsgError:
							if (OnPhoneMsgError != null)
								OnPhoneMsgError((PhoneMsgError)item);
							break;
						case DevEventType.PhoneMsgKey:
							if (OnPhoneMsgKey != null)
								OnPhoneMsgKey((PhoneKeyEventArgs)item);
							break;
						case DevEventType.PhoneMsgResponse:
							if (OnPhoneMsgResponse != null)
								OnPhoneMsgResponse((PhoneMsgResponse)item);
							break;
						case DevEventType.AcdState:
							if (OnAgentState != null)
								OnAgentState((AgentStateArgs)item);
							break;
						case DevEventType.ParkState:
							if (OnParkOrbitState != null)
								OnParkOrbitState((ParkChangeArgs)item);
							break;


							#region VM events

						// Unboxes the payload, so it must be a boxed int or the cast throws.
						case DevEventType.VmBoxCount:
							if (OnVmBoxCount != null)
								OnVmBoxCount((int) ((VmEventArgs) item).Args);
							break;
						case DevEventType.VmBoxInfo:
							if (OnVmBoxInfo != null)
							{
								// "as" yields null when the payload has another type, and the
								// handler then receives null instead of an exception. The same
								// holds for the other voicemail cases below.
								VmBoxArgs vm = ((VmEventArgs) item).Args as VmBoxArgs;
								OnVmBoxInfo(vm);
							}
							break;
						case DevEventType.VmConnectionEnded:
							if (OnVmConnectionEnded != null)
								OnVmConnectionEnded();
							break;
						case DevEventType.VmMsgCount:
							if (OnVmMessageCount != null)
							{
								VmMessageCountArgs v =((VmEventArgs) item).Args as VmMessageCountArgs;
								OnVmMessageCount(v);
							}
							break;
						case DevEventType.VmMsgInfo:
							if (OnVmMessageInfo != null)
							{
								VmMessageArgs v = ((VmEventArgs) item).Args as VmMessageArgs;
								OnVmMessageInfo(v);
							}
							break;
						case DevEventType.VmMsgRecordBegin:
							// A direct cast: a payload that is not a string throws and ends this
							// batch.
							if (OnVmMessageBegin != null)
								OnVmMessageBegin((string) ((VmEventArgs) item).Args);
							break;
						case DevEventType.VmMsgRecordEnd:
							if (OnVmMessageEnd != null)
								OnVmMessageEnd();
							break;
						case DevEventType.VmPlayFinished:
							if (OnVmPlayFinished != null)
								OnVmPlayFinished();
							break;
						case DevEventType.VmRecordingFinished:
							if (OnVmRecordingFinished != null)
							{
								VmRecordingArgs v = ((VmEventArgs) item).Args as VmRecordingArgs;
								OnVmRecordingFinished(v);
							}
							break;
						case DevEventType.VmResult:
							if (OnVmResult != null)
							{
								VmResultArgs v = ((VmEventArgs) item).Args as VmResultArgs;
								OnVmResult(v);
							}
							break;

							#endregion

					}
				}
			}
			catch (Exception e) 
			{
				LogUtil.Log("CtiEventMonitor.DispatchEvents Error: " + e.Message);
			}
			
		}

 		public CtiEventArgs[] GetPendingEvents()
		{
			// The array is sized before the lock is taken.
			CtiEventArgs[] items = new CtiEventArgs[m_events.Count];
			if (m_events.Count > 0)       
			{
				// The queue is swapped out and cleared under the lock. Handlers then run on the
				// copy without holding the lock, so new events can be queued meanwhile.
				lock(m_events)
				{
					m_events.CopyTo(items);
					m_events.Clear();
					m_hasEvents = false;
					IsEventPending = false;
				}
			}
			return items;
		}
	#endregion



		/// <summary>
		/// Runs when fetching events fails. It tears down every monitor on the server and
		/// subscribes the full (non-BLF-only) devices again. It only acts while the monitor has not
		/// been released.
		/// </summary>
		private void CtiEventMonitor_FetchError(object sender, EventArgs e)
		{
			// Captured before Release, because Release calls ReleaseAllDevices, which resets
			// m_allBlfs to false.
			bool allBlf = m_allBlfs;
			ArrayList list = new ArrayList();
			LogUtil.Log("Attempting Event Recovery");
			try 
			{
				// Release sets m_released to true; it is reset and the monitor registered again
				// below, so the monitor stays active and a later Release still frees it.
				if (!m_released)
				{
					// Copies the ids first, because Release clears m_deviceList.
					for (int i = 0; i < m_deviceList.Count; i ++ )
						list.Add(m_deviceList[i]);
					Release();
					m_released = false;
					m_receiver.AddSource(this);
					foreach (int deviceId in list)
						MonitorDevice(deviceId,false);
					if (allBlf)
						MonitorAllDevices( );
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("CtiEventMonitor.FetchError Unable to Recover: " + ex.Message);
			}
		}

	}
}
