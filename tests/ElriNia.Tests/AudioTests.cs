/*
 * Checks WavePlayer and WaveRecorder end to end on a file in the temp folder. WriteWav builds a
 * mono WAV file by hand for the player tests, and Play times playback from start to PlayComplete.
 * The recorder tests record to the same path, stop, wait for the session's file to close and then
 * measure the result with WaveStream. Dispose deletes the file after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using WaveLib;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// Playing and recording through the winmm/msacm32 stand-ins.
	/// </summary>
	public class AudioTests : IDisposable
	{
		readonly string file = Path.Combine(Path.GetTempPath(), "wave-" + Guid.NewGuid().ToString("N") + ".wav");

		public void Dispose()
		{
			// File.Delete does not throw when the file was never created.
			File.Delete(file);
		}

		void WriteWav(short tag, int rate, int bits, byte[] data)
		{
			using (var w = new BinaryWriter(File.Create(file)))
			{
				// Bytes per sample; with one channel this is also the block align, so the byte
				// rate is rate * block.
				int block = bits / 8;
				// RIFF size is the file length less 8: 4 bytes for WAVE, 24 for the fmt chunk with
				// its header and 8 for the data header give 36, plus the data.
				w.Write("RIFF".ToCharArray()); w.Write(36 + data.Length); w.Write("WAVE".ToCharArray());
				w.Write("fmt ".ToCharArray()); w.Write(16); w.Write(tag); w.Write((short)1);
				w.Write(rate); w.Write(rate * block); w.Write((short)block); w.Write((short)bits);
				w.Write("data".ToCharArray()); w.Write(data.Length); w.Write(data);
			}
		}

		/// <summary>
		/// Plays the file and returns how long it took until PlayComplete.
		/// </summary>
		TimeSpan Play()
		{
			var player = new WavePlayer(0);
			var done = new ManualResetEvent(false);
			player.PlayComplete += () => done.Set();
			// Timed from before Play, so the range checks catch playback that ends too soon as
			// well as playback that drags.
			var start = DateTime.Now;
			Assert.True(player.Play(file));
			Assert.True(done.WaitOne(10000));
			return DateTime.Now - start;
		}

		[Fact]
		public void WavePlayerPlaysAPcmFileToItsEnd()
		{
			// 16-bit mono at 8000 Hz is 16000 bytes/s, so 8000 bytes make the half second.
			WriteWav(1, 8000, 16, new byte[8000]);   // 0.5 s
			TimeSpan took = Play();
			Assert.InRange(took.TotalSeconds, 0.45, 3);
		}

		[Fact]
		public void WavePlayerConvertsMuLawAndPlaysAllOfIt()
		{
			// 8-bit at 8000 Hz is 8000 bytes/s, so 12000 bytes last 1.5 s; the 1.4 s lower bound
			// fails if part of the converted audio is cut.
			WriteWav(7, 8000, 8, Enumerable.Repeat((byte)0xFF, 12000).ToArray());   // 1.5 s of G.711 mu-law
			TimeSpan took = Play();
			Assert.InRange(took.TotalSeconds, 1.4, 4);
		}

		[Fact]
		public void WaveRecorderRecordsAFile()
		{
			var recorder = new WaveRecorder(0);
			RecordingSession session = recorder.Record(file);
			Assert.NotNull(session);
			Thread.Sleep(500);
			recorder.Stop(session);
			// Polls up to 50 × 100 ms until the session's file no longer accepts writes, that is,
			// until it is closed, before Close and the read-back.
			for (int i = 0; i < 50 && session.WaveFile.CanWrite; i++) Thread.Sleep(100);
			recorder.Close();

			using (var wave = new WaveStream(file))
			{
				Assert.Equal(WaveFormats.Pcm, wave.Format.Format);
				Assert.Equal(8000, wave.Format.Frequency);
				Assert.InRange(wave.Length, 3600, 8000);   // about half a second at 8000 bytes/s
				var data = new byte[wave.Length];
				Assert.Equal(data.Length, wave.Read(data, 0, data.Length));
				Assert.All(data, b => Assert.Equal(0x80, b));   // the stand-in's silence
			}
		}

		[Fact]
		public void WaveRecorderKeepsTheAudioBeforeAPause()
		{
			var recorder = new WaveRecorder(0);
			RecordingSession session = recorder.Record(file);
			Thread.Sleep(1000);
			recorder.Pause(session);
			Thread.Sleep(200);
			recorder.Resume(session);
			Thread.Sleep(300);
			recorder.Stop(session);
			for (int i = 0; i < 50 && session.WaveFile.CanWrite; i++) Thread.Sleep(100);
			recorder.Close();
			using (var wave = new WaveStream(file))
				Assert.InRange(wave.Length, 9000, 16000);   // 1.3 s at 8000 bytes/s
		}

		[Fact]
		public void WaveRecorderClosesRightAfterStop()
		{
			var recorder = new WaveRecorder(0);
			RecordingSession session = recorder.Record(file);
			Thread.Sleep(500);
			recorder.Stop(session);
			// Close runs on a background thread, so a hang fails Join after 5 s instead of
			// stalling the run and cannot keep the process alive.
			var closer = new Thread(recorder.Close) { IsBackground = true };
			closer.Start();
			Assert.True(closer.Join(5000));
			// No polling here: the file must already be closed when Close returns.
			Assert.False(session.WaveFile.CanWrite);
			using (var wave = new WaveStream(file))
				Assert.InRange(wave.Length, 3600, 8000);
		}

		[Fact]
		public void WaveRecorderRecordsAgainAfterClose()
		{
			var recorder = new WaveRecorder(0);
			RecordingSession session = recorder.Record(file);
			// The first session is stopped at once, so only the reuse of the recorder after Close
			// is under test, not what it recorded.
			recorder.Stop(session);
			for (int i = 0; i < 50 && session.WaveFile.CanWrite; i++) Thread.Sleep(100);
			recorder.Close();

			session = recorder.Record(file + "2");
			Assert.NotNull(session);
			Thread.Sleep(500);
			recorder.Stop(session);
			for (int i = 0; i < 50 && session.WaveFile.CanWrite; i++) Thread.Sleep(100);
			recorder.Close();
			using (var wave = new WaveStream(file + "2"))
				Assert.InRange(wave.Length, 3600, 8000);
			// Dispose deletes only file, so the second recording is removed here.
			File.Delete(file + "2");
		}
	}
}
