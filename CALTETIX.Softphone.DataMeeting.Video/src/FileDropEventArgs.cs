/*
 * Event arguments for FileDropEventHandler that carry a user ID, the dropped IDataObject and a
 * list of file paths. All three are settable after construction; unlike StatusChangeEventArgs,
 * this type does not derive from EventArgs.
 */
using System;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// FileDrop EventArgs
    /// </summary>
    public class FileDropEventArgs
    {
        //引き継ぐUserID
        private string userID;

        public string UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        //引き継ぐData
        private IDataObject data;

        public IDataObject Data
        {
            get { return data; }
            set { data = value; }
        }

        //引き継ぐファイル一覧
        private String[] fileList;

        public String[] FileList
        {
            get { return fileList; }
            set { fileList = value; }
        }

        /// <summary>
        /// constractor
        /// </summary>
        public FileDropEventArgs()
        {
            // Defaults are an empty user ID and null data and file list, so handlers must check
            // both for null when the sender leaves them unset.
            userID = string.Empty;
            data = null;
            fileList = null;
        }
    }
}
