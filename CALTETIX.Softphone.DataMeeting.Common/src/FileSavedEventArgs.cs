/*
 * Holds a saved file's path, split by the constructor into folder and name, and declares the
 * FileSavedHandler delegate that receives it; the PrimaryStatus enum is declared alongside.
 */
using System;
using System.IO;

namespace CALTETIX.Softphone.DataMeeting.Common
{
    public enum PrimaryStatus
    {
        Selected,
        Focused,
        Normal
    }

    /// <summary>
    /// The file that a tool saved: its full path, split into folder and name.
    /// </summary>
    public class FileSavedEventArgs : EventArgs
    {
        public string FullName;
        public string Directory;
        public string FileName;

        public FileSavedEventArgs()
        {
        }

        public FileSavedEventArgs(string fullName)
        {
            this.FullName = fullName;
            // Null or empty input leaves Directory and FileName null; for example, "C:\a\b.txt"
            // gives "C:\a" and "b.txt".
            if (!string.IsNullOrEmpty(fullName))
            {
                this.Directory = Path.GetDirectoryName(fullName);
                this.FileName = Path.GetFileName(fullName);
            }
        }
    }

    public delegate void FileSavedHandler(object sender, FileSavedEventArgs e);
}
