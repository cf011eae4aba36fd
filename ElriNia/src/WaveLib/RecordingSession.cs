/*
 * RecordingSession tracks one recording: its file name, state, mode, track, creation time and open
 * WaveStream. It starts UNKNOWN, MANUAL, with no stream and track -1. Its finalizer closes a
 * still-writable stream unless State is CLOSED.
 */
namespace WaveLib
{
	/// <summary>
	/// Summary description for RecordingSession.
	/// </summary>
	public class RecordingSession
	{
		protected string fileName;
		protected RecordState m_state; // state the recording is at
		protected RecordMode m_mode; // this session will be automatic,manual rec start.
		protected WaveStream m_waveFile;
		protected int m_track;
		protected System.DateTime m_createTime;

		public RecordingSession(string file)
		{
			fileName = file;
			m_state = RecordState.UNKNOWN;
			m_mode = RecordMode.MANUAL;
			m_waveFile = null;
			// -1 means no track has been assigned yet.
			m_track = -1;
			m_createTime = System.DateTime.Now;
		}

		~RecordingSession()
		{
			// Setting State to CLOSED stops the finalizer from touching the stream; close errors
			// are ignored.
			if(m_state !=RecordState.CLOSED && m_waveFile !=null)
			{
				if(m_waveFile.CanWrite)
				{
					try
					{
						m_waveFile.Close();
					}
					catch{}
				}
				m_waveFile = null;
			}
		}

		public string FileName
		{
			get{return fileName;}
		}

		public System.DateTime CreateTime
		{
			get{return m_createTime;}
		}

		public int Track
		{
			get {return m_track;}
			set{m_track = value;}
		}

		public RecordState State
		{
			get{return m_state;}
			set{m_state = value;}
		}

		public RecordMode Mode
		{
			get{return m_mode;}
			set{m_mode = value;}
		}
		
		public WaveStream WaveFile
		{
			get{return m_waveFile;}
			set{m_waveFile = value;}
		}
	} // class
} // ns
