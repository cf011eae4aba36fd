/*
 * Checks VOX-to-WAV conversion in both 001 and 024, and playback through SimpleSound. The
 * conversion test decodes a known two-byte VOX input, then compares the samples and the 44-byte
 * WAV header across both libraries. The SimpleSound tests play message audio from a
 * VoicemailFixture to the ALSA device chosen by ALSA_CONFIG_PATH and poll IsPlaying. They also
 * check how it handles a missing file, an empty one, and one that fills while it waits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BELNETIA.Network.Common;
using BELNETIA.Network.Repartee.Vox;
using PelraVio.Network.Common;
using PelraVio.Network.RFW.ReparteeVox;
using PelraVio.ViewCall.RFW.RFWService;
using Xunit;

namespace Voicemail.Tests
{
    /// <summary>VOX to WAV conversion (053 through 001, 049 through 024) and 049's SimpleSound.</summary>
    // SimpleSound opens its connection through 024's one ReparteeRpc, as PelraVioNetworkTests does (see there).
    [Collection("PelraVio ReparteeRpc")]
    public class VoxSoundTests
    {
        // Two VOX bytes, four 4-bit ADPCM codes: 7, 7, 0, 15 (15 is 7 with the sign bit). Starting at
        // step 16: +30, +63 (step 34), +9 (step 73), -123 (step 66); 12-bit sums 30, 93, 102, -21, times 16.
        private static readonly byte[] Vox = { 0x77, 0x0F };
        /// <summary>
        /// Each is a 12-bit sum times 16: 30*16 = 480, 93*16 = 1488, 102*16 = 1632, -21*16 = -336.
        /// </summary>
        private static readonly short[] Pcm = { 480, 1488, 1632, -336 };

        private static short[] Samples(byte[] wave)
        {
            // Pairs bytes into 16-bit samples in BitConverter's byte order; the integer division
            // drops an odd trailing byte.
            return Enumerable.Range(0, wave.Length / 2).Select(i => BitConverter.ToInt16(wave, i * 2)).ToArray();
        }

        [Fact]
        public void VoxFile_ConvertsTo16BitWave_WithHeader()
        {
            // Both libraries must produce the same four samples from the same two bytes.
            Bytestream belnetiaWave = new VoxConverter(16, 0).Convert12BitVoxTo16BitWave(new Bytestream(Vox));
            AvBytestream pelravioWave = new ReparteeVoxConverter(16, 0).Convert12BitVoxTo16BitWave(new AvBytestream(Vox));
            Assert.Equal(Pcm, Samples(belnetiaWave.Bytes));
            Assert.Equal(Pcm, Samples(pelravioWave.Bytes));

            // Size / 2 is the sample count, 4 here, and the two libraries' headers must match byte
            // for byte.
            byte[] header = new PelraVio.ViewCall.RFW.RFWService.Wave.WaveHeader(8000, 16, 1, pelravioWave.Size / 2).Bytes;
            Assert.Equal(header, new BELNETIA.Network.Repartee.Vox.WaveHeader(8000, 16, 1, belnetiaWave.Size / 2).Bytes);
            Assert.Equal(44, header.Length);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(header, 0, 4));
            // The RIFF size covers the 36 header bytes after this field plus 8 data bytes, four
            // samples of 2 bytes each.
            Assert.Equal(36 + 8, BitConverter.ToInt32(header, 4));
            Assert.Equal(1, BitConverter.ToInt16(header, 20));        // PCM
            Assert.Equal(8000, BitConverter.ToInt32(header, 24));
            Assert.Equal(16000, BitConverter.ToInt32(header, 28));    // bytes a second
            Assert.Equal("data", System.Text.Encoding.ASCII.GetString(header, 36, 4));
            // The data chunk length is 8 bytes, the four 16-bit samples.
            Assert.Equal(8, BitConverter.ToInt32(header, 40));
        }

        [Fact]
        public void SimpleSound_PlaysRemoteVoxFile_WholeOrInChunks()
        {
            // The sound card is ALSA's null device (stubs/alsa), unless the run names another.
            if (Environment.GetEnvironmentVariable("ALSA_CONFIG_PATH") == null)
                Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                SimpleSound sound = new SimpleSound("127.0.0.1", vm.Port);
                // Plays the same file twice: first whole, then in chunks with UseStream set.
                foreach (bool chunks in new[] { false, true })
                {
                    sound.UseStream = chunks;
                    Assert.True(sound.PlaySoundAsync("100\\messages\\7.vox"));
                    Stopwatch wait = Stopwatch.StartNew();
                    while (sound.IsPlaying && wait.Elapsed < TimeSpan.FromSeconds(20)) System.Threading.Thread.Sleep(20);
                    // The loop above polls every 20 ms for up to 20 seconds, and playback must
                    // have stopped by then.
                    Assert.False(sound.IsPlaying);
                }
                // No 99.vox exists, so playback is refused.
                Assert.False(sound.PlaySoundAsync("100\\messages\\99.vox"));
                sound.Dispose();
            }
        }

        [Fact]
        public void SimpleSound_WaitsForARecordingToFill_AndGivesUpOnAnEmptyFile()
        {
            if (Environment.GetEnvironmentVariable("ALSA_CONFIG_PATH") == null)
                Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
            using (VoicemailFixture vm = new VoicemailFixture())
            {
                SimpleSound sound = new SimpleSound("127.0.0.1", vm.Port);
                string recording = Path.Combine(vm.Folder, "100", "messages", "8.vox");
                File.WriteAllBytes(recording, new byte[0]);
                // PlaySoundAsync can block while it waits for the file to fill, so it runs on a
                // task with a 20-second limit.
                var play = System.Threading.Tasks.Task.Run(() => sound.PlaySoundAsync("100\\messages\\8.vox"));
                Assert.True(play.Wait(TimeSpan.FromSeconds(20)));    // an empty message ends
                // A file that stays empty makes it return false.
                Assert.False(play.Result);

                // A recording that has just begun gets its first bytes while the player waits.
                play = System.Threading.Tasks.Task.Run(() => sound.PlaySoundAsync("100\\messages\\8.vox"));
                // Gives the player time to start waiting before the 1600 audio bytes are written.
                System.Threading.Thread.Sleep(300);
                File.WriteAllBytes(recording, vm.Audio);
                Assert.True(play.Wait(TimeSpan.FromSeconds(20)));
                // The bytes that arrive during the wait let playback start, so it returns true.
                Assert.True(play.Result);
                sound.Dispose();
            }
        }
    }
}
