/*
 * Declares ICommonDialog, through which FolderBrowserDialogEx and FontDialogEx are shown, raised
 * and closed, plus the open and save values of Win32FileDialogType.
 */
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Common
{
    // Inner Data Structure for GetOpenFileNameEx Encapsulation
    public enum Win32FileDialogType
    {
        OpenFile = 1,
        SaveFile = 2
    }

    public interface ICommonDialog
    {
        DialogResult Show();
        void Activate();
        void Close();
    }
}
