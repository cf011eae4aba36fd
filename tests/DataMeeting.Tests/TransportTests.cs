/*
 * Checks MsgLibrary's frame format: a binary message and a Unicode text message each read back as
 * built. Truncated frames and tool IDs of the wrong length are rejected.
 */
using CALTETIX.Rtc.RtcFoundationNet;
using Xunit;

namespace DataMeeting.Tests
{
    public class TransportTests
    {
        [Fact]
        public void MessageFrameCarriesToolCommandAndBody()
        {
            var lib = new MsgLibrary();
            byte[] frame = lib.GenerateMessage((byte)MsgLibrary.SVCLFLAG_CLIENT, "20000", 7, 3, new byte[] { 1, 2, 3 });
            // The three-byte body gives a 17-byte frame, so the framing adds 14 bytes.
            Assert.Equal(17, frame.Length);
            byte flag = 0; string slap = null; uint command = 0, size = 0; byte[] body = null;
            Assert.Equal(0, lib.InterpretMessage(frame, (uint)frame.Length, ref flag, ref slap, ref command, ref size, ref body));
            // SVCLFLAG_CLIENT reads back as the character 'C'.
            Assert.Equal((byte)'C', flag);
            Assert.Equal("20000", slap);
            Assert.Equal(7u, command);
            Assert.Equal(new byte[] { 1, 2, 3 }, body);

            // a cut frame and a tool ID of the wrong length are refused
            Assert.NotEqual(0, lib.InterpretMessage(frame, 16, ref flag, ref slap, ref command, ref size, ref body));
            // A four-character tool ID, one short of "20000", makes GenerateMessage return null
            // and set the last error.
            Assert.Null(lib.GenerateMessage((byte)MsgLibrary.SVCLFLAG_CLIENT, "2000", 7, 0, new byte[0]));
            Assert.NotEqual(0, lib.GetMsgLibraryLastError());
        }

        [Fact]
        public void UnicodeTextComesBackAsSent()
        {
            var lib = new MsgLibrary();
            byte[] frame = lib.UnicodeGenerateMessage((byte)MsgLibrary.SVCLFLAG_SERVER, "20000", 3, "Hello \u3042");
            byte flag = 0; string slap = null, text = null; uint command = 0;
            Assert.Equal(0, lib.UnicodeInterpretMessage(frame, (uint)frame.Length, ref flag, ref slap, ref command, ref text));
            Assert.Equal("Hello \u3042", text);
        }
    }
}
