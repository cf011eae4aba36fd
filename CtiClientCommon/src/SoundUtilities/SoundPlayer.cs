/*
 * Plays WAV sound through the Windows winmm PlaySound function, from either a file path or a byte
 * array holding the sound image. Both Play overloads ask for asynchronous playback, so they return
 * at once, and both swallow any exception, so a failed sound never reaches the caller.
 */
namespace SoundUtilities
{
    using System;
    using System.Runtime.InteropServices;

    public class SoundPlayer
    {
        [DllImport("winmm.dll", SetLastError=true)]
        private static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);
        [DllImport("winmm.dll", SetLastError=true)]
        private static extern bool PlaySound(byte[] pResource, IntPtr hMod, SoundFlags sf);

        public static void Play(string fileName)
        {
            try
            {
                // A missing file is skipped here, so PlaySound is only called for a path that
                // exists when this check runs.
                if (System.IO.File.Exists(fileName))
                {
                    PlaySound(fileName, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_FILENAME);
                }
            }
            catch { }
        }

        public static void Play(byte[] resource)
        {
            try
            {
                // SND_MEMORY makes PlaySound read the array as a complete sound image rather than
                // as a file name or alias.
                PlaySound(resource, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_MEMORY);
            }
            catch { }
        }

        /// <summary>
        /// Bit values for the winmm PlaySound flags; Play combines SND_ASYNC with one source flag,
        /// and SND_SYNC is zero, meaning only that SND_ASYNC is absent.
        /// </summary>
        [Flags]
        public enum SoundFlags
        {
            SND_ALIAS = 0x10000,
            SND_ALIAS_ID = 0x110000,
            SND_ASYNC = 1,
            SND_FILENAME = 0x20000,
            SND_LOOP = 8,
            SND_MEMORY = 4,
            SND_NODEFAULT = 2,
            SND_NOSTOP = 0x10,
            SND_NOWAIT = 0x2000,
            SND_RESOURCE = 0x40004,
            SND_SYNC = 0
        }
    }
}
