/*
 * Builds the fixed 44-byte PCM header as a byte array from four numbers given at construction. The
 * RIFF size, byte rate, block align and data size are derived each time Bytes is read.
 */
using System.IO;

namespace PelraVio.ViewCall.RFW.RFWService.Wave
{
    /// <summary>
    /// The 44-byte RIFF/WAVE header of a PCM (format 1) wave file, written in front of converted VOX audio.
    /// </summary>
    public class WaveHeader
    {
        private readonly int _sampleRate;
        private readonly short _bitsPerSample;
        private readonly short _channels;
        private readonly int _numSamples;

        /// <param name="numSamples">Samples per channel that follow the header.</param>
        public WaveHeader(int sampleRate, int bitsPerSample, int channels, int numSamples)
        {
            _sampleRate = sampleRate;
            _bitsPerSample = (short)bitsPerSample;
            _channels = (short)channels;
            _numSamples = numSamples;
        }

        /// <summary>
        /// Rebuilt from the stored fields on every read, so each call returns a new array.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                // Both values use integer arithmetic. For 8000 Hz, 16 bits, mono and 8000 samples:
                // blockAlign is 1*16/8 = 2, dataSize is 16000, the RIFF size is 36+16000 = 16036
                // and the byte rate is 8000*2 = 16000.
                int blockAlign = _channels * _bitsPerSample / 8;
                int dataSize = _numSamples * blockAlign;
                MemoryStream stream = new MemoryStream(44);
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
                writer.Write(36 + dataSize);
                // The "WAVE" form type and the "fmt " chunk id go out in one write; the fmt body
                // that follows is 16 bytes with format tag 1.
                writer.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
                writer.Write(16);
                writer.Write((short)1);
                writer.Write(_channels);
                writer.Write(_sampleRate);
                writer.Write(_sampleRate * blockAlign);
                writer.Write((short)blockAlign);
                writer.Write(_bitsPerSample);
                writer.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
                writer.Write(dataSize);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
