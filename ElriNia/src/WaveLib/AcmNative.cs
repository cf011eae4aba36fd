/*
 * Declares the msacm32 entry points together with the enums and callback types they take. A stream
 * conversion runs in a fixed order: acmStreamOpen returns a handle, acmStreamSize sizes the output
 * buffer, a header is prepared, converted and then unprepared, and acmStreamClose releases the
 * handle. Every call returns an int result code, which is compared with MmSysResults.NoError.
 */
using System;
using System.Runtime.InteropServices;

namespace WaveLib
{
	/// <summary>
	/// Tells acmStreamSize which side cbInput measures. With Source it counts source bytes and the
	/// result is the destination size needed; with Destination it works the other way round.
	/// </summary>
	public enum AcmStreamSizeFlags
	{
		Source = 0x0, Destination = 0x1
	}

	/// <summary>
	/// These flags can be combined; Query only checks whether the conversion is possible and does
	/// not open a stream.
	/// </summary>
	[ Flags ]
	public enum AcmStreamOpenFlags
	{
		Query = 0x1, Async = 0x2, NonRealTime = 0x4
	}

	/// <summary>
	/// Format tags as ACM reports them; the same numbers as WaveFormats.
	/// </summary>
	public enum AcmWaveFormatTag
	{
		Unknown = 0, Pcm = 1, Adpcm = 2, Float = 3, ALaw = 6, MuLaw = 7, TrueSpeech = 34
	}

	/// <summary>
	/// The msacm32 calls used by AcmConverter and AcmWrapper.
	/// </summary>
	public class AcmNative
	{
		public delegate void AcmDelegate( IntPtr hdrvr, int uMsg, int dwInstance, int dwParam1, int dwParam2 );
		/// <summary>
		/// Enumeration callbacks return nonzero to keep going and zero to stop the enumeration
		/// early.
		/// </summary>
		public delegate int AcmFormatEnumCallback( IntPtr hadid, ref AcmFormatDetails pafd, IntPtr dwInstance, int fdwSupport );
		public delegate int AcmFormatTagEnumCallback( IntPtr hadid, ref AcmFormatTagDetails paftd, IntPtr dwInstance, int fdwSupport );

		private const string acmdll = "msacm32.dll";

		[ DllImport( acmdll ) ]
		public static extern int acmStreamOpen( out IntPtr phas, int had, ref WaveFormat pwfxSrc, ref WaveFormat pwfxDst, IntPtr pwfltr, AcmDelegate dwCallback, int dwInstance, AcmStreamOpenFlags fdwOpen );
		[ DllImport( acmdll ) ]
		public static extern int acmStreamSize( IntPtr has, int cbInput, out int pdwOutputBytes, AcmStreamSizeFlags fdwSize );
		[ DllImport( acmdll ) ]
		public static extern int acmStreamPrepareHeader( IntPtr has, ref AcmStreamHeader pash, int fdwPrepare );
		[ DllImport( acmdll ) ]
		public static extern int acmStreamUnprepareHeader( IntPtr has, ref AcmStreamHeader pash, int fdwUnprepare );
		[ DllImport( acmdll ) ]
		public static extern int acmStreamConvert( IntPtr has, ref AcmStreamHeader pash, int fdwConvert );
		[ DllImport( acmdll ) ]
		public static extern int acmStreamClose( IntPtr has, int fdwClose );
		[ DllImport( acmdll ) ]
		public static extern int acmFormatEnum( IntPtr had, ref AcmFormatDetails pafd, AcmFormatEnumCallback fnCallback, IntPtr dwInstance, int fdwEnum );
		[ DllImport( acmdll ) ]
		public static extern int acmFormatTagEnum( IntPtr had, ref AcmFormatTagDetails paftd, AcmFormatTagEnumCallback fnCallback, IntPtr dwInstance, int fdwEnum );
	}
}
