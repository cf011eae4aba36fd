using System;
using TorvoTix.UdpEvent;

namespace ElriNia
{
	/// <summary>
	/// Defines the delegate signature required for the device control
	/// event notifications.
	/// </summary>
	[Serializable]
	public delegate void AudioEventHandler( AudioEventArgs args );

	/// <summary>
	/// Arguments for the different device control events.
	/// </summary>
	[Serializable]
	public class AudioEventArgs : CtiEventArgs
	{
		/// <summary>
		/// The event type is set by the caller, so one args class serves several audio events.
		/// </summary>
		internal DevEventType m_type;
		public AudioEventData EventData;

		public AudioEventArgs( DevEventType type, AudioEventData data ) : base()
		{
			m_type = type;
			EventData = data;
		}

		/// <summary>
		/// get the event type for this event.
		/// </summary>
		public DevEventType EventType
		{
			get { return m_type; }
		}
	}

	/// <summary>
	/// The result of an audio operation: whether it succeeded, the track, and the file.
	/// </summary>
	[Serializable]
	public class AudioEventData
	{
		public bool Success;
		public int Track;
		public string Filename;

		public AudioEventData( bool ok, int track, string file )
		{
			Success = ok;
			Track = track;
			Filename = file;
		}
	}

	/// <summary>
	/// Settings for live recording. This class is not serializable, so it cannot be sent by value
	/// over remoting.
	/// </summary>
	public class LiveRecordConfig
	{
		public string FileName = string.Empty;
		public bool PlayTone = false;
		public bool Repeat = false;
		/// <summary>
		/// The default cycle time is 120. Its unit is not set here.
		/// </summary>
		public int CycleTime = 120;

		public LiveRecordConfig()
		{
		}

		public override string ToString()
		{
			return string.Format( "File: {0} PlayTone: {1} Repeat: {2} CycleTime {3}", FileName, PlayTone, Repeat, CycleTime );
		}
	}
}
