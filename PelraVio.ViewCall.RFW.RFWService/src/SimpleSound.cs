/*
 * Plays a sound file from a remote server, fetched through a ReparteeFileClient, on a background
 * thread. PlaySoundAsync waits for the remote file to become nonempty, then starts one of two
 * thread bodies chosen by UseStream: SoundPlayThread plays 4096-byte chunks one at a time, and
 * SoundPlayAllThread reads the whole file and plays it once. Both pass the data through
 * Convert12BitVoxTo16BitWave and prefix a WaveHeader built from 8000, 16 and 1. The thread shares
 * _soundFile and the stop event with the caller, and EndSoundThread sets the event and waits for
 * the thread to exit.
 */
using System;
namespace PelraVio.ViewCall.RFW.RFWService
{
	using System.IO;
	using System.Media;
	using System.ComponentModel;

	using NLog;
    using PelraVio.Network.Common;
    using PelraVio.Network.RFW.ReparteeFileClient;
    using PelraVio.Network.RFW.ReparteeVox;
    using PelraVio.Network.RFW;
    using PelraVio.ViewCall.RFW.RFWService.Wave;

	/// <summary>
	/// Helper class for playing sound.
	/// </summary>
	public class SimpleSound : PelraVio.Network.Common.AvDisposable
    {
        #region Private members
        /// <summary>
        /// Read only when PlaySoundAsync starts a thread, so changing it during playback does not
        /// affect the thread already running.
        /// </summary>
        private bool _useStream;
        /// <summary>
        /// Current chunk for the streaming thread; GetSoundStream fills it at start and
        /// player_LoadCompleted replaces it, and a null value ends that thread's loop.
        /// </summary>
        private MemoryStream soundStream;
        private SoundPlayer player;
        /// <summary>
        /// Shared between the caller and the sound thread; the thread closes it and sets it to null
        /// when it exits, and PlaySoundAsync treats a non-null value as a sign that playback may
        /// still be running.
        /// </summary>
        private ReparteeRemoteFile _soundFile;
        private System.Threading.Thread _soundThread;
        /// <summary>
        /// Stop signal, set by EndSoundThread or by the thread itself when data runs out;
        /// PlaySoundAsync resets it just before starting a thread, since a still-set event would
        /// end the new thread on its first check.
        /// </summary>
        private System.Threading.ManualResetEvent _endSoundThreadEvent = new System.Threading.ManualResetEvent(false);
        private ReparteeFileClient _remoteFileClient;
        private static Logger _log = LogManager.GetCurrentClassLogger();
        #endregion

        #region Construction/destruction.
		/// <summary>
		/// Construct a SimpleSound object.
		/// </summary>
		/// <param name="serverName">The machine where th file we want to play resides.</param>
        /// <param name="serverPort">Port</param>
		public SimpleSound(string serverName, int serverPort)
        {
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Only the server name is checked; the port is passed on as given.
            if (serverName == null)
            {
                throw new System.ArgumentNullException();
            }
            _remoteFileClient = new ReparteeFileClient(serverName, serverPort);
            player = new SoundPlayer();
            // Subscribed once for the life of the object; the handler prepares the next chunk for
            // the streaming thread.
            player.LoadCompleted += player_LoadCompleted;

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Called when the SimpleSound object is being disposed.
		/// Frees any unmanaged memory.
		/// </summary>
		/// <param name="disposedByUser">True if this object is disposed by the user; false otherwise.</param>
        protected override void Free(bool disposedByUser)
        {
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The thread is stopped before the client is disposed, so it is no longer reading a
            // file obtained from that client.
            EndSoundThread();
            _remoteFileClient.Dispose();
            _remoteFileClient = null;

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Properties.
        /// <summary>
        /// Determines if we are still playing the file.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                // A finished thread stays referenced in _soundThread, so the IsAlive check is what
                // makes this false once playback ends.
                return _soundThread != null && _soundThread.IsAlive;
            }
        }
        /// <summary>
        /// Determines if we stream or play from memory.
        /// True for stream, false for play in memory.
        /// </summary>
        public bool UseStream
        {
            get
            {
                return _useStream;
            }
            set
            {
                _useStream = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns true once a playback thread has started, and false when GetRemoteFile gives null
        /// or any step throws, such as the EndOfStreamException after 30 empty opens; on failure an
        /// open file is closed and _soundFile cleared. A null name throws ArgumentNullException.
        /// </summary>
        public bool PlaySoundAsync(string remoteSoundFilename)
        {
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (remoteSoundFilename == null)
            {
                throw new System.ArgumentNullException();
            }

            bool retVal = false;

            // After a playback that ended on its own the thread has already cleared _soundFile, so
            // this stop is skipped.
            if (_soundFile != null)
            {
                EndSoundThread();
            }
            _soundFile = _remoteFileClient.GetRemoteFile(remoteSoundFilename);
            if (_soundFile != null)
            {
                try
                {
                    bool changeDirectoryName = true;
                    int emptyTries = 0;
                    // The file is reopened until seeking to its end reports a nonzero size, so a
                    // message whose recording has just begun gets time to fill. One that is still
                    // empty after 30 tries 100 ms apart (about 3 seconds) fails. The position then
                    // goes back to the start for reading.
                    while (changeDirectoryName)
                    {
                        _soundFile.Open(FileMode.Open, FileAccess.Read, true);
                        _soundFile.Seek(0, SeekOrigin.End);
                        int fileSize = _soundFile.Tell();
                        if (fileSize > 0)
                        {
                            _soundFile.Seek(0, SeekOrigin.Begin);
                            changeDirectoryName = false;
                        }
                        else
                        {
                            _soundFile.Close();
                            if (++emptyTries >= 30)
                                throw new EndOfStreamException();
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    _endSoundThreadEvent.Reset();
                    if (_useStream)
                        _soundThread = new System.Threading.Thread(new System.Threading.ThreadStart(SoundPlayThread));
                    else
                        _soundThread = new System.Threading.Thread(new System.Threading.ThreadStart(SoundPlayAllThread));
                    _soundThread.IsBackground = true;
                    _soundThread.Start();
                    retVal = true;
                }
                catch
                {
                    if (_soundFile != null && _soundFile.IsOpen)
                    {
                        _soundFile.Close();
                    }
                    _soundFile = null;
                }
            }
            
			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
            
            return retVal;
        }

        /// <summary>
        /// Blocks the caller, polling every 10 ms, until the thread exits. The threads check the
        /// event only between PlaySync calls, so this waits out the sound now playing, which for
        /// SoundPlayAllThread is the whole file. The event is left set until the next
        /// PlaySoundAsync.
        /// </summary>
        public void EndSoundThread()
        {
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            _endSoundThreadEvent.Set();
            if (_soundThread != null)
            {
                while (_soundThread.IsAlive)
                {
                    // Give the sound thread a chance to finish.
                    System.Threading.Thread.Sleep(10);
                }
                _soundThread = null;
            }

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Any exception is swallowed and soundStream keeps its previous value.
        /// </summary>
        private void player_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Prepare the next chunk.
                soundStream = GetSoundStream(_soundFile);
            }
            catch (Exception)
            {
            }
        }

        public void SoundPlayThread()
        {
			if (_log.IsDebugEnabled)
				_log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

			ReparteeVoxConverter converter = new ReparteeVoxConverter(16, 0);

            if (_soundFile != null)
            {
                soundStream = GetSoundStream(_soundFile);

                // WaitOne(0) tests the event without blocking. Each pass plays soundStream to its
                // end; when it is null the thread sets its own stop signal and leaves on the next
                // check.
                while (!_endSoundThreadEvent.WaitOne(0, false))
                {
                    if (soundStream != null)
                    {
                        player.Stream = soundStream;
                        player.PlaySync();
                    }
                    else
                        _endSoundThreadEvent.Set();
                }
                // The file stays open for the thread's whole life and is released here by the
                // thread, not by the caller.
                _soundFile.Close();
                _soundFile = null;
            }

			if (_log.IsDebugEnabled)
				_log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public void SoundPlayAllThread()
        {
            if (_log.IsDebugEnabled)
                _log.Debug("Entry method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);

            ReparteeVoxConverter converter = new ReparteeVoxConverter(16, 0);

            if (_soundFile != null)
            {
                AvBytestream voxBytestream = new AvBytestream();
                AvBytestream tempBytestream;
                // Reads 4096-byte blocks until a read returns no bytes, appending each, then
                // rewinds so the conversion starts at the first byte.
                while ((tempBytestream = _soundFile.Read(4096)).Bytes.Length > 0)
                    voxBytestream.Write(tempBytestream.Bytes);
                voxBytestream.ResetPosition();
                bool doneFlag = false;

                while (!_endSoundThreadEvent.WaitOne(0, false))
                {
                    AvBytestream voxBytes = voxBytestream;
                    // doneFlag makes the file play exactly once; the next pass sets the stop
                    // event, which ends the loop.
                    if (!doneFlag)
                    {
                        doneFlag = true;
                        AvBytestream waveBytes = converter.Convert12BitVoxTo16BitWave(voxBytes);
                        // For example, 64000 converted bytes give a dataSize of 32000.
                        int dataSize = waveBytes.Size / 2; // This is a hack to get around that there are 2 bytes per sample.
                        WaveHeader header = new WaveHeader(8000, 16, 1, dataSize);

                        AvBytestream b = new AvBytestream();
                        b.Write(header.Bytes);
                        b.Write(waveBytes.Bytes);

                        // This local player hides the field of the same name, so the field's
                        // LoadCompleted handler plays no part in this path.
                        System.Media.SoundPlayer player = new System.Media.SoundPlayer(new MemoryStream(b.Bytes));
                        player.PlaySync();
                    }
                    else
                        _endSoundThreadEvent.Set();
                }
                _soundFile.Close();
                _soundFile = null;
            }
            if (_log.IsDebugEnabled)
                _log.Debug("Exit method : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Reads only the next 4096 bytes from the file's current position, so successive calls
        /// walk through the file chunk by chunk, and each result is a standalone wave stream with
        /// its own header. Returns null when the read is empty or anything throws. The parameter
        /// hides the field of the same name.
        /// </summary>
        MemoryStream GetSoundStream(ReparteeRemoteFile _soundFile)
        {
            MemoryStream soundStream = null;
            try
            {
                ReparteeVoxConverter converter = new ReparteeVoxConverter(16, 0);
                AvBytestream readBytes = _soundFile.Read(4096);
                if (readBytes.Size > 0)
                {
                    AvBytestream tempBytestream = converter.Convert12BitVoxTo16BitWave(readBytes);
                    // For example, 8192 converted bytes give a dataSize of 4096.
                    int dataSize = tempBytestream.Size / 2; // since 2 bytes per sample and bytes is all
                    WaveHeader header = new WaveHeader(8000, 16, 1, dataSize);

                    AvBytestream b = new AvBytestream();
                    b.Write(header.Bytes);
                    b.Write(tempBytestream.Bytes);

                    soundStream = new MemoryStream(b.Bytes);
                }
            }
            catch (Exception)
            {
            }
            return soundStream;
        }

    }
}
