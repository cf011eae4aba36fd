/*
 * Relays change events from an ICallLog to its own CallLogChanged subscribers. It subscribes in
 * the constructor and detaches in Release or the finalizer. LogEventData carries the event type
 * and the entry it concerns.
 */
using System;


namespace ElriNia
{
	public class CallLogHandler : System.MarshalByRefObject
	{
		public ICallLog Log {get; set;}
		
		public event CallLogEvent CallLogChanged;
		
		public CallLogHandler(ICallLog callLog)
		{
			Log = callLog;
			Log.CallLogChanged += OnCallLogChanged;
		}
		
		~CallLogHandler()
		{
			if (Log != null)
				Release();
		}
		
		public void Release()
		{
			try
			{
				Log.CallLogChanged -= OnCallLogChanged;
			}
			catch
			{
			}
			Log = null;			
		}
		
		public void OnCallLogChanged(LogEventData e)
		{
			try
			{
				// Exceptions thrown by subscribers are swallowed, so they never reach the log that
				// raised the event.
				if (CallLogChanged != null)
				{
					CallLogChanged(e);
				}
			}
			catch
			{}
		}
	}


	[Serializable]
	public class LogEventData
	{
		public LogEventType EventType { get; set; }
		public LogEntry Entry  { get; set; }
		
		public LogEventData(LogEventType eType, LogEntry entry )
		{
			EventType = eType;
			Entry = entry;
		}
	}
}
