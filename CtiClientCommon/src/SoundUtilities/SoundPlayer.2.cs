using System;
using System.Runtime.InteropServices;
using System.IO;

namespace SoundUtilities
{


    /// <summary>
    /// Fire-and-forget sound playback through winmm's PlaySound; neither overload waits for the
    /// sound or reports whether it played.
    /// </summary>
    public class SoundPlayer
    {
        #region Plays a sound from a file
        /// <summary>
        /// Values are passed unchanged to PlaySound, so they must match the winmm constants;
        /// combine them with bitwise OR.
        /// </summary>
        [Flags]
        public enum SoundFlags : int
        {
            SND_SYNC = 0x0000,  // play synchronously (default)
            SND_ASYNC = 0x0001,  // play asynchronously
            SND_NODEFAULT = 0x0002,  // silence (!default) if sound not found
            SND_MEMORY = 0x0004,  // pszSound points to a memory file
            SND_LOOP = 0x0008,  // loop the sound until next sndPlaySound
            SND_NOSTOP = 0x0010,  // don't stop any currently playing sound
            SND_NOWAIT = 0x00002000, // don't wait if the driver is busy
            SND_ALIAS = 0x00010000, // name is a registry alias
            /// <summary>
            /// This value already contains the SND_ALIAS bit: 0x00110000 = 0x00010000 | 0x00100000.
            /// </summary>
            SND_ALIAS_ID = 0x00110000, // alias is a predefined ID
            SND_FILENAME = 0x00020000, // name is file name
            /// <summary>
            /// This value already contains the SND_MEMORY bit: 0x00040004 = 0x00040000 | 0x0004.
            /// </summary>
            SND_RESOURCE = 0x00040004, // name is resource name or atom
        }

        /// <summary>
        /// String overload, used for file names and aliases.
        /// </summary>
        [DllImport("winmm.dll", SetLastError = true)]
        private static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// Byte-array overload, used with SND_MEMORY so the array is read as an in-memory wave
        /// file.
        /// </summary>
        [DllImport("winmm.dll", SetLastError = true)]
        private static extern bool PlaySound(byte[] pResource, IntPtr hMod, SoundFlags sf);
        #endregion

        public SoundPlayer()
        {
        }

        /// <summary>
        /// Starts playing a sound file and returns at once. A missing file, a null name or an empty
        /// name plays nothing and raises no error.
        /// </summary>
        public static void Play(string fileName)
        {
            // Any exception, including a failure to load winmm.dll, is swallowed. A failed
            // notification sound never reaches the caller.
            try
            {
                // The flags combine to 0x00020001 (SND_FILENAME | SND_ASYNC). PlaySound's false
                // return is ignored.
                if (File.Exists(fileName))
                    PlaySound(fileName, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_FILENAME);
            }
            catch
            {
            }

        }

        /// <summary>
        /// Plays a complete wave file held in memory and returns at once. The byte-array overload
        /// is called with no check on its input.
        /// </summary>
        public static void Play(byte[] resource)
        {
            // Exceptions are swallowed here too, so a bad buffer fails silently.
            try
            {
                // The flags combine to 0x0005 (SND_MEMORY | SND_ASYNC).
                PlaySound(resource, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_MEMORY);
            }
            catch
            {
            }
        }
    }

}
