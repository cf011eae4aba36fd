/*
 * Wraps the shell's SHBrowseForFolder picker so it can be shown, raised and closed through
 * ICommonDialog. Show runs the native dialog with the BrowseInfo that InitInfo builds. Its
 * callback, BrowseDlgCallbackProc, records the window handle on BFFM_INITIALIZED, swaps in
 * FolderDlgProc as the window procedure and preselects the folder given to SelectedPath. Activate
 * and Close post private messages that only FolderDlgProc acts on. On WM_DESTROY the old procedure
 * returns and the handle is cleared. Afterwards Show turns the chosen item into a path and raises
 * DialogOK or DialogCancel.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Common
{
    public delegate void FolderDialogEx_OnOK(FolderBrowserDialogEx folderDlg);
    public delegate void FolderDialogEx_OnCancel(FolderBrowserDialogEx folderDlg);
    public delegate int BrowseCallbackProc(IntPtr hDlg, int message, IntPtr lParam, IntPtr lpData);
    public delegate UIntPtr FolderDialogExProc(IntPtr hDlg, uint message, int wParam, int lParam);

    public class FolderBrowserDialogEx : ICommonDialog
    {
        // CSIDL of Windows special folder
        public enum CSIDL
        {
            CSIDL_DESKTOP               = 0x0000,   // desktop
            CSIDL_PROGRAMS              = 0x0002,   // Start menu -> TYpe Programfiles
            CSIDL_CONTROLS              = 0x0003,   // control panel
            CSIDL_PRINTERS              = 0x0004,   // printer folder
            CSIDL_PERSONAL              = 0x0005,   // my document
            CSIDL_FAVORITES             = 0x0006,   // my favorite
            CSIDL_STARTUP               = 0x0007,   // Start -> Type "startup"
            CSIDL_RECENT                = 0x0008,   // Start -> Open recently
            CSIDL_SENDTO                = 0x0009,   // right click menu
            CSIDL_BITBUCKET             = 0x000a,   // recycle bin
            CSIDL_STARTMENU             = 0x000b,   // its path -> C:\Documents and Settings\<user\>\Start Menu
            CSIDL_DESKTOPDIRECTORY      = 0x0010,   // path -> user\Desktop
            CSIDL_DRIVES                = 0x0011,   // My Computer
            CSIDL_NETWORK               = 0x0012,   // Network folder
            CSIDL_NETHOO                = 0x0013,   // network shortcut
            CSIDL_FONTS                 = 0x0014,   // font settings
            CSIDL_TEMPLATES             = 0x0015    // template
        }

        // flags to be set to BrowseInformation's ulFlags
        public enum BIF
        {
            BIF_RETURNONLYFSDIRS    = 0x0001,
            BIF_DONTGOBELOWDOMAIN   = 0x0002,
            BIF_STATUSTEXT          = 0x0004,
            BIF_RETURNFSANCESTORS   = 0x0008,
            BIF_EDITBOX             = 0x0010,
            BIF_VALIDATE            = 0x0020,
            BIF_USENEWUI            = 0x0040,
            BIF_BROWSEFORCOMPUTER   = 0x1000,
            BIF_BROWSEFORPRINTER    = 0x2000,
            BIF_BROWSEINCLUDEFILES  = 0x4000,
        }

        // structure to be used by SHBrowseForFolder
        public struct BrowseInfo
        {
            public IntPtr   hwndOwner;
            public IntPtr   pidlRoot;
            public string   pszDisplayName;
            public string   lpszTitle;
            public uint     ulFlags;
            public IntPtr   lpfn;
            public IntPtr   lParam;
            public int      iImage;
        }

        /// <summary>
        /// Size of the buffer handed to SHGetPathFromIDList, which writes up to MAX_PATH characters
        /// into it.
        /// </summary>
        private const int   MAX_PATH = 260;             // Max path length defined at Shlobj.h
        private const int   WM_CLOSE = 0x0010;          // from WinUser.h
        private const int   WM_DESTROY = 0x0002;        // from WinUser.h
        private const int   WM_USER = 0x0400;           // from WinUser.h
        /// <summary>
        /// These private messages are posted by Activate and Close, and only FolderDlgProc acts on
        /// them, so they take effect only once the dialog has been subclassed.
        /// </summary>
        private const int   WM_USER_ACTIVEDLG = 0x464;  // user defined message
        private const int   WM_USER_CLOSEDLG = 0x4c8;   // user defined message
        private const int   BFFM_INITIALIZED = 1;       // from ShlObj.h
        private const int   BFFM_SETSELECTION = 0x0466; // (WM_USER + 102) from ShlObj.h
        public const int    GWL_WNDPROC     = -4;       // from WinUser.h

        [DllImport("shell32.dll")]
        private static extern IntPtr SHBrowseForFolder(ref BrowseInfo lpBROWSEINFO);

        [DllImport("shell32.dll")]
        private static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

        [DllImport("ole32.dll")]
        private static extern void CoTaskMemFree(IntPtr hMem);

        // To send window message fundamentally
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        // To post window message at first arrived
        [DllImport("user32.dll")]
        private static extern int PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool EndDialog(IntPtr hDlg, IntPtr nResult);

        /// <summary>
        /// From WinUser.h
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Replaces the window procedure of hWnd and returns the previous one. A 64-bit process
        /// (IntPtr.Size 8) uses the pointer-sized SetWindowLongPtr, and a 32-bit one uses
        /// SetWindowLong.
        /// </summary>
        private static IntPtr SetDlgProc(IntPtr hWnd, IntPtr newProc)
        {
            if (IntPtr.Size == 8)
            {
                return SetWindowLongPtr(hWnd, GWL_WNDPROC, newProc);
            }
            return SetWindowLong(hWnd, GWL_WNDPROC, newProc);
        }

        /// <summary>
        /// from WinUser.h
        /// </summary>
        [DllImport("user32.dll")]
        public static extern UIntPtr CallWindowProc(IntPtr lpFunc, IntPtr hWnd, uint message, int wParam, int lParam);

        // instance valiables
        private IntPtr          hWnd = IntPtr.Zero;
        BrowseInfo              dlgInfo;
        string                  initFolder;
        StringBuilder           path;
        object                  tag;
        /// <summary>
        /// The delegates are kept in fields for the life of this object because the native dialog
        /// calls through the function pointers made from them; holding only the pointers would let
        /// the delegates be collected while the dialog still uses them.
        /// </summary>
        BrowseCallbackProc      browseCallbackFunc;
        IntPtr                  browseCallbackPtr = IntPtr.Zero;
        FolderDialogExProc      folderDlgProcFunc;
        IntPtr                  folderDlgProcPtr = IntPtr.Zero;
        /// <summary>
        /// Window procedure in place before SubclassDlg; FolderDlgProc forwards every message to it
        /// and UnsubclassDlg puts it back.
        /// </summary>
        IntPtr                  oldDlgProcPtr = IntPtr.Zero;
        /// <summary>
        /// Raised by Show on its own thread after the native dialog has returned; SelectedPath is
        /// already filled when DialogOK handlers run.
        /// </summary>
        public event            FolderDialogEx_OnOK DialogOK;
        public event            FolderDialogEx_OnCancel DialogCancel;

        /// <summary>
        /// Turns both callbacks into native function pointers once, so the same pointers serve
        /// every Show; InitInfo must run after this because it copies browseCallbackPtr into lpfn.
        /// </summary>
        public FolderBrowserDialogEx()
        {
            initFolder = string.Empty;
            hWnd = IntPtr.Zero;
            path = new StringBuilder(MAX_PATH);
            tag = null;
            browseCallbackFunc = new BrowseCallbackProc(BrowseDlgCallbackProc);
            folderDlgProcFunc = new FolderDialogExProc(FolderDlgProc);
            browseCallbackPtr = Marshal.GetFunctionPointerForDelegate(browseCallbackFunc);
            folderDlgProcPtr = Marshal.GetFunctionPointerForDelegate(folderDlgProcFunc);
            oldDlgProcPtr = IntPtr.Zero;
            InitInfo();
        }

        /// <summary>
        /// Defaults: no owner window, a zero pidlRoot obtained by casting CSIDL_DESKTOP, and
        /// BIF_RETURNFSANCESTORS as the only flag.
        /// </summary>
        private void InitInfo()
        {
            dlgInfo = new BrowseInfo();
            dlgInfo.hwndOwner = IntPtr.Zero;
            dlgInfo.pidlRoot = (IntPtr)((int)CSIDL.CSIDL_DESKTOP);
            dlgInfo.pszDisplayName = null;
            dlgInfo.ulFlags = (uint)BIF.BIF_RETURNFSANCESTORS;
            dlgInfo.lpfn = browseCallbackPtr;
            dlgInfo.lParam = IntPtr.Zero;
            dlgInfo.iImage = 0;
        }

        /// <summary>
        /// Replaces the whole structure, so a new value must keep lpfn set to the callback pointer;
        /// otherwise BrowseDlgCallbackProc never runs, Handle stays zero and Activate and Close do
        /// nothing.
        /// </summary>
        public BrowseInfo Info
        {
            get
            {
                return dlgInfo;
            }
            set
            {
                dlgInfo = value;
            }
        }

        /// <summary>
        /// Text the shell shows in the dialog above the folder tree.
        /// </summary>
        public string Description
        {
            get
            {
                return dlgInfo.lpszTitle;
            }
            set
            {
                dlgInfo.lpszTitle = value;
            }
        }


        /// <summary>
        /// The getter and setter do different things. The setter only chooses the folder to
        /// preselect at the next Show. The getter returns the path chosen by the last Show, or an
        /// empty string after a cancel, because Show leaves path null then.
        /// </summary>
        public string SelectedPath
        {
            get
            {
                if (path == null)
                {
                    return string.Empty;
                }
                return path.ToString();
            }
            set
            {
                initFolder = value;
            }
        }

        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Nonzero only between BFFM_INITIALIZED and WM_DESTROY, or until Close clears it.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return hWnd;
            }
        }

        /// <summary>
        /// Blocks until the dialog closes; returns OK only when SHBrowseForFolder yields an item,
        /// Cancel otherwise.
        /// </summary>
        public DialogResult Show()
        {
            DialogResult result = DialogResult.Cancel;

            // Cleared first so that a cancelled run reports an empty SelectedPath rather than the
            // previous run's result.
            path = null;

            // open the dialog
            IntPtr rootPidl = SHBrowseForFolder(ref dlgInfo);
            if ((!rootPidl.Equals(IntPtr.Zero)))
            {
                path = new StringBuilder(MAX_PATH);
                // Converts the returned item ID list into a file-system path written into the new
                // buffer.
                SHGetPathFromIDList(rootPidl, path);
                result = DialogResult.OK;
                // user pressed OK
                if (DialogOK != null)
                {
                    DialogOK(this);
                }

                // The item ID list comes from the shell and is freed with CoTaskMemFree, after the
                // DialogOK handlers have run.
                CoTaskMemFree(rootPidl);
            }
            else
            {
                if (DialogCancel != null)
                {
                    DialogCancel(this);
                }
            }

            return result;
        }

        /// <summary>
        /// Posting returns at once and leaves the work to the dialog's message loop, where
        /// FolderDlgProc brings the window to the foreground.
        /// </summary>
        public void Activate()
        {
            if (hWnd != IntPtr.Zero)
            {
                PostMessage(hWnd, WM_USER_ACTIVEDLG, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Clears hWnd right away, so repeated calls post only once; FolderDlgProc then calls
        /// EndDialog on the window.
        /// </summary>
        public void Close()
        {
            if (hWnd != IntPtr.Zero)
            {
                PostMessage(hWnd, WM_USER_CLOSEDLG, IntPtr.Zero, IntPtr.Zero);
                hWnd = IntPtr.Zero;
            }
        }



        /// <summary>
        /// Called by the shell while the dialog runs. Only BFFM_INITIALIZED is acted on, and 0 is
        /// returned for every message.
        /// </summary>
        private int BrowseDlgCallbackProc(IntPtr hDlg, int message, IntPtr lParam, IntPtr lpData)
        {
            switch (message)
            {
                case BFFM_INITIALIZED:
                    {
                        // Recorded first so that Activate and Close can reach the window from now
                        // on.
                        hWnd = hDlg;
                        // subclassing for gettting WM_DESTROY message
                        SubclassDlg(hDlg);

                        // The constructor sets initFolder to an empty string, so this branch runs
                        // unless a caller sets SelectedPath to null.
                        if (initFolder != null)
                        {
                            // A wParam of 1 tells BFFM_SETSELECTION that lParam is a path string
                            // rather than an item ID list. The path is copied to unmanaged ANSI
                            // memory and can be freed right after, because SendMessage returns
                            // only once the dialog has handled it.
                            IntPtr wParam = new IntPtr(1);
                            IntPtr lpLParam = Marshal.StringToHGlobalAnsi(initFolder);
                            SendMessage(hDlg, BFFM_SETSELECTION, wParam, lpLParam);
                            Marshal.FreeHGlobal(lpLParam);
                        }
                    }
                    break;
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Stores the previous procedure so FolderDlgProc can forward to it and UnsubclassDlg can
        /// restore it.
        /// </summary>
        private void SubclassDlg(IntPtr hWnd)
        {
            oldDlgProcPtr = SetDlgProc(hWnd, folderDlgProcPtr);
        }

        private void UnsubclassDlg(IntPtr hWnd)
        {
            SetDlgProc(hWnd, oldDlgProcPtr);
        }

        /// <summary>
        /// Runs in place of the dialog's own window procedure; every message, handled here or not,
        /// is still passed to the old procedure at the end, so the dialog keeps its normal
        /// behaviour.
        /// </summary>
        private UIntPtr FolderDlgProc(IntPtr hDlg, uint message, int wParam, int lParam)
        {
            switch (message)
            {
                case WM_DESTROY:
                    {
                        // The old procedure is restored before the window goes away, and hWnd is
                        // cleared so later Activate or Close calls do nothing; oldDlgProcPtr stays
                        // set for the forwarding call below.
                        UnsubclassDlg(hDlg);
                        hWnd = IntPtr.Zero;
                        break;
                    }
                case WM_USER_ACTIVEDLG:
                    {
                        SetForegroundWindow(hDlg);
                        break;
                    }
                case WM_USER_CLOSEDLG:
                    {
                        // Ends the dialog with result zero from inside its own window procedure,
                        // on the dialog's thread.
                        EndDialog(hDlg, IntPtr.Zero);
                        break;
                    }
                default:
                    break;
            }
            return CallWindowProc(oldDlgProcPtr, hDlg, message, wParam, lParam);
        }
    }
}
