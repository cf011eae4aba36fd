/*
 * Queues device events and delivers them from one background thread to the handler object that
 * raised each one. Initialize starts the dispatch thread once and records the caller as a sender.
 * QueueEvent appends an event, wakes the thread, and starts the thread first if none is running.
 * The thread drains the shared list in arrival order and runs DispatchEvent either inline or, when
 * Async is set, on the thread pool. Release drops a sender and aborts the thread once no senders
 * remain.
 */
using System;
using System.Collections;

using TorvoTix.UdpEvent;

using Microsoft.Win32;

namespace ElriNia
{
	[Serializable]
	public class DevEventArgs
	{
		public DevEventType EventType;
		public object EventData;
		public object Sender;
		public int EventId = 0;
		private static int NextId = 0;

		public DevEventArgs(object sender, DevEventType eType, object arg)
		{
			this.EventType = eType;
			this.Sender = sender;
			this.EventData = arg;

			// The counter wraps to zero just below Int32.MaxValue so the increment cannot
			// overflow; ids start at 1 and repeat after a wrap.
			if(DevEventArgs.NextId > (Int32.MaxValue-20))
			{
				DevEventArgs.NextId = 0;
			}
			DevEventArgs.NextId++;
			this.EventId = DevEventArgs.NextId;
		}
	}

	public class CtiEventDispatch
	{
		internal static System.Threading.Thread evtDispatch = null;
		internal static System.Threading.AutoResetEvent evtSignal = null;
		/// <summary>
		/// Shared between QueueEvent callers and the dispatch thread, which reads index 0 and then
		/// removes it.
		/// </summary>
		internal static System.Collections.ArrayList evtList = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
		/// <summary>
		/// Highest backlog seen so far; it is logged each time it grows.
		/// </summary>
		internal static int maxEvents = 0;
		internal static int refCount = 0;

		/// <summary>
		/// Longest single dispatch seen so far; it is logged each time it is exceeded.
		/// </summary>
		internal static TimeSpan maxDelay = new TimeSpan(0);

		internal static ArrayList senders = ArrayList.Synchronized(new ArrayList());
		internal static bool verbose = false;
        public static bool Async = false;
		private static readonly object startLock = new object();

		public static void Initialize(object sender)
		{
			// The lock lets only one caller create the thread. The signal is created before the
			// thread starts, so EventProc never waits on a null handle.
			lock(startLock)
			{
				if(CtiEventDispatch.evtDispatch==null)
				{
					CtiEventDispatch.evtSignal = new System.Threading.AutoResetEvent(false);
					CtiEventDispatch.evtDispatch = new System.Threading.Thread(new System.Threading.ThreadStart(EventProc));
					CtiEventDispatch.evtDispatch.IsBackground = true;
					CtiEventDispatch.evtDispatch.Start();
				}
			}

			// A sender already present is not added again, so refCount counts distinct senders.
			if(senders.IndexOf(sender)<0)
			{
				senders.Add(sender);
				refCount++;
			}

			try{
				RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\Logging");

				if(regKey!=null)
				{
					object val = regKey.GetValue("Verbose", bool.FalseString);

					// Only the exact value "True" turns verbose on. A missing key or value leaves
					// the flag as it was, and any registry error is ignored.
					if(val.Equals(bool.TrueString))
					{
						CtiEventDispatch.verbose = true;
					}
					regKey.Close();
				}
			}catch{}
		}

		public static void Release(object sender)
		{
			if(senders.IndexOf(sender)>=0)
			{
				senders.Remove(sender);
				refCount--;

				// evtDispatch is cleared before Abort, so a later QueueEvent or Initialize starts
				// a new thread. Events still queued stay in the list for that thread.
				if(senders.Count==0)
				{
					System.Threading.Thread oldThread = CtiEventDispatch.evtDispatch;
					CtiEventDispatch.evtDispatch = null;
					oldThread.Abort();
				}
			}
		}

		public static void QueueEvent(DevEventArgs args)
		{
			if(CtiEventDispatch.evtDispatch==null)
			{
				CtiEventDispatch.Initialize(args.Sender);
			}
			
			evtList.Add(args);
			// Set comes after Add so the woken thread finds the item. Several Sets before one wait
			// count once, which is why EventProc drains the whole list on each wake.
			CtiEventDispatch.evtSignal.Set();

			// For example, if the backlog reaches 5 after a previous high of 4, maxEvents becomes
			// 5 and is logged.
			if(evtList.Count > CtiEventDispatch.maxEvents)
            {
                CtiEventDispatch.maxEvents = evtList.Count;
                LogUtil.Log("Device Event backlog = "+maxEvents.ToString());
            }
		}

		private static void EventProc()
		{
			while(true)
			{
				try
				{
					CtiEventDispatch.evtSignal.WaitOne();
					while(evtList.Count > 0)
					{
						DevEventArgs args = (DevEventArgs)evtList[0];
						evtList.RemoveAt(0);
						if(CtiEventDispatch.Async)
						{
							int availThreads = 0;
							int portThreads = 0;
							System.Threading.ThreadPool.GetAvailableThreads(out availThreads,out portThreads);
					
							// Events go to the pool only while more than two worker threads are
							// free; otherwise they run on this thread. Pooled events can run
							// concurrently and finish out of order.
							if(availThreads > 2)
							{
								System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DispatchEvent),args);
							}
							else
							{
								DispatchEvent(args);
							}
						}
						else
						{
							DispatchEvent(args);
						}
					}
				}
				catch(System.Threading.ThreadAbortException tae)
				{ 
                    Console.WriteLine("CtiEventDispatch Thread Abort " + tae.Message); 
                    return; 
                }
				catch(Exception exc)
				{ 
                    // Any other error is printed, and the loop goes back to waiting.
                    Console.WriteLine("BLFListener Event Error: " + exc.Message); 
                }
			}
		}

		internal static void DispatchEvent(object state)
		{
			DateTime start = DateTime.Now;
			try
			{
				DevEventArgs  evt = (DevEventArgs)state;
				object sender = evt.Sender;

				if(CtiEventDispatch.verbose)
                {
					LogUtil.Log("CtiEventDispatch.DispatchEvent: "+evt.EventType.ToString());
				}

				// A DevChange event needs a BlfHandler sender, and all other listed types need a
				// DeviceEventHandler. A sender of the wrong type throws, and the catch below logs
				// it.
				switch(evt.EventType)
				{
					case DevEventType.CallInfo:
						((DeviceEventHandler)sender).FireCallInfo(evt.EventData);
						break;
					case DevEventType.CallRemove:
						((DeviceEventHandler)sender).FireCallRemove(evt.EventData);
						break;
					case DevEventType.CallReply:
						((DeviceEventHandler)sender).FireCallReply(evt.EventData);
						break;
					case DevEventType.CallState:
						((DeviceEventHandler)sender).FireCallState(evt.EventData);
						break;
					case DevEventType.DevChange:
						((BlfHandler)sender).FireDevChange(evt.EventData);
						break;
					case DevEventType.Display:
						((DeviceEventHandler)sender).FireDisplayChange(evt.EventData);
						break;
					case DevEventType.FeatureChange:
						((DeviceEventHandler)sender).FireFeatureChange(evt.EventData);
						break;
					case DevEventType.LampChange:
						((DeviceEventHandler)sender).FireLampChange(evt.EventData);
						break;
					case DevEventType.MsgWaiting:
						((DeviceEventHandler)sender).FireMsgWaiting(evt.EventData);
						break;
					case DevEventType.AcdState:
						((DeviceEventHandler)sender).FireAgentState(evt.EventData);
						break;
					case DevEventType.ParkState:
						((DeviceEventHandler)sender).FireParkState(evt.EventData);
						break;
					case DevEventType.VmResult:
						((DeviceEventHandler)sender).FireVmResult(evt.EventData);
						break;
					case DevEventType.VmMsgCount:
						((DeviceEventHandler)sender).FireVmMsgCount(evt.EventData);
						break;
					case DevEventType.VmMsgInfo:
						((DeviceEventHandler)sender).FireVmMsgInfo(evt.EventData);
						break;
					case DevEventType.VmPlayFinished:
						((DeviceEventHandler)sender).FireVmPlayFinished(evt.EventData);
						break;
					default:
						LogUtil.Log("CtiEventDispatch.DispatchEvent:  Unhandled event type {0}",evt.EventType);
						break;
				}
			}
			catch(Exception exc)
			{ 
				LogUtil.Log("CtiDevice Dispatch Event Error: "+exc.Message); 
			}

			// The delay is measured even when dispatch threw, and it includes the time spent in
			// the handler.
			TimeSpan delay = DateTime.Now.Subtract(start);

			if(delay > maxDelay)
			{
				maxDelay = delay;
				LogUtil.Log("DeviceEvent.DispatchEvent Delay = "+maxDelay.TotalMilliseconds.ToString());
			}
		}
	}
}
