using System;

namespace OS_Info
{
    /// <summary>
    /// Facts about the operating system the program runs on (used by Uninstaller and CtiConsole).
    /// </summary>
    public class OS_Info
    {
        /// <summary>
        /// True on a 64-bit Windows, whatever the bitness of this process.
        /// </summary>
        public bool Is64Bit
        {
            get { return Environment.Is64BitOperatingSystem; }
        }
    }
}
