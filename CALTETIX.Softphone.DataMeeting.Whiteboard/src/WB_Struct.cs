/*
 * Declares two sequential-layout structs, so fields keep declaration order when marshaled: logging
 * settings, and a scroll time and width pair.
 */
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LogParam
    {
        /// <summary>
        /// Only logFolder is explicitly marshaled as an ANSI string; logFilename uses default
        /// string marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string logFolder;
        public string logFilename;
        public int logLevel;
        public int queueSize;
        public int retryMax;
        public int logSizeMax;
        public int logLineMax;
        /// <summary>
        /// By default a bool field marshals as a 4-byte Win32 BOOL.
        /// </summary>
        public bool logMode;
        public int backupHour;
        public int fileComplessType;
        public int fileCountMax;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ScrollParam
    {
        public int time;
        public int width;
    }
}
