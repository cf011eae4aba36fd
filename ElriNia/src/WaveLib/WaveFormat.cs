/*
 * Lays out a PCM wave format header for native interop, with fields in fixed order at one-byte
 * packing and a 32-byte inline extension. The constructor and Init compute the same values; Init
 * lets an existing instance be refilled in place.
 */
using System.Runtime.InteropServices;

namespace WaveLib
{
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
	public struct WaveFormat
	{
		public short wFormatTag;
		public short nChannels;
		public int nSamplesPerSec;
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
		public short cbSize;
        /// <summary>
        /// ByValArray with SizeConst 32 marshals the array inline as exactly 32 bytes, so it must
        /// hold 32 elements; both initializers allocate that.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public byte[] extension;

		public void Init(int rate, int bits, int channels)
		{
			wFormatTag = (int)WaveFormats.Pcm;
			nChannels = (short)channels;
			nSamplesPerSec = rate;
			wBitsPerSample = (short)bits;
			cbSize = 0;

			// Bytes per sample frame use integer division: 16 bits with 2 channels gives 4, and at
			// 44100 Hz nAvgBytesPerSec is 176400. Below 8 bits the division gives 0, so the block
			// is forced to 1.
			nBlockAlign = (short)(channels * (bits/8));
			if(nBlockAlign == 0)
				nBlockAlign = 1;
			nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;

			extension = new byte[32];
			extension.Initialize();
		}

		public WaveFormat(int rate, int bits, int channels)
		{
			wFormatTag = (int)WaveFormats.Pcm;
			nChannels = (short)channels;
			nSamplesPerSec = rate;
			wBitsPerSample = (short)bits;
			cbSize = 0;

			extension = new byte[32];
			extension.Initialize();
			
			nBlockAlign = (short)(channels * (bits/8));
			if(nBlockAlign == 0)
				nBlockAlign = 1;
			nAvgBytesPerSec = nSamplesPerSec * nBlockAlign;
		}

		public WaveFormats Format
		{
			get{ return (WaveFormats)wFormatTag; }
		}

		public short Channels
		{
			get{ return nChannels; }
		}

		public short BitsPerSample
		{
			get{ return wBitsPerSample; }
		}

		public int Frequency
		{
			get{ return nSamplesPerSec; }
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}Hz, {2} bits, {3} channels", Format, Frequency, BitsPerSample, Channels);
		}
	}
}
