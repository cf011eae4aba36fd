/*
 * Declares managed mirrors of Win32 wave and ACM structures (device capabilities, format tag and
 * format details, and the stream header) and common format tags, laid out for marshalling to
 * native audio APIs. Fields keep their native order, because structs are sequential by default,
 * and fixed-size arrays are inlined with ByValArray.
 */
using System;

using System.Runtime.InteropServices;

namespace WaveLib
{
    #region Enums

    public enum WaveFormats
    {
        /// <summary>
        /// Values are WAVEFORMATEX format tags: 1 for PCM, 3 for IEEE float, 6 for A-law and 7 for
        /// mu-law.
        /// </summary>
        Pcm = 1, Float = 3, ALaw = 6, MuLaw = 7, TrueSpeech = 34
    }

    #endregion

    #region Structs

    /// <summary>
    /// Recording Device Capabilities
    /// </summary>
    public struct WaveInCaps
    {
        public short wMid;
        public short wPid;
        public int mwVersion;
        /// <summary>
        /// This inlines a 32-byte name buffer in the struct; the name arrives as raw bytes and must
        /// be converted to text.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szPName;
        public int dwFormats;
        public short wChannels;
        public short wReserved1;
    }

    /// <summary>
    /// Playback device capabilities
    /// </summary>
    public struct WaveOutCaps
    {
        public short wMid;
        public short wPid;
        public int mwVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] szPName;
        public int dwFormats;
        public short wChannels;
        public short wReserved1;
        public int dwSupport;
    }

    public struct AcmFormatTagDetails
    {
        /// <summary>
        /// ACM reads cbStruct as the size of the struct, so it must be set before the call, for
        /// example with Marshal.SizeOf.
        /// </summary>
        public int cbStruct;
        public int dwFormatTagIndex;
        public int dwFormatTag;
        public int cbFormatSize;
        public int fdwSupport;
        public int cStandardFormats;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
        public byte[] szFormatTag;
    }

    public struct AcmFormatDetails
    {
        public int cbStruct;
        public int dwFormatIndex;
        public int dwFormatTag;
        public int fdwSupport;
        public IntPtr pwfx;
        public int cbwfx;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szFormat;
    }

    public struct AcmStreamHeader
    {
        public int cbStruct;
        public int fdwStatus;
        /// <summary>
        /// IntPtr fields are 4 bytes in a 32-bit process and 8 bytes in a 64-bit one, so this
        /// layout follows the bitness of the process.
        /// </summary>
        public IntPtr dwUser;
        public IntPtr pbSrc;
        public int cbSrcLength;
        public int cbSrcLengthUsed;
        public IntPtr dwSrcUser;
        public IntPtr pbDst;
        public int cbDstLength;
        public int cbDstLengthUsed;
        public IntPtr dwDstUser;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public int[] dwReservedDriver;
    }
    #endregion
}
