using System;
using System.IO;
using System.Threading;
using WaveLib;
using Xunit;

namespace ElriNia.Tests
{
	public class AudioTests
	{
		static string WriteWav(string path, short tag, int rate, int bits, byte[] data)
		{
			using (var w = new BinaryWriter(File.Create(path)))
			{
				int block = bits / 8;
				w.Write("RIFF".ToCharArray()); w.Write(36 + data.Length); w.Write("WAVE".ToCharArray());
				w.Write("fmt ".ToCharArray()); w.Write(16); w.Write(tag); w.Write((short)1);
				w.Write(rate); w.Write(rate * block); w.Write((short)block); w.Write((short)bits);
				w.Write("data".ToCharArray()); w.Write(data.Length); w.Write(data);
			}
			return path;
		}

		[Fact]
		public void WavePlayerPlaysPcmFileToItsEnd()
		{
			string file = WriteWav(Path.GetTempFileName(), 1, 8000, 16, new byte[8000]); // 0.5 s
			var player = new WavePlayer(0);
			var done = new ManualResetEvent(false);
			player.PlayComplete += () => done.Set();
			var start = DateTime.Now;
			Assert.True(player.Play(file));
			Assert.True(done.WaitOne(5000));
			Assert.True(DateTime.Now - start >= TimeSpan.FromMilliseconds(400));
			File.Delete(file);
		}
	}
}
