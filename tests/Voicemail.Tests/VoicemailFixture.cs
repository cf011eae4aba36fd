/*
 * Builds a temporary mailbox folder, starts a VoicemailServer on it, and removes both on Dispose.
 * The folder holds box 100 with mailbox.txt (password 1234), one greeting, and message 7 with a
 * text record and 1600 bytes of audio.
 */
using System;
using System.IO;
using Server = VoicemailServer.VoicemailServer;

namespace Voicemail.Tests
{
    /// <summary>
    /// A voicemail server stand-in on 127.0.0.1 over a fresh folder: mailbox 100 (password 1234)
    /// with one message whose audio is Audio.
    /// </summary>
    public sealed class VoicemailFixture : IDisposable
    {
        /// <summary>
        /// A GUID in N form gives each fixture its own folder, so fixtures never share files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "vmtest-" + Guid.NewGuid().ToString("N"));
        public readonly byte[] Audio = new byte[1600];
        public readonly Server Server;

        public VoicemailFixture()
        {
            string box = Path.Combine(Folder, "100");
            Directory.CreateDirectory(Path.Combine(box, "messages"));
            File.WriteAllLines(Path.Combine(box, "mailbox.txt"), new[] { "password=1234", "name=Ann Lee", "phone=2100" });
            File.WriteAllLines(Path.Combine(box, "greetings.txt"), new[] { "Day|100\\day.vox|1" });
            File.WriteAllLines(Path.Combine(box, "messages", "7.txt"),
                new[] { "from=Bob Ray", "phone=5551234", "subject=Call back", "time=2026-03-04 05:06:07", "attributes=0" });
            // Seed 7 makes the audio bytes the same on every run.
            new Random(7).NextBytes(Audio);
            File.WriteAllBytes(Path.Combine(box, "messages", "7.vox"), Audio);
            // Start is given port 0; tests connect to whatever Server.Port reports.
            Server = Server.Start(Folder, 0);
        }

        public int Port { get { return Server.Port; } }

        public string MessageFile { get { return Path.Combine(Folder, "100", "messages", "7.vox"); } }

        public void Dispose()
        {
            // Stops the server first, then deletes the whole folder tree.
            Server.Stop();
            Directory.Delete(Folder, true);
        }
    }
}
