/*
 * Holds the constants, the driver callback delegate, the buffer header layout and the winmm
 * waveIn/waveOut entry points. A device is opened with a WaveDelegate and CALLBACK_FUNCTION. Each
 * WaveHdr is prepared before it is written or added, and unprepared after the driver hands it
 * back. Every call returns an int that is compared with MMSYSERR_NOERROR or the MmSysResults
 * codes.
 */
using System;
using System.Runtime.InteropServices;

namespace WaveLib
{
	/// <summary>
	/// Result codes of the winmm and msacm32 calls.
	/// </summary>
	public class MmSysResults
	{
		/// <summary>
		/// Zero means success; any other value is a failure code, which waveInGetErrorText can turn
		/// into text.
		/// </summary>
		public const int NoError = 0;
		public const int Error = 1;
		public const int BadDeviceId = 2;
		public const int InvalHandle = 5;
		public const int InvalParam = 11;
		public const int StillPlaying = 33;
	}

	/// <summary>
	/// The winmm waveIn/waveOut calls used by WavePlayer, WaveRecorder and their buffers.
	/// </summary>
	public class WaveNative
	{
		public const int MMSYSERR_NOERROR = 0;
		/// <summary>
		/// These are the messages the driver passes as uMsg to the WaveDelegate: the WOM group for
		/// output devices and the WIM group for input. DONE and DATA mark a buffer the driver has
		/// finished with.
		/// </summary>
		public const int MM_WOM_OPEN = 0x3BB;
		public const int MM_WOM_CLOSE = 0x3BC;
		public const int MM_WOM_DONE = 0x3BD;
		public const int MM_WIM_OPEN = 0x3BE;
		public const int MM_WIM_CLOSE = 0x3BF;
		public const int MM_WIM_DATA = 0x3C0;
		/// <summary>
		/// Passed in dwFlags of waveOutOpen or waveInOpen so that the driver calls the delegate
		/// given as dwCallback; that delegate must stay referenced for as long as the device is
		/// open.
		/// </summary>
		public const int CALLBACK_FUNCTION = 0x00030000;
		public const int WAVE_FORMAT_PCM = 1;

		/// <summary>
		/// The driver's callback: device handle, message, instance data, header pointer.
		/// </summary>
		public delegate void WaveDelegate( IntPtr hdrvr, int uMsg, int dwUser, IntPtr wavhdr, int dwParam2 );

		/// <summary>
		/// One wave buffer header, laid out as the driver reads it.
		/// </summary>
		[ StructLayout( LayoutKind.Sequential ) ]
		public class WaveHdr
		{
			/// <summary>
			/// The prepare, write and add calls take the header as an IntPtr, so the header and
			/// this buffer must live in pinned or unmanaged memory that stays in place from prepare
			/// until unprepare.
			/// </summary>
			public IntPtr lpData;
			public int dwBufferLength;
			/// <summary>
			/// On input the driver fills this with the number of bytes actually captured, which can
			/// be less than dwBufferLength.
			/// </summary>
			public int dwBytesRecorded;
			/// <summary>
			/// Caller data the driver does not touch; it comes back with the header in the
			/// callback.
			/// </summary>
			public IntPtr dwUser;
			/// <summary>
			/// Set by prepare and by the driver as the buffer moves through its states.
			/// </summary>
			public int dwFlags;
			public int dwLoops;
			public IntPtr lpNext;
			public IntPtr reserved;
		}

		private const string mmdll = "winmm.dll";

		[ DllImport( mmdll ) ]
		public static extern int waveOutGetNumDevs( );
		[ DllImport( mmdll ) ]
		public static extern int waveOutGetDevCaps( int uDeviceID, ref WaveOutCaps pwoc, int cbwoc );
		[ DllImport( mmdll ) ]
		public static extern int waveOutOpen( out IntPtr hWaveOut, int uDeviceID, ref WaveFormat lpFormat, WaveDelegate dwCallback, int dwInstance, int dwFlags );
		[ DllImport( mmdll ) ]
		public static extern int waveOutPrepareHeader( IntPtr hWaveOut, IntPtr lpWaveOutHdr, int uSize );
		[ DllImport( mmdll ) ]
		public static extern int waveOutUnprepareHeader( IntPtr hWaveOut, IntPtr lpWaveOutHdr, int uSize );
		[ DllImport( mmdll ) ]
		public static extern int waveOutWrite( IntPtr hWaveOut, IntPtr lpWaveOutHdr, int uSize );
		[ DllImport( mmdll ) ]
		public static extern int waveOutPause( IntPtr hWaveOut );
		[ DllImport( mmdll ) ]
		public static extern int waveOutRestart( IntPtr hWaveOut );
		[ DllImport( mmdll ) ]
		public static extern int waveOutReset( IntPtr hWaveOut );
		[ DllImport( mmdll ) ]
		public static extern int waveOutClose( IntPtr hWaveOut );

		[ DllImport( mmdll ) ]
		public static extern int waveInGetNumDevs( );
		[ DllImport( mmdll ) ]
		public static extern int waveInGetDevCaps( int uDeviceID, ref WaveInCaps pwic, int cbwic );
		/// <summary>
		/// Writes the message for an error code into pszText as bytes; cchText is the buffer's
		/// length.
		/// </summary>
		[ DllImport( mmdll ) ]
		public static extern int waveInGetErrorText( int mmrError, byte [] pszText, int cchText );
		[ DllImport( mmdll ) ]
		public static extern int waveInOpen( out IntPtr phwi, int uDeviceID, ref WaveFormat lpFormat, WaveDelegate dwCallback, int dwInstance, int dwFlags );
		[ DllImport( mmdll ) ]
		public static extern int waveInPrepareHeader( IntPtr hWaveIn, IntPtr lpWaveInHdr, int uSize );
		[ DllImport( mmdll ) ]
		public static extern int waveInUnprepareHeader( IntPtr hWaveIn, IntPtr lpWaveInHdr, int uSize );
		[ DllImport( mmdll ) ]
		public static extern int waveInAddBuffer( IntPtr hwi, IntPtr pwh, int cbwh );
		[ DllImport( mmdll ) ]
		public static extern int waveInStart( IntPtr hwi );
		[ DllImport( mmdll ) ]
		public static extern int waveInStop( IntPtr hwi );
		[ DllImport( mmdll ) ]
		public static extern int waveInReset( IntPtr hwi );
		[ DllImport( mmdll ) ]
		public static extern int waveInClose( IntPtr hwi );
	}
}
