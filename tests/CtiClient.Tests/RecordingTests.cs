/*
 * Records part of a connected call and checks that a wave file lands in the recordings folder once
 * the call drops. The recorder fields of the client are set directly by reflection. Then 101 calls
 * 102, recording is toggled, and the call is dropped after a short pause.
 */
using System.IO;
using System.Linq;
using System.Threading;
using ElriNia;
using Xunit;
using static CtiClient.Tests.C4Session;

namespace CtiClient.Tests
{
    /// <summary>Recording: a call recorded through the wave recorder (winmm stand-in) is saved in the recordings folder.</summary>
    public class RecordingTests
    {
        [Fact]
        public void RecordedCallIsSavedAsAWaveFileWhenItEnds()
        {
            string work = StartServer("101,102");
            SelteLioDevice a = Dev("101"), b = Dev("102");
            var client = NewClient(a);
            // What LoadPreferences sets up once a recording device is found.
            DirectoryInfo recordings = System.IO.Directory.CreateDirectory(Path.Combine(work, "recordings"));
            Set(client, "recordOutput", recordings);
            Set(client, "m_Recorder", new WaveLib.WaveRecorder(0));
            Set(client, "recorderPresent", true);
            bool bRings = false;
            b.CallStateChange += d => { if (d.State == CallStates.Offering) bRings = true; };

            client.InitiateDial("102");
            Assert.True(WaitFor(() => bRings));
            b.answer();
            Assert.True(WaitFor(() => client.CallEntries.Count == 1 && client.CallEntries[0].FirstCall.State == CallStates.Connected));

            // The 300 ms pause gives the recorder time to capture data before HandleDrop ends the
            // call.
            client.ToggleRecording(false);
            Thread.Sleep(300);
            client.HandleDrop();

            // A plain wave header is 44 bytes, so a longer file holds sample data; its first four
            // bytes must read RIFF.
            Assert.True(WaitFor(() => recordings.GetFiles("*.wav").Length == 1 && recordings.GetFiles("*.wav")[0].Length > 44), "the recording is saved");
            byte[] head = File.ReadAllBytes(recordings.GetFiles("*.wav")[0].FullName).Take(4).ToArray();
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(head));
        }
    }
}
