/*
 * Queues device events from many senders and delivers them on one shared background thread,
 * calling the Fire method that matches each event type. Initialize starts the thread once and
 * registers a sender. QueueEvent starts the thread on demand, appends to a synchronized list and
 * signals an AutoResetEvent. EventProc drains the list in order, dispatching inline or through the
 * thread pool when Async is set. Release drops a sender and aborts the thread once none remain,
 * and new peaks in backlog and dispatch delay are logged as they occur.
 */
using System;
using System.Threading;
using System.Collections;
using Microsoft.Win32;

using TorvoTix.UdpEvent;

namespace ElriNia
{
	[Serializable]
	public class DevEventArgs
	{
        #region Data
        public DevEventType EventType;
        public Object EventData;
		public Object Sender;

		/// <summary>
		/// Static and shared by every instance, so IDs come from one sequence across all senders.
		/// </summary>
		private static int NextId;
		public int EventId;

        #endregion Data

        #region Construction
		public DevEventArgs(object sender, DevEventType eType,  object arg)
		{
			EventType = eType;
			Sender = sender;
			EventData = arg;

			// The counter resets to 0 once it passes Int32.MaxValue - 20, so the next ID is 1 and
			// the increment cannot overflow.
			if (NextId > (Int32.MaxValue - 20))
				NextId = 0;
			NextId++;
			this.EventId = NextId;
		}

        #endregion Construction
	}

	public class CtiEventDispatch
	{
		internal static Thread evtDispatch = null;
		internal static AutoResetEvent evtSignal = null;
		internal static ArrayList evtList = ArrayList.Synchronized(new ArrayList());
		/// <summary>
		/// Highest backlog seen so far; a new value is logged only when this peak is exceeded.
		/// </summary>
		internal static int maxEvents = 0;
		internal static int refCount = 0;
		/// <summary>
		/// Longest single DispatchEvent run seen so far, starting at zero.
		/// </summary>
		internal static TimeSpan maxDelay = new TimeSpan(0L);
		
		/// <summary>
		/// Registered senders; refCount follows the same count, and the thread stops when this list
		/// empties.
		/// </summary>
		internal static ArrayList senders = ArrayList.Synchronized(new ArrayList());
		
		internal static bool verbose = false;
		/// <summary>
		/// When true, events may run on pool threads at the same time, so they can finish out of
		/// queue order.
		/// </summary>
		public static bool Async = false;
		private static readonly object startLock = new object();

		public static void Initialize(object sender)
		{
			lock (startLock)
			{
				// Checked under the lock so that only one dispatch thread is created even if
				// several senders initialize at once.
				if (evtDispatch == null)
				{
					evtSignal = new AutoResetEvent(false);
					evtDispatch = new Thread(new ThreadStart(CtiEventDispatch.EventProc));
					// A background thread does not keep the process alive on exit.
					evtDispatch.IsBackground = true;
					evtDispatch.Start();
				}
			}
			
			// A sender registers only once, so repeated calls leave refCount unchanged.
			if (senders.IndexOf(sender) < 0)
			{
				senders.Add(sender);
				refCount++;
			}
			
			try
			{
				// Verbose turns on only when the value is exactly the string True, and nothing
				// here turns it back off.
				RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\Logging");
				if (rootKey != null)
				{
					object verboseValue = rootKey.GetValue("Verbose", Boolean.FalseString);
					if (verboseValue.Equals(Boolean.TrueString))
					{
						verbose = true;
					}
					
					rootKey.Close();
				}
			}
			catch
			{
			}
		}

		public static void Release(object sender)
		{
			if (senders.IndexOf(sender) >= 0)
			{
				senders.Remove(sender);
				refCount--;

				// The reference is cleared before Abort, so a later QueueEvent or Initialize
				// starts a fresh thread.
				if (senders.Count == 0)
				{
					Thread oldThread = evtDispatch;
					evtDispatch = null;
					oldThread.Abort();
				}
			}
		}
		
		public static void QueueEvent(DevEventArgs args)
		{
			// Starts dispatch on demand and registers the event's sender when no thread is
			// running.
			if (evtDispatch == null)
				Initialize(args.Sender);
			
			evtList.Add(args);
			// One Set wakes the thread, which then drains the whole list, so several Sets before
			// it runs still get every queued event handled.
			evtSignal.Set();
			if (evtList.Count > maxEvents)
			{
				maxEvents = evtList.Count;
				LogUtil.Log("Device Event backlog = " + maxEvents.ToString());
			}
		}
		
		private static void EventProc()
		{
			while (true)
			{
				try
				{
					evtSignal.WaitOne();
					
					while (evtList.Count > 0)
					{
						// Taking index 0 each time keeps delivery in queue order.
						DevEventArgs args = (DevEventArgs) evtList[0];
						evtList.RemoveAt(0);
						
						if (Async)
						{
							int workerThreads = 0;
							int completionThreads = 0;						
							ThreadPool.GetAvailableThreads(out workerThreads, out completionThreads);
							// With two or fewer free worker threads, the event is dispatched on
							// this thread instead of being queued to the pool.
							if (workerThreads > 2)
							{
								ThreadPool.QueueUserWorkItem(new WaitCallback(DispatchEvent), args);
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
				catch (System.Threading.ThreadAbortException ae)
				{
					// An abort from Release ends the loop; any other exception is printed, and the
					// loop waits for the next signal.
					Console.WriteLine("CtiEventDispatch Thread Abort " + ae.Message);
					break;
				}
				catch (Exception e)
				{
					Console.WriteLine("BLFListener Event Error: " + e.Message);
				}
			}
		}
		
		internal static void DispatchEvent(Object state)
		{
			DateTime stime = DateTime.Now;
			DevEventArgs args; 
			object sender;
			
			try
			{
				// DevChange casts the sender to BlfHandler and the other listed types to
				// DeviceEventHandler; a sender of the wrong type throws and lands in the catch
				// below.
				args = (DevEventArgs) state;
				sender = args.Sender;
				
				if (verbose)
				{
					LogUtil.Log("CtiEventDispatch.DispatchEvent: " + args.EventType.ToString());
				}

				switch (args.EventType)
				{
					case DevEventType.CallInfo:
						((DeviceEventHandler) sender).FireCallInfo(args.EventData);
						break;

					case DevEventType.CallRemove:
						((DeviceEventHandler) sender).FireCallRemove(args.EventData);
						break;

					case DevEventType.CallReply:
						((DeviceEventHandler) sender).FireCallReply(args.EventData);
						break;

					case DevEventType.CallState:
						((DeviceEventHandler) sender).FireCallState(args.EventData);
						break;

					case DevEventType.DevChange:
						((BlfHandler) sender).FireDevChange(args.EventData);
						break;

					case DevEventType.Display:
						((DeviceEventHandler) sender).FireDisplayChange(args.EventData);
						break;

					case DevEventType.FeatureChange:
						((DeviceEventHandler) sender).FireFeatureChange(args.EventData);
						break;

					case DevEventType.LampChange:
						((DeviceEventHandler) sender).FireLampChange(args.EventData);
						break;

					case DevEventType.MsgWaiting:
						((DeviceEventHandler) sender).FireMsgWaiting(args.EventData);
						break;

					case DevEventType.AcdState:
						((DeviceEventHandler) sender).FireAgentState(args.EventData);
						break;

					case DevEventType.ParkState:
						((DeviceEventHandler) sender).FireParkState(args.EventData);
						break;

					case DevEventType.VmResult:
						((DeviceEventHandler) sender).FireVmResult(args.EventData);
						break;

					case DevEventType.VmMsgCount:
						((DeviceEventHandler) sender).FireVmMsgCount(args.EventData);
						break;

					case DevEventType.VmMsgInfo:
						((DeviceEventHandler) sender).FireVmMsgInfo(args.EventData);
						break;

					case DevEventType.VmPlayFinished:
						((DeviceEventHandler) sender).FireVmPlayFinished(args.EventData);
						break;


					default:
						LogUtil.Log("CtiEventDispatch.DispatchEvent:  Unhandled event type {0}", args.EventType);
						break;
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("CtiDevice Dispatch Event Error: " + e.Message);
			}
			
			// Delay is measured even when dispatch threw, and it includes the time spent in the
			// handlers.
			TimeSpan delay = DateTime.Now.Subtract(stime);
			if (delay > maxDelay)
			{
				maxDelay = delay;
				LogUtil.Log("DeviceEvent.DispatchEvent Delay = " + maxDelay.TotalMilliseconds.ToString());
			}
		}
	}
}
