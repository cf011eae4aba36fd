/*
 * Holds state for file output: a stream and its writer, a directory, a date string and a day
 * number.
 */
using System;
using System.IO;

namespace DraroTix
{
    #region RP_Debug
    public class RP_Debug
    {
        #region MEMBERS
        private FileStream DebugFileStream;
        private StreamWriter DebugWriter;
        private string DebugDirectory;
        private string DebugFileDate;
        private Int32 DayOfMonth;
        #endregion

    }
    #endregion
}
