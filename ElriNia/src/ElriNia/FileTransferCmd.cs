using System;

namespace ElriNia
{
    /// <summary>
    /// Helper class to configure the file transfer for live recording; initialized with defaults
    /// </summary>
    public class LiveRecordConfig
    {
        public string FileName;
        public bool PlayTone;
        public bool Repeat;
        public int CycleTime;

        public LiveRecordConfig()
        {
            // Defaults: empty file name, no tone, no repeat, cycle time 120.
            FileName = string.Empty;
            PlayTone = false;
            Repeat = false;
            CycleTime = 120;
        }

        public override string ToString()
        {
            return string.Format("File: {0} PlayTone: {1} Repeat: {2} CycleTime {3}",
                FileName, PlayTone, Repeat, CycleTime);
        }
    }

    /// <summary>
    /// Structure holding the event data for AudioPlayback and FileCopy. The Track member
    /// applies only to AudioPlayback function.
    /// </summary>
    [Serializable]
    public class AudioEventArgs : CtiEventArgs
    {
        internal DevEventType m_type;

        public AudioEventData EventData;

		public AudioEventArgs(DevEventType type, AudioEventData data)
		{
			m_type = type;
            // The data object is stored by reference, so later changes to it show through this
            // event.
            EventData = data;
		}

		/// <summary>
		/// Read-only; the type is set only through the constructor or by code in this assembly.
		/// </summary>
		public DevEventType EventType
		{
			get{return m_type;}
		}
    }

    /// <summary>
    /// Object holding the event data.
    /// </summary>
    [Serializable]
    public class AudioEventData
    {
        public bool Success;
        public Int32 Track;
        public string Filename;

        public AudioEventData(bool ok, Int32 track, string file)
        {
            Success = ok; Track = track; Filename = file;
        }
    }
}
