/*
 * Captures audio from a waveIn device into a ring of native buffers and writes each filled buffer
 * to the file of the current RecordingSession, converting it through an AcmConverter when the
 * file's format tag is not PCM. Open picks the file format from the compression mode, opens the
 * device with WaveInProc as its callback, queues every buffer and starts ThreadProc. The driver
 * callback marks buffers complete; ThreadProc waits for them in ring order and hands each to
 * ProcessBuffer. ProcessBuffer takes the same lock as Record, Pause, Resume, Stop and Close, and
 * shares m_curSess, m_closingSess and session states with them. Close sets m_Finished, resets the
 * device, waits for the thread to end, and only then frees the buffers and closes the handle.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using TorvoTix.UdpEvent;

namespace WaveLib
{
	public class WaveRecorder
	{
        /// <summary>
        /// Read only by Open, so a change affects the next Open and not a device that is already
        /// open.
        /// </summary>
        private Compression m_compression;
        /// <summary>
        /// Built once in the constructor, converting m_lowFmt to m_highFmt; ProcessBuffer uses it
        /// for any file whose format is not PCM.
        /// </summary>
        private AcmConverter m_codec;
        private bool m_open;
        private int m_devID;
        /// <summary>
        /// The session that receives captured buffers; null means buffers are counted but written
        /// nowhere.
        /// </summary>
        private RecordingSession m_curSess;
        /// <summary>
        /// A stopped session waiting for the final, partly filled buffer that waveInStop returns;
        /// ProcessBuffer writes that buffer, closes the file and clears this field.
        /// </summary>
        private RecordingSession m_closingSess;
        private IntPtr m_WaveIn;
        /// <summary>
        /// Head of a circular singly linked list of buffers; m_CurrentBuffer is the one ThreadProc
        /// is waiting on or has just received.
        /// </summary>
        private WaveInBuffer m_Buffers;
        private WaveInBuffer m_CurrentBuffer;
        private byte[] m_RecBuffer;
        private Thread m_Thread;
        /// <summary>
        /// Set by Close and read by the capture thread outside the lock, so the thread notices it
        /// only after its current wait returns.
        /// </summary>
        private bool m_Finished;
        private WaveFormat m_srcFmt;
        private WaveFormat m_destFmt;
        private WaveFormat m_lowFmt;
        private WaveFormat m_medFmt;
        private WaveFormat m_highFmt;
        /// <summary>
        /// Kept in a field so the delegate handed to waveInOpen stays referenced for as long as the
        /// driver can call it.
        /// </summary>
        private WaveNative.WaveDelegate m_BufferProc;
        private int bufferCount = 3;
        /// <summary>
        /// At 8000 Hz, 8-bit mono (8000 bytes per second), one 16384-byte buffer holds about 2.048
        /// seconds of audio.
        /// </summary>
        private int bufferSize = 16384;
        /// <summary>
        /// Counts buffers handled by ProcessBuffer, not bytes; Record resets it only when it starts
        /// input.
        /// </summary>
        private long writeCount = 0;

	    public WaveRecorder()
		{
            m_compression = Compression.Medium;
            m_codec = null;
            m_open = false;
            m_devID = -1;
            m_curSess = null;
            m_closingSess = null;
            m_RecBuffer = null;

            m_BufferProc = WaveInProc;

            // The capture, low and medium formats are all 8000 Hz, 8-bit, mono.
            m_srcFmt = new WaveFormat(8000, 8, 1);
            m_lowFmt = new WaveFormat(8000, 8, 1);
            m_medFmt = new WaveFormat(8000, 8, 1);

            // Lookup formats manually for now.
            AcmWrapper acm = new AcmWrapper();
            WaveFormat[] formats = acm.EnumFormats();

            // Get TrueSpeech format if available.
            if (acm.TrueSpeech.Format == WaveFormats.TrueSpeech)
            {
                m_highFmt = acm.TrueSpeech;
            }
            else
            {
                m_highFmt = m_medFmt;
            }

            m_destFmt = m_medFmt;
            // When TrueSpeech is absent, both ends of this converter are the same PCM format.
            m_codec = new AcmConverter(m_lowFmt, m_highFmt);
		}

        /// <summary>
        /// A negative device id is clamped to 0; the parameterless constructor leaves -1, and
        /// Record passes that value to Open if the device was never opened.
        /// </summary>
        public WaveRecorder(int device): this()
        {
            m_devID = device;
            if (m_devID < 0) m_devID = 0;
        }
        public Compression CompressionMode
        {
            get
            {
                return m_compression;
            }
            set
            {
                m_compression = value;
            }
        }

        public RecordingSession CurrentSession
        {
            get {
                return m_curSess;
            }
        }

        /// <summary>
        /// The lock is reentrant, so the nested Close runs under the same lock. Exceptions are
        /// swallowed and nothing is returned, so a failed open shows only as m_open staying false.
        /// </summary>
        public void Open(int deviceID)
        {
            lock (this)
            {
                try
                {
                    int mmResult;

                    if (m_open)
                    {
                        Close();
                    }

                    if (m_compression == Compression.High)
                        m_destFmt = m_highFmt;
                    else if (m_compression == Compression.Medium)
                        m_destFmt = m_medFmt;
                    else
                        m_destFmt = m_lowFmt;

                    // Both branches open the device with an 8000 Hz 8-bit mono format as
                    // constructed, so capture is always PCM and compression happens later in
                    // ProcessBuffer.
                    if (m_compression != Compression.High || m_destFmt.Format == WaveFormats.Pcm)
                    {
                       mmResult =  WaveNative.waveInOpen(out m_WaveIn,
                            deviceID,
                            ref m_medFmt,
                            m_BufferProc,
                            0,
                            0x00030000);	// CALLBACK_FUNCTION
                    }
                    else
                    {
                        mmResult = WaveNative.waveInOpen(out m_WaveIn,
                            deviceID,
                            ref m_srcFmt,
                            m_BufferProc,
                            0,
                            0x00030000);	// CALLBACK_FUNCTION
                    }

                    if (mmResult == MmSysResults.NoError)
                    {
                        AllocateBuffers(bufferSize, bufferCount);

                        // Each buffer is queued once. With three buffers the loop leaves
                        // m_CurrentBuffer on the third, so ThreadProc's first Advance moves to the
                        // head, the first buffer the driver fills.
                        for (int i = 0; i < bufferCount; ++i)
                        {
                            SelectNextBuffer();
                            m_CurrentBuffer.Record();
                        }

                        m_Finished = false;
                        // The thread starts only after the buffers exist and are queued, because
                        // Advance follows the ring from m_CurrentBuffer.
                        m_Thread = new Thread(new ThreadStart(ThreadProc));
                        m_Thread.Start();
                        m_open = true;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// If the current session is STARTED, it is paused and replaced while input keeps running:
        /// no waveInStart, and writeCount is not reset. Otherwise the device is opened if needed
        /// and started. The method returns null when starting or creating the file fails.
        /// </summary>
        public RecordingSession Record(string fileName)
        {
            RecordingSession oRS = null;
            int iResult = 0;
            bool started = true;

            lock (this)
            {
                try
                {
                    if (m_curSess != null)
                    {
                        if (m_curSess.State == RecordState.STARTED)
                        {
                            m_curSess.State = RecordState.PAUSED;
                            started = false;
                        }
                        m_curSess = null;
                    }

                    if (started)        // Start input recording.
                    {
                        if (!m_open)
                        {
                            Open(m_devID);
                        }

                        iResult = WaveNative.waveInStart(m_WaveIn);
                        writeCount = 0;
                    }

                    if (iResult == 0)
                    {
                        // The file takes m_destFmt as chosen by the last Open, which decides
                        // whether ProcessBuffer converts data for this session.
                        WaveStream stm = new WaveStream(fileName, m_destFmt);
                        oRS = new RecordingSession(fileName);
                        oRS.WaveFile = stm;
                        oRS.State = RecordState.STARTED;
                        m_curSess = oRS;
                    }
                }
                catch
                {
                }
            }
            return oRS;
        }

        public void Pause(RecordingSession session)
        {
            int iResult;

            lock (this)
            {

                try
                {
                    // PAUSED is set under the lock before stopping, so when ProcessBuffer receives
                    // the returned buffer it writes it and then unlinks the session.
                    session.State = RecordState.PAUSED;		// Force file closure no matter what.
                    iResult = WaveNative.waveInStop(m_WaveIn);
                    Console.WriteLine("WaveInStop returned: " + iResult);
                }
                catch { }
                // The link stays until the capture thread has written the partly filled buffer
                // that waveInStop returns; ProcessBuffer breaks it then.
            }
        }
        public void Resume(RecordingSession session)
        {
            int iResult;

            lock (this)
            {
                session.State = RecordState.STARTED;
                try
                {
                    // Input is restarted if no session was current, or if the resumed session
                    // is still linked, waiting for its last buffer from Pause. Otherwise the
                    // running session is paused and replaced.
                    if (m_curSess == null || m_curSess == session)
                    {
                        iResult = WaveNative.waveInStart(m_WaveIn);
                    }
                    else
                    {
                        // Input is already running for the replaced session, so it is only marked
                        // PAUSED; its file is not closed here.
                        m_curSess.State = RecordState.PAUSED;
                    }
                    m_curSess = session;
                }
                catch { }

            }
        }

        /// <summary>
        /// Returns writeCount after the lock is released. The final buffer from waveInStop is
        /// processed only once the capture thread gets the lock, so the count may not include it.
        /// </summary>
        public long Stop(RecordingSession session)
        {
            int iResult;

            lock (this)
            {
                session.State = RecordState.CLOSED;		// Force file closure no matter what.
                try
                {

                    if (session.Equals(m_curSess))
                    {
                        // The session moves to m_closingSess before waveInStop, so the partly
                        // filled buffer that the stop returns goes to this file, which
                        // ProcessBuffer then closes.
                        m_closingSess = session;
                        m_curSess = null;		// Break link to recording session.
                        iResult = WaveNative.waveInStop(m_WaveIn);
                         LogUtil.Log("WaveRecorder.Stop: Closing current session {0}", session.WaveFile.FileName);
                    }
                    else
                    {
                        LogUtil.Log("WaveRecorder.Stop: Closing non-current session {0}", session.WaveFile.FileName);
                        session.WaveFile.Close();
                    }
                }
                catch { }

            }
            return writeCount;
        }

        public void Close()
        {
            lock (this)
            {
                if (m_Thread != null)
                {
                    try
                    {
                        // m_Finished is set first so ThreadProc stops requeueing buffers;
                        // waveInReset then returns the queued buffers so the waits below can
                        // finish.
                        m_Finished = true;
                        if (m_WaveIn != IntPtr.Zero)
                            WaveNative.waveInReset(m_WaveIn);
                        WaitForAllBuffers();
                        // The capture thread may wait for this lock in ProcessBuffer; Wait lets
                        // the lock go, even when Open holds it too, until the thread has ended.
                        while (!m_Thread.Join(0))
                            Monitor.Wait(this, 10);
                        // Buffers are freed only after the thread has ended, because the thread
                        // reads m_CurrentBuffer and its native data.
                        FreeBuffers();
                        if (m_WaveIn != IntPtr.Zero)
                            WaveNative.waveInClose(m_WaveIn);
                    }
                    finally
                    {
                        // Runs even if a step above throws, so a later Open starts from a closed
                        // state.
                        m_Thread = null;
                        m_WaveIn = IntPtr.Zero;
                        m_open = false;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the driver's callback thread. Only MM_WIM_DATA is handled: the header's dwUser
        /// finds the managed buffer, and OnCompleted releases ThreadProc's wait on it. Exceptions
        /// are logged and never passed back into native code.
        /// </summary>
        internal void WaveInProc(IntPtr hdrvr, int uMsg, int dwUser, IntPtr wavhdr, int dwParam2)
        {
            if (uMsg == WaveNative.MM_WIM_DATA)
            {
                try // probably because WaveInClose was called by main thread.
                {
                    WaveNative.WaveHdr hdr = new WaveNative.WaveHdr();
                    Marshal.PtrToStructure(wavhdr, hdr);
                    WaveInBuffer buf = WaveInBuffer.GetBuffer(hdr.dwUser);

                    if (buf != null)
                        buf.OnCompleted();
                    else
                    {
                        LogUtil.Log("WaveRecorder.WaveInProc: Unable to find buffer for user {0}", hdr.dwUser);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("WaveRecorder.WaveInProc Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Waits for each buffer in ring order, writes it, and requeues it. Once m_Finished is set,
        /// no buffer is requeued, so Close finds every buffer returned, and the waited buffer is
        /// written only while a stopped or paused session still waits for its last one. Any
        /// exception ends the thread silently.
        /// </summary>
        private void ThreadProc()
        {
            try
            {
                while (!m_Finished)
                {
                    Advance();

                    if (!m_Finished || m_closingSess != null || m_curSess != null && m_curSess.State == RecordState.PAUSED)
                    {
                        ProcessBuffer(m_CurrentBuffer.Data, m_CurrentBuffer.BytesRecorded);
                        if (!m_Finished)
                            m_CurrentBuffer.Record();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A closing session takes priority over the current one. Every call increments writeCount,
        /// even when no session receives the data. Size never exceeds bufferSize, which equals the
        /// converter's 16384-byte source buffer for a PCM source.
        /// </summary>
        private void ProcessBuffer(IntPtr waveData, int size)
        {
            // Remove the TryLock().  We must be able to close file when necessary.
            // Cannot miss calls due to lock trys.
            lock (this)
            {
                try
                {
                    Byte[] buf;
                    Byte[] cbuf;

                    // Called when wavein buffer is full.
                    // Still may have data present, though.
                    // So do write regardless of say...full buffers: 
                    buf = new byte[size];
                    Marshal.Copy(waveData, buf, 0, size);

                    if (m_closingSess != null)
                    {
                        if (buf != null && buf.Length > 0)
                        {
                            if (m_closingSess.WaveFile.Format.wFormatTag == (short)WaveFormats.Pcm)
                            {
                                m_closingSess.WaveFile.Write(buf, 0, size);
                            }
                            else
                            {
                                cbuf = m_codec.Convert(buf, 0, size);
                                m_closingSess.WaveFile.Write(cbuf, 0, cbuf.Length);
                            }
                        }

                        // The file is closed even when the final buffer is empty.
                        m_closingSess.WaveFile.Close();

                        DateTime now = DateTime.Now;
                        TimeSpan real = now.Subtract(m_closingSess.CreateTime);

                        // Logs only when the recorded duration exceeds the wall time since the
                        // session was created. For example, three full PCM buffers are about 6.1
                        // seconds of audio, so the message appears if that file was created less
                        // than 6.1 seconds earlier.
                        if (m_closingSess.WaveFile.Duration > real.TotalSeconds)
                        {
                            TimeSpan recorded = TimeSpan.FromSeconds(m_closingSess.WaveFile.Duration);
                            LogUtil.Log("Wave recording time is {0} rather than {1}", recorded, real);
                        }

                        m_closingSess = null;
                    }
                    else if (m_curSess != null)
                    {
                        if (buf != null && size > 0)
                        {
                            if (m_curSess.WaveFile.Format.wFormatTag == (short)WaveFormats.Pcm)
                            {
                                m_curSess.WaveFile.Write(buf, 0, size);
                            }
                            else
                            {
                                cbuf = m_codec.Convert(buf, 0, size);
                                m_curSess.WaveFile.Write(cbuf, 0, cbuf.Length);
                            }
                        }
                        // A paused session has taken the buffer Pause's waveInStop returned. Until
                        // Resume sets a session, captured buffers are counted but written nowhere.
                        if (m_curSess.State == RecordState.PAUSED)
                            m_curSess = null;		// Break link to recording session.
                    }
                    writeCount += 1;
                    
                }
                catch (Exception ex)
                {
                    LogUtil.Log("WaveRecorder.ProcessBuffer Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// The parameters shadow the fields of the same names. A count of zero leaves m_Buffers
        /// null.
        /// </summary>
        private void AllocateBuffers(int bufferSize, int bufferCount)
        {
            FreeBuffers();

            if (bufferCount > 0)
            {
                m_Buffers = new WaveInBuffer(m_WaveIn, bufferSize);

                WaveInBuffer Prev = m_Buffers;
                try
                {
                    for (int i = 1; i < bufferCount; i++)
                    {
                        WaveInBuffer Buf = new WaveInBuffer(m_WaveIn, bufferSize);

                        Prev.NextBuffer = Buf;
                        Prev = Buf;
                    }
                }
                finally
                {
                    // Runs in finally so the ring is closed even if a buffer constructor throws,
                    // which the do-while loop in FreeBuffers depends on.
                    Prev.NextBuffer = m_Buffers;
                }
            }
        }

        private void FreeBuffers()
        {
            // The head is cleared before disposal, so SelectNextBuffer restarts at the new head
            // after a later allocation.
            m_CurrentBuffer = null;

            if (m_Buffers != null)
            {
                WaveInBuffer First = m_Buffers;
                m_Buffers = null;

                WaveInBuffer Current = First;
                do
                {
                    WaveInBuffer Next = Current.NextBuffer;
                    Current.Dispose();
                    Current = Next;
                }
                while (Current != First);
            }
        }

        /// <summary>
        /// Moves to the next buffer in the ring and blocks until the driver has returned it.
        /// </summary>
        private void Advance()
        {
            SelectNextBuffer();
            m_CurrentBuffer.WaitFor();
        }

        private void SelectNextBuffer()
        {
            // A null current buffer selects the head, so the first selection after allocation
            // starts the ring.
            m_CurrentBuffer = m_CurrentBuffer == null ? m_Buffers : m_CurrentBuffer.NextBuffer;
        }

        private void WaitForAllBuffers()
        {
            // Follows NextBuffer links from the head and needs m_Buffers to be non-null; Close
            // calls this only when a thread exists, and a thread starts only after allocation.
            for (WaveInBuffer Buf = m_Buffers; Buf.NextBuffer != m_Buffers; Buf = Buf.NextBuffer)
            {
                Buf.WaitFor();
            }
        }

        public static int DeviceCount
        {
            get
            {
                return WaveNative.waveInGetNumDevs();
            }
        }

        /// <summary>
        /// The device name is decoded as ASCII and cut at the first zero byte among the first 32
        /// bytes; for example, the bytes "Mic" followed by a zero give "Mic". If no zero is found,
        /// the whole array is used. Returns null when waveInGetDevCaps reports an error.
        /// </summary>
        public static string GetDeviceName(int devID)
        {
            int mmr;
            WaveInCaps caps = new WaveInCaps();
            char[] chars = new char[34];
            string result = null;
            int iCapsSize = Marshal.SizeOf(caps);

            try
            {
                mmr = WaveNative.waveInGetDevCaps(devID, ref caps, iCapsSize);

                if (mmr == MmSysResults.NoError)
                {
                    chars = System.Text.Encoding.ASCII.GetChars(caps.szPName);

                    // Look for the null termination of the string.
                    for (int i = 0; i < 32; i++)
                    {
                        if (caps.szPName[i] == 0)
                        {
                            result = new string(chars, 0, i);
                            break;
                        }
                    }
                    if (result == null && chars.Length > 0)
                    {
                        result = new string(chars, 0, chars.Length);
                    }
                }
                else
                {
                    Console.WriteLine("GetDevCaps error: " + mmr);
                }
            }
            finally
            {
            }
            return result;
        }
    }
}
