/*
 * Hands directory events from any listener to one shared background thread that pops them in
 * first-in, first-out order and calls the matching Fire method on each event's sender. Initialize
 * starts the thread on first use and records each distinct sender; Release drops a sender and
 * aborts the thread once none remain. QueueEvent appends to the synchronized list and signals the
 * thread. Every sender must implement DirEventHandler, or the cast in DispatchEvent fails and the
 * error is written to the console.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TorvoTix.UdpEvent;

namespace TorvoTix.Directory
{
	public class DirEventDispatch
	{
		/// <summary>
		/// Null means no dispatch thread is running; Initialize creates it and Release sets it back
		/// to null.
		/// </summary>
		internal static Thread	evtDispatch = null;
		/// <summary>
		/// An AutoResetEvent wakes the thread once per wait, so EventProc drains the whole list on
		/// each wake to handle events added between waits.
		/// </summary>
		internal static AutoResetEvent	evtSignal = null;
		internal static ArrayList	evtList = ArrayList.Synchronized (new ArrayList());
		/// <summary>
		/// High-water mark of the queue length; only QueueEvent writes it.
		/// </summary>
		internal static int	maxEvents = 0;
		/// <summary>
		/// Tracks senders.Count: it rises only when a new sender is added and falls only when one
		/// is removed.
		/// </summary>
		internal static int	refCount = 0;
		internal static ArrayList senders = ArrayList.Synchronized (new ArrayList());
		/// <summary>
		/// When true, events may run on thread-pool threads, so handlers for different events can
		/// run out of order or at the same time.
		/// </summary>
		public static bool	Async = false;

		/// <summary>
		/// Adding the same sender twice is ignored because of the IndexOf check, so a matching
		/// Release removes it fully.
		/// </summary>
		public static void	Initialize (object sender)
		{
			if (evtDispatch==null)
			{
				evtSignal = new AutoResetEvent(false);
				evtDispatch = new Thread (new ThreadStart(EventProc));
				evtDispatch.IsBackground = true;
				evtDispatch.Start();
			}
			if (senders.IndexOf (sender)<0)
			{
				senders.Add (sender);
				refCount++;
			}
		}
		/// <summary>
		/// Any exception here is swallowed, and an unknown sender is a no-op.
		/// </summary>
		public static void	Release (object sender)
		{
			try
			{
				if (senders.IndexOf(sender)>=0)
				{
					senders.Remove (sender);
					refCount--;
					if (senders.Count==0)
					{
						// Abort raises ThreadAbortException inside EventProc, whose handler prints
						// it and returns, ending the loop.
						evtDispatch.Abort ();
						evtDispatch = null;
					}
				}
			}
			catch
			{
			}
		}
		internal static void	QueueEvent (DirEventArgs args)
		{
			// Starts the thread lazily and registers the event's own sender when nothing has been
			// initialized.
			if (evtDispatch==null)
				Initialize (args.Sender);
			evtList.Add (args);
			evtSignal.Set();
			if (evtList.Count>maxEvents)
				maxEvents = evtList.Count;
		}
		private static void	EventProc()
		{
			while (true)
			{
				try
				{
					evtSignal.WaitOne();
					while (evtList.Count>0)
					{
						int			avail, completion;
						DirEventArgs		args = (DirEventArgs)evtList[0];

						// The head is removed before dispatch, so a handler that throws does not
						// leave the event to be retried.
						evtList.RemoveAt(0);
						if (Async)
						{
							ThreadPool.GetAvailableThreads (out avail, out completion);
							// Keeps at least three pool worker threads in reserve: if
							// GetAvailableThreads reports 2, the event runs inline on this thread
							// instead.
							if (avail>2)
								ThreadPool.QueueUserWorkItem (new WaitCallback(DispatchEvent), args);
							else
								DispatchEvent (args);
						}
						else
							DispatchEvent (args);
					}
				}
				catch (ThreadAbortException e)
				{
					System.Console.WriteLine (e.ToString());
					return;
				}
				catch (Exception e)
				{
					// Other exceptions are logged, and the outer loop goes back to waiting; events
					// still in the list are handled after the next Set.
					System.Console.WriteLine ("DirListener Event Error: " + e.Message);
				}
			}
		}
		/// <summary>
		/// An EventType outside the listed cases falls through without any call.
		/// </summary>
		internal static void	DispatchEvent (object state)
		{
			DirEventArgs	args = (DirEventArgs)state;

			try
			{
				object		obj = args.Sender;

				switch (args.EventType)
				{
					case DirEventType.Add:
						((DirEventHandler)obj).FireEntryAdded (args.Data);
						break;
					case DirEventType.Update:
						((DirEventHandler)obj).FireEntryChanged (args.Data);
						break;
					case DirEventType.Remove:
						((DirEventHandler)obj).FireEntryRemoved (args.Data);
						break;
					case DirEventType.OrgAdd:
						((DirEventHandler)obj).FireOrgAdded (args.Data);
						break;
					case DirEventType.OrgUpdate:
						((DirEventHandler)obj).FireOrgChanged (args.Data);
						break;
					case DirEventType.OrgRemove:
						((DirEventHandler)obj).FireOrgRemoved (args.Data);
						break;
					case DirEventType.Merge:
						((DirEventHandler)obj).FireMerged (args.Data);
						break;
				}
			}
			catch (Exception e)
			{
				System.Console.WriteLine ("DirListener Event Error: " + e.Message);
			}
		}
	}
}
