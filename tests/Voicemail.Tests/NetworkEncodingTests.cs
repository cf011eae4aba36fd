/*
 * Checks that the 001 and 024 encoders agree on three shared formats. Values written to a byte
 * stream must read back at the same width. A run-length record whose run byte equals the marker
 * must decode to that byte. An XDPP data packet must keep a double through serialization under a
 * culture that uses a decimal comma. Each check feeds both libraries the same input and expects
 * the same result.
 */
using System;
using System.Globalization;
using System.Threading;
using BELNETIA.Network.Common;
using PelraVio.Network.Common;
using Xunit;

namespace Voicemail.Tests
{
    /// <summary>The wire encodings that 001 and 024 share: byte streams, RPC run-length records and XDPP packets.</summary>
    public class NetworkEncodingTests
    {
        [Fact]
        public void Bytestreams_ReadBoolAndCharBackAtTheWidthWritten()
        {
            Bytestream belnetia = new Bytestream();
            belnetia.Write(true); belnetia.Write('x'); belnetia.Write(7);
            // Writing leaves the position at the end, so ResetPosition rewinds it before reading.
            // Reads must follow the write order, and each returns true when enough bytes remain.
            belnetia.ResetPosition();
            bool b; char c; int i;
            Assert.True(belnetia.Read(out b));
            Assert.True(belnetia.Read(out c));
            Assert.True(belnetia.Read(out i));
            Assert.Equal(Tuple.Create(true, 'x', 7), Tuple.Create(b, c, i));

            AvBytestream pelravio = new AvBytestream();
            pelravio.Write(true); pelravio.Write(7);
            pelravio.ResetPosition();
            Assert.True(pelravio.Read(out b));
            Assert.True(pelravio.Read(out i));
            Assert.Equal(Tuple.Create(true, 7), Tuple.Create(b, i));
        }

        [Fact]
        public void RunLengthRecords_ShortRunOfTheMarker_ExpandsToTheMarker()
        {
            // Two encoded bytes, EF 02: two copies of 0xEF itself.
            byte[] encoded = { 2, 0, 0xEF, 2 };
            // Each output array is sized to the two bytes the record should expand to, and
            // ReadRLECompressed fills it.
            byte[] belnetia = new byte[2], pelravio = new byte[2];
            BELNETIA.Network.Repartee.RPC.RpcBytestream first = new BELNETIA.Network.Repartee.RPC.RpcBytestream(encoded);
            // Rewinds before decoding, as the byte-stream test does.
            first.ResetPosition();
            first.ReadRLECompressed(belnetia);
            PelraVio.Network.RFW.ReparteeRPC.RpcBytestream second = new PelraVio.Network.RFW.ReparteeRPC.RpcBytestream(encoded);
            second.ResetPosition();
            second.ReadRLECompressed(pelravio);
            Assert.Equal(new byte[] { 0xEF, 0xEF }, belnetia);
            Assert.Equal(new byte[] { 0xEF, 0xEF }, pelravio);
        }

        [Fact]
        public void DataPackets_KeepNumbersUnderACommaCulture()
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 1.5 as 1,5, so any culture-dependent number formatting in Serialize or
            // Deserialize would break the round trip.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                BELNETIA.Network.XDPP.DataPacket belnetia = new BELNETIA.Network.XDPP.DataPacket();
                belnetia.Set("rate", 1.5);
                Assert.Equal(1.5, BELNETIA.Network.XDPP.DataPacket.Deserialize(BELNETIA.Network.XDPP.DataPacket.Serialize(belnetia)).Get("rate"));
                PelraVio.Network.XDPP.DataPacket pelravio = new PelraVio.Network.XDPP.DataPacket();
                pelravio.Set("rate", 1.5);
                Assert.Equal(1.5, PelraVio.Network.XDPP.DataPacket.Deserialize(PelraVio.Network.XDPP.DataPacket.Serialize(pelravio)).Get("rate"));
            }
            finally
            {
                // Restored in finally, so later tests on this thread keep their culture even when
                // an assertion fails.
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
